// Stand-in for Xamarin.Essentials.Browser and BrowserLaunchMode (Xamarin.Essentials): opens an address outside the app.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// How the address is opened.
    /// </summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    /// <summary>
    /// Opens an address in the platform's browser.
    /// </summary>
    public static class Browser
    {
        /// <summary>
        /// Hands <paramref name="uri"/> to the platform through <see cref="Device.OpenUri"/>.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
#pragma warning disable 618 // Device.OpenUri is what the phone stand-in prints
            Device.OpenUri(new Uri(uri));
#pragma warning restore 618
            return Task.CompletedTask;
        }
    }
}
