/*
 * Item row for the contributions list that adds a command showing one contribution's details in an
 * alert.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DetalleEstadoCuentaItemViewModel : EstadocCuentaAportaciones
    {
        public DetalleEstadoCuentaItemViewModel()
        {
        }

        public ICommand VerInformacionAportacionesCommand
        {
            get
            {
                return new RelayCommand(ver);
            }
        }

        /// <summary>
        /// Builds the alert text from the inherited row fields, applies the :N format to the
        /// amounts, and offers a single Cerrar button.
        /// </summary>
        private async void ver()
        {
            await Application.Current.MainPage.DisplayAlert("Detalle transacción", $"Numero: {Numero} " +
                $"\nFecha: {FechaT} \nTipo de transacción: {Tipo_Transaccion} \n{Observaciones}"
            + $" \nAportación EAP: {AportacionEAP:N}" + $"\nAportación Empleado: {Cantidad:N}"
            + $"\nMonto Total:L {Saldo:N} ", "Cerrar");
        }
    }
}
