/*
 * Login page code-behind that shows one of two login buttons based on a constructor integer,
 * toggles password masking when an icon is tapped, and returns to the welcome page by replacing
 * the app's main page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private int v;
        /// <summary>
        /// Only 1 shows btn_telritix; any other value shows btn_quanerio and relabels the user field.
        /// Both buttons share one IsEnabled binding, so exactly one is visible.
        /// </summary>
        public LoginPage(int v)
        {
            // InitializeComponent must run first, because it assigns the named XAML elements used
            // below.
            InitializeComponent();
            this.v = v;
            if (v == 1)
            {
                this.btn_telritix.IsVisible = true;
                this.btn_quanerio.IsVisible = false;
            }
            else
            {
                this.btn_telritix.IsVisible = false;
                this.btn_quanerio.IsVisible = true;
                this.txt_usuario.Placeholder = "Usuario Quanerio";
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap flips masking and swaps the icon to match: the open-lock image while the
            // text is readable.
            if (TxtPassword.IsPassword == true)
            {
                TxtPassword.IsPassword = false;
                Img_pass.Source = "ic_shortcut_lock_open.png";
            }
            else
            {
                TxtPassword.IsPassword = true;
                Img_pass.Source = "ic_shortcut_password.png";
            }
        }

        #region Botones en Común
        private void btn_regresar_ItemTapped(object sender, EventArgs e)
        {
            // Replaces the root page instead of popping, so no back-stack entry to this login page
            // remains.
            App.Current.MainPage = new BienvenidaPage();
        }
        #endregion
    }
}
