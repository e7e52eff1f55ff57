// Stand-in for Rg.Plugins.Popup.Pages.PopupPage (Rg.Plugins.Popup): a page shown over the current page.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// Page that <see cref="Services.PopupNavigation"/> shows on top of the current page. It is an
    /// ordinary <see cref="ContentPage"/>, so its content binds and lays out like any page.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public PopupPage()
        {
        }

        /// <summary>
        /// Animation of the popup when it appears and disappears. Kept as set; not played here.
        /// </summary>
        public ScaleAnimation Animation { get; set; }

        /// <summary>
        /// Whether a tap on the background outside the content closes the popup.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// Called on a tap on the background; true closes the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }
    }
}
