/*
 * Represents one row of the employee list and shows that employee's full record on demand. It
 * inherits the five list fields and adds a command that fetches the record for the row's Codigo
 * from the web API. The result is shown in an action sheet. The first stored user and parameter
 * rows from the local SQLite store supply the base URL and token for the request. Each instance
 * creates its own API, dialog and data services. ListaEmpleadosViewModel fills rows by copying
 * fields into new instances.
 */
using System;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Classes;
using Plugin.Connectivity;
using System.Linq;
using DaldaZa.Data;
using DaldaZa.Models;
using Xamarin.Forms;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Inherits from the model rather than wrapping it, so list bindings read Apellido, Codigo and
    /// the other fields directly on the row.
    /// </summary>
    public class ListaEmpleadosItemViewModel   : ListaEmpleados
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;

        public ListaEmpleadosItemViewModel()
        {

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
        }

        #region Commands
        /// <summary>
        /// Each read of this property creates a new RelayCommand; every one of them runs SelectEmp.
        /// </summary>
        public System.Windows.Input.ICommand SelectEmpleadosCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(SelectEmp);
            }
        }
        /// <summary>
        /// Calls loadinfo without awaiting it, since loadinfo is async void, so the command returns
        /// as soon as loadinfo reaches its first pending await.
        /// </summary>
        private async void SelectEmp()
        {
            loadinfo();

        }

        private async void loadinfo()
        {

            // With no network connection only a message is shown and no request is made.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            // The first stored user and the first parameter row are taken; the token comes from
            // the user and the base URL from the parameters.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The row's Codigo picks the employee, for example Codigo 1234 gives a query ending in
            // codigoEmpleado=1234.
            var controller = $"/EmpleadosC/BoletadePagoIndividual/Getsp_InfoEmpleadoApp?codigoEmpleado={Codigo}";





            // The result is later cast to a single InfoEmpleado, not to a list as in
            // ListaEmpleadosViewModel.
            var response = await this.apiService.GetSinList<InfoEmpleado>(
                Params.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // On failure the message carried by the response is shown and no sheet opens.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    response.Message);
                return;
            }
            {
                
                
                // Each field becomes one button text made of its caption and value, for example
                // "Edad: 35"; the dashed entry separates the emergency contact pair from the rest.
                var result = await Application.Current.MainPage.DisplayActionSheet("Datos Generales", "Cancel", null,
                    "Código: "+ ((Models.InfoEmpleado)response.Result).Código
                    ,"Nombre: " + ((Models.InfoEmpleado)response.Result).Nombres
                    ,"Ext:" + ((Models.InfoEmpleado)response.Result).ExtencionEmp
                    ,"Celular: " + ((Models.InfoEmpleado)response.Result).CelularEmp
                    ,"Correo Selbenia: " + ((Models.InfoEmpleado)response.Result).EmailEap
                    ,"Correo Personal: " + ((Models.InfoEmpleado)response.Result).CorreoPersonal
                    ,"Genero: "+ ((Models.InfoEmpleado)response.Result).Genero
                    ,"Identificación: " + ((Models.InfoEmpleado)response.Result).Identidad
                    ,"Fecha Inicio: "+ ((Models.InfoEmpleado)response.Result).Fecha_Inicio
                    ,"Fecha Finalización: "+ ((Models.InfoEmpleado)response.Result).Fecha_Fin_Contrato
                    ,"Edad: "+ ((Models.InfoEmpleado)response.Result).Edad
                    ,"Antigüedad: "+ ((Models.InfoEmpleado)response.Result).Antiguedad
                    ,"Puesto: "+ ((Models.InfoEmpleado)response.Result).Puesto
                    ,"Profesión: "+ ((Models.InfoEmpleado)response.Result).Profesión
                    ,"Plaza: "+ ((Models.InfoEmpleado)response.Result).Plaza
                    ,"Tipo Plaza: "+ ((Models.InfoEmpleado)response.Result).Tipo_plaza
                    ,"Unidad: "+ ((Models.InfoEmpleado)response.Result).Unidad
                    ,"Tipo Contrato: "+ ((Models.InfoEmpleado)response.Result).Tipo_contrato
                    ,"Nacionalidad: "+ ((Models.InfoEmpleado)response.Result).Nacionalidad
                    ,"Sindicalista: "+ ((Models.InfoEmpleado)response.Result).Sindicalista
                    ,"Estado Civil: "+ ((Models.InfoEmpleado)response.Result).Estado_civil
                    ,"RTN: "+ ((Models.InfoEmpleado)response.Result).RTN
                    ,"Carné Residencia: "+ ((Models.InfoEmpleado)response.Result).Carnet_residencia
                    ,"Vencimiento Residencia: "+ ((Models.InfoEmpleado)response.Result).Vencimiento_residencia
                    ,"Pasaporte: "+ ((Models.InfoEmpleado)response.Result).Pasaporte
                    ,"Vencimiento Pasaporte: "+ ((Models.InfoEmpleado)response.Result).Vencimiento_pasaporte
                    ,"Socio ZALVOTIA: "+ ((Models.InfoEmpleado)response.Result).Socio_ZALVOTIA
                    ,"---------Caso Emergencia---------"
                    ,"Persona Emergencia: "+ ((Models.InfoEmpleado)response.Result).CasoEmergencia
                    ,"Teléfono: "+ ((Models.InfoEmpleado)response.Result).TelefonoEmergencia
                    );
            }
        }
        #endregion
    }
}
