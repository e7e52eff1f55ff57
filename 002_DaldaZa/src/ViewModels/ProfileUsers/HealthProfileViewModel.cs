/*
 * Fills the profile tab of the signed-in employee from two API calls made at construction. The
 * first returns the employee record, which sets the text properties and rebuilds the four cards in
 * cardItemsProfile. The second is made only if the first succeeded; it returns the vacation
 * balance as of today and sets Pendientes. Each property raises PropertyChanged only when its
 * value actually changes. The first stored user and parameter rows from DataSQLite give the base
 * address, employee code and token.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Plugin.Connectivity;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;
using DaldaZa.Models;

namespace DaldaZa.ViewModels.ProfileUsers
{
    /// <summary>
    /// Profile tab of the signed-in employee: name, code, seniority, pending vacation days and cards.
    /// </summary>
    public class HealthProfileViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        private Uri _profileImage;
        /// <summary>
        /// Each setter compares with Equals and notifies with the property's own name, so assigning
        /// an unchanged value raises no event.
        /// </summary>
        public Uri ProfileImage
        {
            get { return _profileImage; }
            set
            {
                if (!Equals(_profileImage, value))
                {
                    _profileImage = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProfileImage)));
                }
            }
        }
        private string _profileName;
        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                if (!Equals(_profileName, value))
                {
                    _profileName = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProfileName)));
                }
            }
        }
        private string _state;
        public string State
        {
            get { return _state; }
            set
            {
                if (!Equals(_state, value))
                {
                    _state = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(State)));
                }
            }
        }
        private string _country;
        public string Country
        {
            get { return _country; }
            set
            {
                if (!Equals(_country, value))
                {
                    _country = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Country)));
                }
            }
        }
        private string _age;
        /// <summary>
        /// Set from the record's Código, converted to text.
        /// </summary>
        public string Age
        {
            get { return _age; }
            set
            {
                if (!Equals(_age, value))
                {
                    _age = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Age)));
                }
            }
        }
        private string _antiguedad;
        public string Antiguedad
        {
            get { return _antiguedad; }
            set
            {
                if (!Equals(_antiguedad, value))
                {
                    _antiguedad = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Antiguedad)));
                }
            }
        }
        private string _pendientes;
        /// <summary>
        /// Pending vacation days, formatted by LoadPerfil with the current culture's fixed-point
        /// digits.
        /// </summary>
        public string Pendientes
        {
            get { return _pendientes; }
            set
            {
                if (!Equals(_pendientes, value))
                {
                    _pendientes = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Pendientes)));
                }
            }
        }
        private ObservableCollection<HealthProfile> _cardItemsProfile;
        /// <summary>
        /// Created once in the constructor and refilled in place, so the bound view keeps the same
        /// collection.
        /// </summary>
        public ObservableCollection<HealthProfile> cardItemsProfile
        {
            get { return _cardItemsProfile; }
            set
            {
                if (!Equals(_cardItemsProfile, value))
                {
                    _cardItemsProfile = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(cardItemsProfile)));
                }
            }
        }
        #endregion

        #region Constructors
        public HealthProfileViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.cardItemsProfile = new ObservableCollection<HealthProfile>();
            // Not awaited: the constructor returns at once, and the fields fill in when the calls
            // complete.
            LoadPerfil();
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Datos del empleado (Getsp_InfoEmpleadoApp) y sus vacaciones pendientes a hoy
        /// (API_RRHH_rpe_vacaciones_acumuladas_web).
        /// </summary>
        private async void LoadPerfil()
        {
            // Without a connection nothing is loaded, and the properties keep their default
            // values.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // The first stored row of each table is taken as the current session and settings.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controller = $"/EmpleadosC/BoletadePagoIndividual/Getsp_InfoEmpleadoApp?codigoEmpleado={user.CodigoEmpleado}";
            Response response = await apiService.GetSinList<InfoEmpleado>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            // If the employee record fails, the vacation call is not made either.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            var info = (InfoEmpleado)response.Result;

            // An empty FotoEmp gives no image; otherwise the text must be an absolute address for
            // Uri to accept it.
            ProfileImage = string.IsNullOrEmpty(info.FotoEmp) ? null : new Uri(info.FotoEmp);
            ProfileName = info.Nombres;
            State = info.Puesto;
            Country = info.Unidad;
            Age = info.Código.ToString();
            // "{0:0}" rounds to a whole number, so a seniority of 4.6 would show as "5 años".
            Antiguedad = string.Format("{0:0} años", info.Antiguedad);

            // Cleared first so that a second load does not add the four cards again.
            cardItemsProfile.Clear();
            cardItemsProfile.Add(new HealthProfile { Category = "Correo Selbenia", CategoryValue = info.EmailEap, ImagePath = "ic_email.png" });
            cardItemsProfile.Add(new HealthProfile { Category = "Extensión", CategoryValue = info.ExtencionEmp, ImagePath = "ic_user.png" });
            cardItemsProfile.Add(new HealthProfile { Category = "Celular", CategoryValue = info.CelularEmp, ImagePath = "ic_user.png" });
            // Here "/" takes the current culture's date separator, so the shown date follows the
            // device settings.
            cardItemsProfile.Add(new HealthProfile { Category = "Fecha de Ingreso", CategoryValue = string.Format("{0:dd/MM/yyyy}", info.Fecha_Inicio), ImagePath = "calendar.png" });

            // The invariant culture keeps the query date as year/month/day with slashes, whatever
            // the device culture is.
            string fecha = DateTime.Today.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            var url = $"/EmpleadosC/RRHH/API_RRHH_rpe_vacaciones_acumuladas_web?codigoEmpleado={user.CodigoEmpleado}&fecha={fecha}";
            Response responseVac = await apiService.GetSinList<Vacaciones>(param.URLBase, "/api", url, user.TokenType, user.AccessToken);
            // A failure here leaves the profile and cards already shown, with Pendientes unset.
            if (!responseVac.IsSuccess)
            {
                await dialogService.ShowMessage("Error", responseVac.Message);
                return;
            }
            // "{0:F}" uses the current culture's decimal count and separator; with two decimals,
            // 12.5 shows as "12.50".
            Pendientes = string.Format("{0:F}", ((Vacaciones)responseVac.Result).Pendientes);
        }
        #endregion
    }
}
