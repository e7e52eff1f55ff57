/*
 * Backs one pending vacation or leave request row with three commands that approve, annul or deny
 * it on the server. Each command reads the first stored user and parameter rows from DataSQLite
 * and refuses to act when the row's employee code matches the signed-in user's. It then asks for
 * confirmation through App.Master.DisplayAlert. After that it sends two SolicitudRH posts, in
 * order, to the same RRHH endpoint: first one that changes the request, then one with operation
 * "rep" that carries the user's email. The row leaves the shared list view model, reached through
 * MainViewModel, only after both posts succeed, and that view model's loading flag is on for the
 * whole exchange.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Extends the request model, so idPermiso, codigoEmpleado and TipoSolicitud here are the
    /// inherited values that ReloadSolicitudesSubAlterno in the list view model copies from each
    /// server row.
    /// </summary>
    public class AprovacionPermisosItemViewModel : SolicitudesSubAlternos
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Each instance builds its own service objects. The list view model creates one instance
        /// per listed request, plus one more to initialise its itemPermVac field.
        /// </summary>
        public AprovacionPermisosItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        /// <summary>
        /// The getter builds a new RelayCommand on every read. No CanExecute is given, so the
        /// command can always run, including while an earlier run is still waiting on the server.
        /// </summary>
        public ICommand AprovarSolCommand => new RelayCommand(AprovarSol);
        /// <summary>
        /// Approval uses operation "aut" and state "A" for both request types. Only i_actividad
        /// differs: 1 for "Vacaciones" and 2 for "Permiso".
        /// </summary>
        async void AprovarSol()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // This is the self-approval guard. If the signed-in user's employee code equals the
            // row's, the command shows a notice and ends before any confirmation or network call.
            if (user.CodigoEmpleado == codigoEmpleado)
            {
                await dialogService.ShowMessage("Notificación", "No tiene permitido Aprobar sus propias vacaciones o permisos.");
                return;
            }
            else
            {
                // Nothing further happens unless the user answers "Yes". With "No" the method
                // simply ends, and the loading flag is never touched.
                var confirm = await App.Master.DisplayAlert("Notificación", "¿Desea Aprobar la Solicitud?", "Yes", "No");
                if (confirm)
                {
                    MainViewModel MVM = MainViewModel.GetInstance();
                    // The loading flag belongs to the shared list view model. Every early return
                    // below therefore sets it back to false itself.
                    MVM.AprovacionEmp_permisos.IsVisibleLoading = true;
                    if (TipoSolicitud == "Vacaciones" || TipoSolicitud == "Permiso")
                    {
                        Response response = null;
                        if (TipoSolicitud == "Vacaciones")
                        {
                            var proceso2 = new SolicitudRH
                            {
                                i_operacion = "aut",
                                i_actividad = 1,
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_estado = "A",
                                i_userId = 1,
                                i_userName = user.UserName

                            };

                            // The first post changes the request. If its response fails, the code
                            // shows the server message, clears the loading flag and stops, so the
                            // "rep" post is never sent.
                            response = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso2);
                            if (!response.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }

                            // The second post reuses the request id and employee code with
                            // operation "rep" and the approver's email. It runs only after the
                            // first post succeeded, so a failure here returns with the first
                            // change already accepted by the server.
                            var proceso1 = new SolicitudRH
                            {
                                i_operacion = "rep",
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_correo = user.Email


                            };
                            var response1 = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso1);
                            if (!response1.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response1.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }
                            // RemoveCommand removes whatever the list view model's itemPermVac
                            // field references, not this instance directly, so that field must
                            // point at this row beforehand. RefreshIsmsj then shows the empty-list
                            // message if nothing is left.
                            MainViewModel mainViewModel = MainViewModel.GetInstance();
                            mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                            mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            await dialogService.ShowMessage("Notificación", "Solicitud Aprobada con éxito.");
                        }
                        else
                        {
                            // This is the same two-post sequence as the vacation branch. For a
                            // "Permiso" request i_actividad is 2.
                            var proceso22 = new SolicitudRH
                            {
                                i_operacion = "aut",
                                i_actividad = 2,
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_estado = "A",
                                i_userId = 1,
                                i_userName = user.UserName

                            };

                            response = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso22);
                            if (!response.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }

                            var proceso12 = new SolicitudRH
                            {
                                i_operacion = "rep",
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_correo = user.Email


                            };
                            var response2 = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso12);
                            if (!response2.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response2.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }

                            MainViewModel mainViewModel = MainViewModel.GetInstance();
                            mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                            mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            await dialogService.ShowMessage("Notificación", "Solicitud Aprobada con éxito.");
                        }
                    }
                }

            }
        }
        
        public ICommand AnularSolCommand => new RelayCommand(AnularSol);
        /// <summary>
        /// Annulment mirrors approval but uses operation "del" and state "N". i_actividad is 1 for
        /// "Vacaciones" and 3 for "Permiso".
        /// </summary>
        async void AnularSol()
        {
            MainViewModel MVM = MainViewModel.GetInstance();
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Same self-action guard as approval, with its own message. The MainViewModel lookup
            // above still happens even when the guard returns.
            if (user.CodigoEmpleado == codigoEmpleado)
            {
                await dialogService.ShowMessage("Notificación", "No tiene permitido anular sus propias vacaciones o permisos.");
                return;
            }
            else
            {
                var confirm = await App.Master.DisplayAlert("Notificación", "¿Desea Anular la Solicitud?", "Yes", "No");
                if (confirm)
                {
                    MVM.AprovacionEmp_permisos.IsVisibleLoading = true;
                    if (TipoSolicitud == "Vacaciones" || TipoSolicitud == "Permiso")
                    {
                        Response response = null;
                        if (TipoSolicitud == "Vacaciones")
                        {
                            // For a vacation request, annulment sends i_actividad 1, the same
                            // value approval uses.
                            var proceso2 = new SolicitudRH
                            {
                                i_operacion = "del",
                                i_actividad = 1,
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_estado = "N",
                                i_userId = 1,
                                i_userName = user.UserName

                            };

                            // If the "del" post fails, the code resets the loading flag and
                            // returns before the "rep" post.
                            response = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso2);
                            if (!response.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }

                            var proceso1 = new SolicitudRH
                            {
                                i_operacion = "rep",
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_correo = user.Email


                            };
                            // The "rep" payload here is the same as in approval; only the
                            // preceding operation differs.
                            var response1 = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso1);
                            if (!response1.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response1.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }
                            MainViewModel mainViewModel = MainViewModel.GetInstance();
                            mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                            mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                            mainViewModel.AprovacionEmp_permisos.IsVisibleLoading = false;
                            await dialogService.ShowMessage("Notificación", "Solicitud Anulada con éxito.");
                        }
                        else
                        {
                            // For "Permiso", annulment sends i_actividad 3, while approving the
                            // same type sends 2.
                            var proceso3 = new SolicitudRH
                            {
                                i_operacion = "del",
                                i_actividad = 3,
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_estado = "N",
                                i_userId = 1,
                                i_userName = user.UserName

                            };

                            response = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso3);
                            if (!response.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }
                            
                            var proceso4 = new SolicitudRH
                            {
                                i_operacion = "rep",
                                i_idPermiso = idPermiso,
                                i_codigoEmpleado = codigoEmpleado,
                                i_correo = user.Email


                            };
                            var response3 = await apiService.PostSinList(parameter.URLBase, "/api",
                               "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso4);
                            // A failure here returns after the "del" post has already succeeded,
                            // so the row stays listed until the next reload.
                            if (!response3.IsSuccess)
                            {
                                await dialogService.ShowMessage("Error", response3.Message);
                                MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                                return;
                            }

                            MainViewModel mainViewModel = MainViewModel.GetInstance();
                            mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                            mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                            mainViewModel.AprovacionEmp_permisos.IsVisibleLoading = false;
                            await dialogService.ShowMessage("Notificación", "Solicitud Anulada con éxito.");
                        }
                    }
                }

            }
        }

        public ICommand DenegarSolCommand => new RelayCommand(DenegarSol);
        /// <summary>
        /// Denial uses operation "mod" with state "A". i_actividad is 2 for "Vacaciones" and 3 for
        /// "Permiso". Unlike approval and annulment, the two types are tested by separate if blocks
        /// rather than an if/else.
        /// </summary>
        async void DenegarSol()
        {
            MainViewModel MVM = MainViewModel.GetInstance();
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            if (user.CodigoEmpleado == codigoEmpleado)
            {
                await dialogService.ShowMessage("Notificación", "No tiene permitido Denegar sus propias vacaciones o permisos.");
                return;
            }
            else
            {
                var confirm = await App.Master.DisplayAlert("Notificación", "¿Desea Denegar la Solicitud?", "Yes", "No");
                if (confirm)
                {
                    MVM.AprovacionEmp_permisos.IsVisibleLoading = true;
                    // Each failed post in this block clears the loading flag and returns. A
                    // success falls through to the "Permiso" test, which is false for a vacation
                    // row.
                    if (TipoSolicitud == "Vacaciones")
                    {
                        var proceso2 = new SolicitudRH
                        {
                            i_operacion = "mod",
                            i_actividad = 2,
                            i_idPermiso = idPermiso,
                            i_codigoEmpleado = codigoEmpleado,
                            i_estado = "A",
                            i_userId = 1,
                            i_userName = user.UserName

                        };

                        var response = await apiService.PostSinList(parameter.URLBase, "/api",
                           "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso2);
                        if (!response.IsSuccess)
                        {
                            await dialogService.ShowMessage("Error", response.Message);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            return;
                        }

                        // The "rep" payload is the same for all three commands: request id,
                        // employee code and the acting user's email.
                        var proceso1 = new SolicitudRH
                        {
                            i_operacion = "rep",
                            i_idPermiso = idPermiso,
                            i_codigoEmpleado = codigoEmpleado,
                            i_correo = user.Email


                        };
                        var response1 = await apiService.PostSinList(parameter.URLBase, "/api",
                           "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso1);
                        if (!response1.IsSuccess)
                        {
                            await dialogService.ShowMessage("Error", response1.Message);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            return;
                        }

                        MainViewModel mainViewModel = MainViewModel.GetInstance();
                        mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                        mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                        mainViewModel.AprovacionEmp_permisos.IsVisibleLoading = false;
                        await dialogService.ShowMessage("Notificación", "Solicitud Denegada con éxito.");
                    }

                    // This test is also reached after a successful vacation denial. TipoSolicitud
                    // cannot equal both strings, so the block is skipped in that case.
                    if (TipoSolicitud == "Permiso")
                    {
                        var proceso2 = new SolicitudRH
                        {
                            i_operacion = "mod",
                            i_actividad = 3,
                            i_idPermiso = idPermiso,
                            i_codigoEmpleado = codigoEmpleado,
                            i_estado = "A",
                            i_userId = 1,
                            i_userName = user.UserName
                        };

                        var response = await apiService.PostSinList(parameter.URLBase, "/api",
                           "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso2);
                        if (!response.IsSuccess)
                        {
                            await dialogService.ShowMessage("Error", response.Message);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            return;
                        }

                        var proceso1 = new SolicitudRH
                        {
                            i_operacion = "rep",
                            i_idPermiso = idPermiso,
                            i_codigoEmpleado = codigoEmpleado,
                            i_correo = user.Email


                        };
                        var response1 = await apiService.PostSinList(parameter.URLBase, "/api",
                           "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, proceso1);
                        if (!response1.IsSuccess)
                        {
                            await dialogService.ShowMessage("Error", response1.Message);
                            MVM.AprovacionEmp_permisos.IsVisibleLoading = false;
                            return;
                        }

                        MainViewModel mainViewModel = MainViewModel.GetInstance();
                        mainViewModel.AprovacionEmp_permisos.RemoveCommand.Execute(MainViewModel.GetInstance().AprovacionEmp_permisos.itemPermVac);
                        mainViewModel.AprovacionEmp_permisos?.RefreshIsmsj.Execute(string.Empty);
                        mainViewModel.AprovacionEmp_permisos.IsVisibleLoading = false;
                        await dialogService.ShowMessage("Notificación", "Solicitud Denegada con éxito.");
                    }

                }

            }
        }
    }
}
