/*
 * Shows an employee's taken vacation periods and can work out vacation balances for a chosen date.
 * The constructor turns the loading indicator on, hides the content, creates the services and both
 * collections, and then starts LoadVacaciones without awaiting it. LoadVacaciones sets
 * FechaCalculo to today, fetches the taken periods and copies them into VACACIONESTOMADAS through
 * ReloadVacacionesTomadas; only on success does it turn IsIndicator off and IsVisible on. Calcular
 * sends FechaCalculo to a second endpoint and formats the single result into FECHAINGRESO,
 * GOZADOS, CAUSADOS and PENDIENTES. NewPermVacCommand prepares a history view model on
 * MainViewModel and navigates.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class VacacionesViewModel :INotifyPropertyChanged
    {
        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion
        #region Atributos Foo
        private bool isVisible;
        /// <summary>
        /// Set to true only after the taken-vacation list loads. It stays false if the connection
        /// check or the request fails.
        /// </summary>
        public bool IsVisible
        {
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
            get
            {
                return isVisible;
            }
        }

        private bool isIndicator;
        /// <summary>
        /// Starts true in the constructor and is turned off only at the end of a successful
        /// LoadVacaciones.
        /// </summary>
        public bool IsIndicator
        {
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
            get
            {
                return isIndicator;
            }
        }

        private DateTime _fechaCalculo;
        /// <summary>
        /// The date that Calcular sends to the balance endpoint. LoadVacaciones sets it to today
        /// with the time at midnight.
        /// </summary>
        public DateTime FechaCalculo
        {
            set
            {
                if (_fechaCalculo != value)
                {
                    _fechaCalculo = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("FechaCalculo"));
                    }

                }
            }
            get
            {
                return _fechaCalculo;
            }
        }


        public DateTime MaxFechacalculo { get; set; }

        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public VacacionesViewModel()
        {
            // The indicator is raised before the load starts, so the view shows progress from
            // construction onward.
            IsIndicator = true;
            IsVisible = false;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            //Inicializando la lista
            VACACIONES = new ObservableCollection<VacacionesItemViewModel>();

            //Tomadas
            VACACIONESTOMADAS = new ObservableCollection<VacacionesTomadasItemViewModel>();

            //Cargar Información Inicial
            LoadVacaciones();
        }
        #endregion

        #region Public Properties
        public ObservableCollection<VacacionesItemViewModel> VACACIONES
        {
            get;
            set;
        }

        public ObservableCollection<VacacionesTomadasItemViewModel> VACACIONESTOMADAS
        {
            get;
            set;
        }
        #endregion

        #region Foo
        /// <summary>
        /// Shared by the string properties below. Each one passes its public name as a literal,
        /// which must match the bound name exactly.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string fechaIngreso;
        /// <summary>
        /// Set by Calcular from Desde, which must have a value because .Value on a null Nullable
        /// throws InvalidOperationException. The MM/dd/yyyy pattern is applied with the current
        /// culture, so its '/' becomes that culture's date separator, unlike the invariant
        /// formatting used for FechaCalculo.
        /// </summary>
        public string FECHAINGRESO
        {
            get
            {
                return fechaIngreso;
            }

            set
            {
                if (fechaIngreso != value)
                {
                    fechaIngreso = value;
                    OnPropertyChanged("FECHAINGRESO");
                }
            }
        }

        private string empleado;
        public string EMPLEADO
        {
            get
            {
                return empleado;
            }

            set
            {
                if (empleado != value)
                {
                    empleado = value;
                    OnPropertyChanged("EMPLEADO");
                }
            }
        }

        private string TipVaca;
        public string TIPVACACION
        {
            get
            {
                return TipVaca;
            }

            set
            {
                if (TipVaca != value)
                {
                    TipVaca = value;
                    OnPropertyChanged("TIPVACACION");
                }
            }
        }

        private string antiguedad;
        public string ANTIGUEDAD
        {
            get
            {
                return antiguedad;
            }

            set
            {
                if (antiguedad != value)
                {
                    antiguedad = value;
                    OnPropertyChanged("ANTIGUEDAD");
                }
            }
        }

        private string R_causados;
        /// <summary>
        /// Like GOZADOS and PENDIENTES, it holds fixed-point text from Calcular. {0:F} uses the
        /// current culture's default number of decimals, usually two, so 12.5 becomes "12.50" with
        /// that culture's decimal mark.
        /// </summary>
        public string CAUSADOS
        {
            get
            {
                return R_causados;
            }

            set
            {
                if (R_causados != value)
                {
                    R_causados = value;
                    OnPropertyChanged("CAUSADOS");
                }
            }
        }

        private string _gozados;
        public string GOZADOS
        {
            get
            {
                return _gozados;
            }

            set
            {
                if (_gozados != value)
                {
                    _gozados = value;
                    OnPropertyChanged("GOZADOS");
                }
            }
        }

        private string _pendientes;
        public string PENDIENTES
        {
            get
            {
                return _pendientes;
            }

            set
            {
                if (_pendientes != value)
                {
                    _pendientes = value;
                    OnPropertyChanged("PENDIENTES");
                }
            }
        }

        private string fechasacada;

        #endregion

        #region Metodos
        private async void LoadVacaciones()
        {

            // Without a connection the method returns before FechaCalculo is set, so the indicator
            // stays on and the content stays hidden.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            //Definir Fecha de calculo
            DateTime theDate = DateTime.Today;
            // Seeds the date that Calcular later formats and sends.
            FechaCalculo = theDate;
            string fechaDeCalculo = theDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);


            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Each {0} interpolates the integer 0, so codcia=0 and codtpl=0 are sent on every call
            // and only codempleado varies.
            string controlador = $"/EmpleadosC/RRHH/API_RRHH_rpe_vacaciones?codcia={0}&codtpl={0}&codempleado={user.CodigoEmpleado}";

            //llamamos al api para traer los datos de vacaciones tomadas
            Response responseVACACIONES = await apiService.Get<VacacioinesTomadas>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //verificando si el API nos da el resultado correcto
            if (!responseVACACIONES.IsSuccess)
            {
                // Stopping here leaves IsIndicator true and IsVisible false.
                await dialogService.ShowMessage("Error", responseVACACIONES.Message);
                return;
            }

            //cargamos las vacaciones tomadas
            ReloadVacacionesTomadas((List<VacacioinesTomadas>)responseVACACIONES.Result);



            //Apagando el indicador de Carga
            IsIndicator = false;

            //Habilitando la tabla de diversos componentes
            IsVisible = true;
        }


        /// <summary>
        /// FechaCalculo is formatted as yyyy/MM/dd with the invariant culture, so the query carries
        /// slashes whatever the device locale is. The response is read as a single Vacaciones
        /// object rather than a list.
        /// </summary>
        private async void Calcular()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            
            //convertimos la fecha para el JSON
            string fechaJSON = FechaCalculo.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string controlador = $"/EmpleadosC/RRHH/API_RRHH_rpe_vacaciones_acumuladas_web?codigoEmpleado={user.CodigoEmpleado}&fecha={fechaJSON}";

            //traemos el resultado de la api
            Response responseVACIONES = await apiService.GetSinList<Vacaciones>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //verificamos si el resultado fue exitoso
            if (!responseVACIONES.IsSuccess)
            {
                // On failure none of the four display strings change, so they keep the values from
                // any earlier calculation.
                await dialogService.ShowMessage("Error", responseVACIONES.Message);
                return;
            }

            //cargamos el resultado obtenido
            Vacaciones responseResultado = (Vacaciones)responseVACIONES.Result;

            //Asignamos la fecha "Fecha de calculo"
            FECHAINGRESO = string.Format("{0:MM/dd/yyyy}", responseResultado.Desde.Value);


            // asginamos los gozados obtenidos
            GOZADOS = String.Format("{0:F}",responseResultado.Gozadas);

            //asignamos los causados obtenidos
            CAUSADOS = String.Format("{0:F}", responseResultado.Causados);

            //asignamos los pendientes obtenidos
            PENDIENTES = String.Format("{0:F}", responseResultado.Pendientes);


        }


        /// <summary>
        /// Clears the list, then copies Desde, Dias, Hasta and periodo from each record into a new
        /// item, so a reload replaces rather than appends. An empty result leaves the table empty.
        /// </summary>
        private void ReloadVacacionesTomadas(List<VacacioinesTomadas> result)
        {
            VACACIONESTOMADAS.Clear();

            foreach (VacacioinesTomadas s in result)
            {
                VACACIONESTOMADAS.Add(new VacacionesTomadasItemViewModel
                {
                    Desde = s.Desde,
                    Dias = s.Dias,
                    Hasta = s.Hasta,
                    periodo = s.periodo
                });
            }
        }
        #endregion

        #region Comandos
        public ICommand NewPermVacCommand
        {
            get
            {
                return new RelayCommand(NewPermVac);
            }
        }

        /// <summary>
        /// A new HistorialPermVacViewModel is assigned on MainViewModel before navigation is
        /// awaited, replacing any earlier one on each tap.
        /// </summary>
        private async void NewPermVac()
        {           
            //Preparo la navegación
            MainViewModel.GetInstance().HistPermVac = new HistorialPermVacViewModel();
            //Navego
            await navigationService.Navigate("DetalleSolicitudPermisoVacacionesPage");
        }
        #endregion
    }
}
