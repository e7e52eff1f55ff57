/*
 * Code-behind for a list of permission and vacation approval items. Each button handler takes the
 * item from the tapped button's BindingContext and passes it to the AprovacionEmp_permisos view
 * model on the shared MainViewModel, whose commands do the work. A context action shows the item's
 * fields in an action sheet, and list selection is cleared after each tap.
 */
using System;
using DaldaZa.Services;
using DaldaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AprovacionPermiosVacPage : ContentPage
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;

        public AprovacionPermiosVacPage()
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
        }

        private void BtnAprobar_OnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            var aprovPerm = button.BindingContext
                as AprovacionPermisosItemViewModel;

            var viewModel = MainViewModel.GetInstance();

            // The item is removed first, then RefreshIsmsj runs with an empty string. The ?. skips
            // both calls when AprovacionEmp_permisos is null.
            viewModel.AprovacionEmp_permisos?.RemoveCommand.Execute(aprovPerm);

            viewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute("");
        }

        private void BtnAnular_OnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            var aprovPerm = button.BindingContext
                as AprovacionPermisosItemViewModel;

            var viewModel = MainViewModel.GetInstance();

            // This handler has no null-conditional, so a null AprovacionEmp_permisos throws here.
            // The item is only stored in itemPermVac, and no command runs.
            viewModel.AprovacionEmp_permisos.itemPermVac = aprovPerm;
        }

        private void BtnDenegar_OnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            var aprovPerm = button.BindingContext
                as AprovacionPermisosItemViewModel;

            var viewModel = MainViewModel.GetInstance();

            // This is the same removal as approval, without the RefreshIsmsj call afterwards.
            viewModel.AprovacionEmp_permisos?.RemoveCommand.Execute(aprovPerm);
        }

        private async void OnMore(object sender, EventArgs e)
        {
            var button = sender as MenuItem;
            // This is a hard cast, so a CommandParameter of another type throws
            // InvalidCastException.
            var SolAut = (AprovacionPermisosItemViewModel)button.CommandParameter;

            // The chosen entry is awaited but ignored, so the entries are display-only. The D
            // format gives the long date pattern.
            await Application.Current.MainPage.DisplayActionSheet($"Solicitud {SolAut.TipoSolicitud}", "Cancel", null, new string[]
               {$"ID: {SolAut.idPermiso}",
                $"Codigo Empleado: {SolAut.codigoEmpleado}",
                $"Fecha Inicial:{SolAut.fechaInicial:D}",
                $"Fecha Final:{SolAut.fechaFinal:D}",
                $"Hora Salida:{SolAut.HoraSalida:h:mm:ss tt zz}",
                $"Hora Regreso:{SolAut.HoraRegreso:h:mm:ss tt zz}",
                $"Dias: {SolAut.numeroDias}",
                $"Horas: {SolAut.numeroHoras}",
                $"Tipo Solicitud: {SolAut.TipoSolicitud}",
                $"Tipo Permiso: {SolAut.TipoPermiso}",
                $"Parentesco:+{SolAut.Parentesco}",
                $"Ubicación:{SolAut.Ubicacion}"
               });
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing SelectedItem raises ItemSelected again with a null item, which this handler
            // handles without effect.
            list.SelectedItem = null;
        }
    }
}
