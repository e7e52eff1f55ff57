/*
 * Welcome page whose two buttons each replace the app's root page with a SimpleLoginPage, passing
 * 1 or 2 respectively.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Views.LoginExample;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BienvenidaPage : ContentPage
    {
        public BienvenidaPage()
        {
            InitializeComponent();
        }

        void btn_selbenia_Clicked(object sender, System.EventArgs e)
        {
           
            // Assigning MainPage replaces the root instead of pushing onto a navigation stack, so
            // this page cannot be returned to with back.
            Application.Current.MainPage = new SimpleLoginPage(1);
        }

        void btn_quanerio_Clicked(object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new SimpleLoginPage(2);
        }
    }
}
