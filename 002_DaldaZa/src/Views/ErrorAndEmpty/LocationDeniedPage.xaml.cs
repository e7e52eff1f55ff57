/*
 * Shows the app's installed version, keeps an error image visible as the page is resized, and
 * offers two buttons that each replace the app's root page with a SimpleLoginPage, passing a
 * different integer.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DaldaZa.Views.LoginExample;

namespace DaldaZa.Views.ErrorAndEmpty
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationDeniedPage : ContentPage
    {
        public LocationDeniedPage()
        {
            // Must run before reading Txt_version, which InitializeComponent creates from the
            // XAML.
            InitializeComponent();
            var versionNumber = VersionTracking.CurrentVersion;
            Txt_version.Text = versionNumber.ToString();
        }
        #region Methods
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Portrait always shows the image; in landscape only phones show it, and other idioms
            // leave its visibility unchanged.
            if (width > height)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    ErrorImage.IsVisible = true;
                    return;
                }
            }
            else
            {
                ErrorImage.IsVisible = true;
            }
        }
        #endregion

        #region Evento de botón
        private void btn_quanerio_Clicked(object sender, EventArgs e)
        {
            // Swapping MainPage replaces the whole root page, not a push onto navigation; this
            // handler passes 2, the other passes 1.
            Application.Current.MainPage = new SimpleLoginPage(2);
            return;
        }

        private void btn_telritix_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new SimpleLoginPage(1);
            return;
        }
        #endregion
    }
}
