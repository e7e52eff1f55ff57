/*
 * Code-behind for a page listing requisition items: it clears list selection and shows an item's
 * fields in an action sheet. It also opens a detail popup and records a button's item. Each
 * handler gets its item from the MenuItem's CommandParameter or the button's BindingContext. The
 * detail and button handlers work through the shared MainViewModel instance.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReqInvRRHH : ContentPage
	{
		

		public ReqInvRRHH()
		{
			InitializeComponent ();
		}

		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem=null;
		}

		async void Onmore(object sender, EventArgs e)
		{
			var item = ((MenuItem)sender); //Showing Alert on Click  
			SolicitudesRequiInvItemViewModel vm = (SolicitudesRequiInvItemViewModel)item.CommandParameter;
			// Only status codes "P" and "A" show a sheet; any other status shows nothing.
			if (vm.req_estado == "P")
            {
				await App.Current.MainPage.DisplayActionSheet("Solicitud Requisición", "Cancel", null, vm.Solicitud, vm.FechaSolicitud, vm.Estado,vm.Tipo,vm.Lps, vm.Dlr, "Orden Trabajo:" + vm.cod_ordenTrabajo.ToString(), $"Solicitante: {vm.emp_codigo}-{vm.Nombres}", vm.Bodega, vm.Descripcion);

			}
			if (vm.req_estado == "A")
            {
				// Adds authorizer and the authorization date in short-date format.
				await App.Current.MainPage.DisplayActionSheet("Solicitud Requisición", "Cancel", null, vm.Solicitud, vm.FechaSolicitud, vm.Estado, vm.Tipo, vm.Lps, vm.Dlr, "Orden Trabajo:" + vm.cod_ordenTrabajo.ToString(), $"Solicitante: {vm.emp_codigo}-{vm.Nombres}",vm.Bodega, vm.Descripcion, "Autoriza: "+vm.usu_autoriza, $"Fecha Autoriza: {vm.req_fAutoriza:d}");
			}
			
		}
		async void OnDetalle(object sender, EventArgs e)
		{
			var item = ((MenuItem)sender);
			SolicitudesRequiInvItemViewModel x = (SolicitudesRequiInvItemViewModel)item.CommandParameter;
			// Assigned before the push so it is in place when the popup page is created.
			MainViewModel.GetInstance().DetReqInv = new DetalleReqInvViewModel(x.req_correlativo);
			await PopupNavigation.PushAsync(new DetalleReqInvPage());
		}

		private void btnAprobar_Clicked(object sender, EventArgs e)
		{
			// If the context is not this type, null is stored.
			SolicitudesRequiInvItemViewModel vm = (sender as Button).BindingContext as SolicitudesRequiInvItemViewModel;
			MainViewModel.GetInstance().RequiInvRRHH.itemEliminar = vm;
		}

		private void btnAnular_Clicked(object sender, EventArgs e)
		{
			// Stores the item in the same field as the approve button.
			SolicitudesRequiInvItemViewModel vm = (sender as Button).BindingContext as SolicitudesRequiInvItemViewModel;
			MainViewModel.GetInstance().RequiInvRRHH.itemEliminar = vm;
		}
	}
}
