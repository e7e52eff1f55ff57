/*
 * Code-behind for a page that loads its XAML, then labels its two date pickers with the start and
 * end dates held by the shared view model's DeduccionesVarias object.
 */
using GalaSoft.MvvmLight.Command;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Controls;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeduccionesVarias : ContentPage
    {
        public DeduccionesVarias()
        {
            // This must run first so the named date pickers exist before their placeholders are
            // set.
            InitializeComponent();
            var locator = MainViewModel.GetInstance();
            // The placeholder is built once, from the date held at construction, as a prefix plus
            // a year/month/day string.
            DatePickerFechaInicial.PlaceHolderText = string.Format("DESDE: {0}", locator.DeduccionesVarias.FechaInicial.Date.ToString("yyyy/MM/dd"));
            DatePickerFechaFinal.PlaceHolderText = string.Format("HASTA: {0}", locator.DeduccionesVarias.FechaFinal.Date.ToString("yyyy/MM/dd"));
        }
    }
}
