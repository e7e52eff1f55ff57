// Stand-in for Rg.Plugins.Popup.Extensions.NavigationExtension (Rg.Plugins.Popup): popup calls on a page's Navigation.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// Popup push and pop written on any <see cref="INavigation"/>; both go to
    /// <see cref="PopupNavigation"/>, whatever page the navigation belongs to.
    /// </summary>
    public static class NavigationExtension
    {
        /// <summary>
        /// Shows <paramref name="page"/> over the current page.
        /// </summary>
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.PushAsync(page, animate);
        }

        /// <summary>
        /// Closes the top-most popup.
        /// </summary>
        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return PopupNavigation.PopAsync(animate);
        }
    }
}
