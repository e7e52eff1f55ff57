using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Views.ContactPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContactPage : ContentPage
    {
        public AddContactPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form keeps no contact list of its own, so both actions close it.
        /// </summary>
        private async void AddContact_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void TapGestureRecognizer_CanceledTapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
