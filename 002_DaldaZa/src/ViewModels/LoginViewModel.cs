/*
 * View model for a login screen: the bound Email and Password are checked, the device's
 * connectivity is tested, an access token is requested from the API, and the user record is
 * fetched and saved to the local SQLite store before the app switches to MasterPage. Two commands
 * share this shape but differ in the calls they make: Login pre-checks the credentials on
 * /Users/LoginEmpleado and gets the token under the entered email, while LoginQuanerio gets the
 * token under a fixed account and checks a password-change flag first. IsRunning and IsEnabled act
 * as a busy pair around the network calls, and the base URL always comes from the first stored
 * parameter row.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Each bindable property raises PropertyChanged only when its value actually changes, so
    /// setting a property to its current value notifies nothing.
    /// </summary>
    public class LoginViewModel   : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private DataService dataService;
        #endregion
        #region Attributes
        private string email;
        private string password;
        private bool isRunning;
        private bool isEnabled;
        private bool isEnabledHuella;
        private bool isRemembered;

        private bool isInvalidEmail;

        #endregion
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Properties
        /// <summary>
        /// Created empty by the constructor.
        /// </summary>
        public ObservableCollection<LoginViewModel> Users { get; set; }
        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Email)));
                }
            }
        }


        public string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Password)));
                }
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }
        public bool IsRemembered
        {
            get { return isRemembered; }
            set
            {
                if (isRemembered != value)
                {
                    isRemembered = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRemembered)));
                }
            }
        }
        public bool IsEnabledHuella
        {
            get { return isEnabledHuella; }
            set
            {
                if (isEnabledHuella != value)
                {
                    isEnabledHuella = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabledHuella)));
                }
            }
        }


        #endregion
        #region Constructors
        /// <summary>
        /// Each instance builds its own service objects. IsEnabled starts true so the login
        /// controls are active. Assigning IsRemembered false raises no event, because the field
        /// already defaults to false and the setter skips equal values.
        /// </summary>
        public LoginViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            this.Users = new ObservableCollection<LoginViewModel>();
            this.IsEnabled = true;
            this.IsRemembered = false;

        }
        #endregion
        #region Commands
        public ICommand LoginCommand
        {
            get
            {
                // A new RelayCommand is built on every read of this property, so bindings that
                // read it twice get two distinct command objects.
                return new RelayCommand(Login);
            }
        }

        /// <summary>
        /// Being async void, the command's Execute returns at the first await, and the caller
        /// cannot observe completion or exceptions. The two empty-field checks run before the busy
        /// flags are touched, so those early returns leave IsRunning and IsEnabled as they were.
        /// </summary>
        private async void Login()
        {

            if (string.IsNullOrEmpty(Email))
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Debes ingresar un usuario.");
                return;
            }

            if (string.IsNullOrEmpty(this.Password))
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Debes ingresar una Contraseña.");
                return;
            }

            // From here on, every return path resets IsRunning to false and IsEnabled to true
            // before or around its message, so the screen is not left locked after a handled
            // failure.
            this.IsRunning = true;
            this.IsEnabled = false;

            if (!CrossConnectivity.Current.IsConnected)
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            // The first row of the stored parameters supplies URLBase for every request below.
            var parameters = DataSQLite.Instancia.GetAllParam().FirstOrDefault();



            // A fixed domain suffix is stripped by writing the backing field directly, so no
            // PropertyChanged is raised. For example, a value of "ana" followed by that suffix
            // becomes "ana". Both the request below and the Email passed to GetToken read this
            // stripped value.
            if (email.Contains("@selbenia.example"))
            {
                email = email.Replace("@selbenia.example", "");
            }

            var userAD = new UserRequest2
                {
                    Email = email,
                    Password = password
                };

            // First check of the credentials, made without a token. A failure here is reported as
            // a wrong user or password, and Password is kept.
            var responseInv1 = await this.apiService.GetUserByEmail2<UserRequest2>(
            parameters.URLBase,
               "/api",
               "/Users/LoginEmpleado",
               userAD);

            if (!responseInv1.IsSuccess)
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    "Usuario o Contraseña Incorrecta");
                return;
            }




            string characters = "<api-token-password>";



            // The token is requested for the entered (stripped) email with a fixed secret, not
            // with the user's password. A null token and an empty AccessToken are handled
            // separately: the second shows the server's ErrorDescription. Both clear Password.
            var token = await this.apiService.GetToken(
                parameters.URLBase,
                Email,
                characters);

            if (token == null)
            {
                this.IsRunning = false;
                this.IsEnabled = true;
               

                await this.dialogService.ShowMessage(
                    "Error",
                    "Usuario o Contraseña Incorrecta.");
                Password = null;
                return;
            }

            if (string.IsNullOrEmpty(token.AccessToken))
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    token.ErrorDescription);
                Password = null;
                return;
            }


            // Second call to the same endpoint, now authenticated with the token type and access
            // token; its Result is cast to User below.
            var responseAD = await this.apiService.GetUserByEmail<UserRequest2>(
                  parameters.URLBase,
                  "/api",
                  "/Users/LoginEmpleado",
                  token.TokenType,
                  token.AccessToken,
                  userAD);

            if (!responseAD.IsSuccess)
            {
                this.IsRunning = false;
                this.IsEnabled = true;



                await this.dialogService.ShowMessage(
                    "Error",
                    "Ocurrio un problema al recuperar la información del usuario, intente mas tarde.");
                return;
            }
            // Email is cleared only once both calls have succeeded, so on any failure the user
            // keeps what they typed.
            Email = null;
            this.IsRunning = false;
            this.IsEnabled = true;



            // Cod_Rol is read, converted with ToString, and written back, so the saved record
            // always holds its string form.
            var user = (User)responseAD.Result;
            var idrol = user.Cod_Rol;
            var idrolstring = idrol.ToString();

            user.IsRemembered = this.IsRemembered;
            user.Password = this.Password;
            user.AccessToken = token.AccessToken;
            user.TokenType = token.TokenType;
            user.TokenExpires = token.Expires;
            user.Cod_Rol = idrolstring;
            user.IsRememberedHuella = false;

            // The password is not stored on the device.
            DataSQLite.Instancia.AddUsers(user.CodigoEmpleado, user.UserName, user.Email, user.Nombres, user.Apellidos, user.DisplayName, user.TokenId, user.Cod_Rol, user.CodigoEmpleado, user.AccessToken,
                user.TokenType, user.TokenExpires, null, user.IsRemembered, false);

            this.Password = null;

            // The user is set on the shared MainViewModel instance before the root page is
            // replaced with MasterPage.
            MainViewModel.GetInstance().CurrentUser = user;
            this.navigationService.SetMainPage("MasterPage");


        }

        public ICommand LoginQuanerioCommand
        {
            get
            {
                return new RelayCommand(LoginQuanerio);
            }
        }


        /// <summary>
        /// Same validation, busy-flag, and connectivity steps as Login, but the email keeps any
        /// domain suffix, and there is no token-free pre-check.
        /// </summary>
        private async void LoginQuanerio()
        {

            if (string.IsNullOrEmpty(Email))
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Debes ingresar un usuario.");
                return;
            }

            if (string.IsNullOrEmpty(this.Password))
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Debes ingresar una Contraseña.");
                return;
            }

            this.IsRunning = true;
            this.IsEnabled = false;

            if (!CrossConnectivity.Current.IsConnected)
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            var parameters = DataSQLite.Instancia.GetAllParam().FirstOrDefault();



            var userAD = new UserRequest2
            {
                Email = email,
                Password = password
            };



            // Here the token is obtained for the fixed account in tokenUser, not for the person
            // logging in, so a successful token says nothing about the entered credentials.
            string characters = "<api-token-password>";
            string tokenUser = "appuser";


            var token = await this.apiService.GetToken(
                parameters.URLBase,
                tokenUser,
                characters);

            if (token == null)
            {
                this.IsRunning = false;
                this.IsEnabled = true;


                await this.dialogService.ShowMessage(
                    "Error",
                    "Usuario o Contraseña Incorrecta.");
                Password = null;
                return;
            }

            if (string.IsNullOrEmpty(token.AccessToken))
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    token.ErrorDescription);
                Password = null;
                return;
            }


            // The entered user name goes into the query string exactly as typed.
            var direct = $"/Users/GetPA_VerificarPassword?username={email}";

            var responsePA = await this.apiService.GetFirs(
                  parameters.URLBase,
                   "/api",
                   direct,
                   token.TokenType,
                  token.AccessToken);

            // A null response, a failed response, and a missing Result are all treated as one
            // retrieval error.
            if (responsePA == null || !responsePA.IsSuccess || responsePA.Result == null)
            {
                this.IsRunning = false;
                this.IsEnabled = true;

                await this.dialogService.ShowMessage(
                    "Error",
                    "Ocurrio un problema al recuperar la información del usuario, intente mas tarde.");
                return;
            }

            // The result is parsed as an integer. A value of 1 stops the login with a notice to
            // visit HR for a password change; any other integer continues. Password is not cleared
            // on this path.
            var valido = int.Parse(responsePA.Result.ToString());


            if (valido == 1)
            {


                await this.dialogService.ShowMessage(
                    "Notificación",
                    "Estimado usuario favor pasar por las oficinas de RRHH para hacer efectivo el cambio de contraseña y poder utilizar la app");

                this.IsEnabled = true;
                this.IsRunning = false;

                return;

            }


            // The actual credential check is this authenticated call to /Users/LoginQuanerio; its
            // failure is reported as an incorrect user or password.
            var responseAD = await this.apiService.GetUserByEmail<UserRequest2>(
                  parameters.URLBase,
                  "/api",
                  "/Users/LoginQuanerio",
                  token.TokenType,
                  token.AccessToken,
                  userAD);

            if (!responseAD.IsSuccess)
            {
                this.IsRunning = false;
                this.IsEnabled = true;



                await this.dialogService.ShowMessage(
                    "Advertencia",
                    "Usuario o contraseña incorrecta.");
                return;
            }
            Email = null;
            this.IsRunning = false;
            this.IsEnabled = true;



            // From here the steps match the end of Login: the role code is turned into a string,
            // token details are copied onto the user, the record is stored, Password is cleared,
            // and navigation switches to MasterPage.
            var user = (User)responseAD.Result;
            var idrol = user.Cod_Rol;
            var idrolstring = idrol.ToString();

            user.IsRemembered = this.IsRemembered;
            user.Password = this.Password;
            user.AccessToken = token.AccessToken;
            user.TokenType = token.TokenType;
            user.TokenExpires = token.Expires;
            user.Cod_Rol = idrolstring;
            user.IsRememberedHuella = false;

            // The password is not stored on the device.
            DataSQLite.Instancia.AddUsers(user.CodigoEmpleado, user.UserName, user.Email, user.Nombres, user.Apellidos, user.DisplayName, user.TokenId, user.Cod_Rol, user.CodigoEmpleado, user.AccessToken,
                user.TokenType, user.TokenExpires, null, user.IsRemembered, false);

            this.Password = null;

            MainViewModel.GetInstance().CurrentUser = user;
            this.navigationService.SetMainPage("MasterPage");


        }




        #endregion

        #region Atributtes2
        /// <summary>
        /// Unlike the other properties, this setter exits early on an equal value and notifies
        /// through OnPropertyChanged.
        /// </summary>
        public bool IsInvalidEmail
        {
            get => isInvalidEmail;
            set
            {
                if (isInvalidEmail == value)
                {
                    return;
                }

                isInvalidEmail = value;
                OnPropertyChanged(nameof(IsInvalidEmail));
            }
        }

        /// <summary>
        /// Protected virtual so subclasses can intercept notifications. CallerMemberName fills the
        /// name when a setter omits it, though IsInvalidEmail passes it explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
