/*
 * Login page whose controls are set once in the constructor from an integer mode; the sign-in
 * button replaces the app's root page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;
using DaldaZa.Views.ErrorAndEmpty;

namespace DaldaZa.Views.LoginExample
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleLoginPage : ContentPage
    {
        int v;
        public SimpleLoginPage(int v)
        {
            InitializeComponent();
            this.v = v;
            // Mode 1 shows btn_telritix and leaves the remember switch usable; any other value,
            // such as 0 or 2, shows btn_quanerio instead.
            if (v==1)
            {
               
                btn_telritix.IsVisible = true;
                btn_quanerio.IsVisible = false;
                sw_Remember.IsEnabled = true;
                sw_Remember.IsToggled = false;
            }
            else
            {
                // On tablets the switch is also disabled, so it stays off.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    sw_Remember.IsEnabled = false;
                }
                sw_Remember.IsToggled = false;
                btn_telritix.IsVisible = false;
                btn_quanerio.IsVisible = true;
                Txtmensaje.Text = "Ingresa con tu código de empleado y constraseña de Quanerio";
            }
        }

        private void Btn_ingresar_Clicked(object sender, EventArgs e)
        {
            // Replacing MainPage drops the navigation stack, so there is no going back here.
            Application.Current.MainPage = new LocationDeniedPage();
        }
    }
}
