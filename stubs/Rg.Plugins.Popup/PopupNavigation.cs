// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation (Rg.Plugins.Popup): shows and closes popup pages.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Shows a popup over the current page and closes the top-most one, through the application's
    /// modal stack (<see cref="INavigation.ModalStack"/>), so the popup is on top of the main page.
    /// </summary>
    public static class PopupNavigation
    {
        /// <summary>
        /// Shows <paramref name="page"/> over the current page.
        /// </summary>
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            return Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
        }

        /// <summary>
        /// Closes the top-most popup.
        /// </summary>
        public static Task PopAsync(bool animate = true)
        {
            return Application.Current.MainPage.Navigation.PopModalAsync(animate);
        }
    }
}
