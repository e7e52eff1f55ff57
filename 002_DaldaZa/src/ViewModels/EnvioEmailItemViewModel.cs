/*
 * Represents one supervisor row in the email-sending list and reports its selection to the server.
 * The parent list view model fills the inherited fields and idPermiso. When the bound
 * JefeEmailAsignado flag turns on, the setter reads the first stored user and parameter rows from
 * SQLite. It then posts a "rep" request to the permissions endpoint with that permission id and
 * the row's CorreoEAP.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class EnvioEmailItemViewModel : JefesEmpleadoEmail, INotifyPropertyChanged
    {
        #region Attributes

        ApiService apiService;

        DataService dataService;

        DialogService dialogService;

        NavigationService navigationService;

        /// <summary>
        /// Backing field for JefeEmailAsignado. It starts false, so the first check of a row counts
        /// as a change and triggers the post.
        /// </summary>
        bool estudianteAsignado;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        public EnvioEmailItemViewModel()
        {


            // Instances
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Posts the same "rep" request as the JefeEmailAsignado setter, but with the signed-in
        /// user's own Email instead of the row's CorreoEAP. If the response is not successful, it
        /// shows the server message in a dialog.
        /// </summary>
        private async void Loadj()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var Empleados = new SolicitudRH
            {
                i_operacion = "rep",
                i_idPermiso = idPermiso,
                i_codigoEmpleado = user.CodigoEmpleado,
                i_correo = user.Email
            };

            Response response = await this.apiService.PostSinList(
               Params.URLBase, "/api", "/SolicitudPermisos/Postspu_SolicitudesRH",
              user.TokenType,
              user.AccessToken,
              Empleados
              );
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }
        }
       

        #endregion

        #region Properties
        public bool JefeEmailAsignado
        {
            get
            {
                return this.estudianteAsignado;
            }

            set
            {
                // Only a real change is stored and announced, so assigning true to a row that is
                // already checked sends nothing again.
                if (estudianteAsignado != value)
                {
                    estudianteAsignado = value;


                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("JefeEmailAsignado"));

                    // Only switching on sends a request; unchecking a row just updates the flag
                    // and notifies the view.
                    if (estudianteAsignado)
                    {
                        var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                        var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
                        var Empleados = new SolicitudRH
                        {
                            i_operacion = "rep",
                            i_idPermiso = idPermiso,
                            i_codigoEmpleado = user.CodigoEmpleado,
                            i_correo = CorreoEAP
                        };

                       // The returned task is discarded, so the setter does not wait for the
                       // server and does not inspect the Response.
                       _ = this.apiService.PostSinList(
                           Params.URLBase, "/api", "/SolicitudPermisos/Postspu_SolicitudesRH",
                          user.TokenType,
                          user.AccessToken,
                          Empleados
                          );
                    }
                }
            }
        }


        #endregion
    }
}
