/*
 * Transaction row of a loan statement that can show its full details in a popup. The command
 * builds a multi-line text from the inherited fields and shows it with DisplayAlert on the
 * application's current main page, closed by the "Cerrar" button.
 */
using System;
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class EstadoCuentaPrestamoItemViewModel : EstadoCuentaPrestamo
    {
        /// <summary>
        /// Each read builds a new RelayCommand bound to ver.
        /// </summary>
        public System.Windows.Input.ICommand VerInformacionPSCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ver);
            }
        }
        private async void ver()
        {
            // Placeholder {3} prints Observacion on its own line without a label; the awaited call
            // completes when the user closes the alert.
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(
               "Detalle transacción",
               string.Format(
                   "Numero: {0} " +
                   "\nFecha: {1} " +
                   "\nTipo de transacción: {2} " +
                   "\n{3} " +
                   "\nCapital: {4}" +
                   "\nInteres: {5}" +
                   "\nSSD: {6} " +
                   "\nMonto Total: {7} ",

                    this.Numero,
                    this.FechaT,
                    this.Tipo_Transaccion,
                    this.Observacion,
                    this.AbonoCapital,
                    this.Intereses,
                    this.SSD,
                    this.OtrosCargos),
                   "Cerrar");
        }
    }
}
