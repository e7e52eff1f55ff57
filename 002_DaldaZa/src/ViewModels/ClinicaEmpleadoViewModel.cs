/*
 * Loads the stored user's ConsultaMed and Incapacidad records from the web API and exposes them to
 * a bound view. LOADCLINICA runs from the constructor and from RefreshCommand. It checks
 * connectivity and reads the first stored user and parameter rows from DataSQLite. It then
 * requests consultations and copies them into CONSULTA through ReloadConsultas, then requests the
 * Incapacidad list and copies it into INCAPACIDAD. Each reload counts its rows into a total
 * string, and an empty list sets a notice text plus a visibility flag. NewcitaCommand hands a
 * fresh NewCitaMedicaEmpleadoViewModel to the MainViewModel singleton and then navigates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaZa.Classes;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Models;
using DaldaZa.Views;
using System.ComponentModel;
using Xamarin.Forms.Xaml;
using DaldaZa.Data;
using Plugin.Connectivity;

namespace DaldaZa.ViewModels
{
    public class ClinicaEmpleadoViewModel : INotifyPropertyChanged
    {
        #region ATTRIBUTES
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        bool isRefreshing;

        /// <summary>
        /// Backing fields for the four text properties below. They are public, but only writes
        /// through the properties raise PropertyChanged.
        /// </summary>
        public string totalconsultas;
        public string totalincapacidad;
        public string avisoConsulta;
        public string incapacid;


        #endregion

        #region Propierties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Rebuilt in place by ReloadConsultas, which clears it and then refills it. A bound list
        /// therefore sees removals and additions while the property reference stays the same.
        /// </summary>
        public ObservableCollection<ConsultaItemViewModel> CONSULTA
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt in place by ReloadIncapacidad, the same way as CONSULTA.
        /// </summary>
        public ObservableCollection<IncapacidadItemViewModel> INCAPACIDAD
        {
            get;
            set;
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so assigning the same value
        /// twice notifies once.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }
        #endregion

        #region Constructor            
        public ClinicaEmpleadoViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            // Both collections are created before LOADCLINICA starts, because its reload methods
            // clear and add to them. The call below is not awaited, so the constructor returns
            // before any data arrives.
            CONSULTA = new ObservableCollection<ConsultaItemViewModel>();
            INCAPACIDAD = new ObservableCollection<IncapacidadItemViewModel>();
            
            //Llama el método LOADCLINICA
            LOADCLINICA();
        }

        /// <summary>
        /// Consultation count as text, for example "3" after three rows. It is written only by
        /// ReloadConsultas.
        /// </summary>
        public string TOTALCONSULTAS
        {
            get
            {
                return this.totalconsultas;
            }
            set
            {
                if (this.totalconsultas != value)
                {
                    this.totalconsultas = value;
                    OnPropertyChanged("TOTALCONSULTAS");
                }
            }
        }

        public string TOTALINCAPACIDAD
        {
            get
            {
                return this.totalincapacidad;
            }
            set
            {
                if (this.totalincapacidad != value)
                {
                    this.totalincapacidad = value;
                    OnPropertyChanged("TOTALINCAPACIDAD");
                }
            }
        }

        /// <summary>
        /// Notice text for an empty consultation list. It is set only by LOADCLINICA, when CONSULTA
        /// ends up with no items.
        /// </summary>
        public string NotConsulta
        {
            get
            {
                return this.avisoConsulta;
            }
            set
            {
                if (this.avisoConsulta != value)
                {
                    this.avisoConsulta = value;
                    OnPropertyChanged("NotConsulta");
                }
            }
        }

        /// <summary>
        /// Notice text for the Incapacidad list. It is set only by ReloadIncapacidad, when it added
        /// no rows.
        /// </summary>
        public string NotIncapacidad
        {
            get
            {
                return this.incapacid;
            }
            set
            {
                if (this.incapacid != value)
                {
                    this.incapacid = value;
                    OnPropertyChanged("NotIncapacidad");
                }
            }
        }

        #region Métodos para sobreescribir string
        /// <summary>
        /// Shared notifier for the string properties. The bool properties raise the event inline
        /// instead.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        bool isVisible;
        /// <summary>
        /// Set to true by LOADCLINICA together with NotConsulta when CONSULTA is empty. This class
        /// never assigns false to it.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                 return this.isVisible;                
            }
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                    }
                }
            }
        }

        bool isVisible2;
        /// <summary>
        /// Paired with NotIncapacidad: ReloadIncapacidad sets it to true when no rows were added,
        /// and this class never assigns false to it.
        /// </summary>
        public bool IsVisible2
        {
            get
            {
                return this.isVisible2;
            }
            set
            {
                if (this.isVisible2 != value)
                {
                    this.isVisible2 = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisible2)));
                    }
                }
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Declared async void, so callers cannot await it and get control back at its first await.
        /// Exceptions raised after that point do not reach the caller.
        /// </summary>
        private async void LOADCLINICA()
        {
            // Without a connection it only shows a message and returns, leaving both collections
            // as they were.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // Uses the first stored user and parameter rows. With none stored, FirstOrDefault
            // yields null and building the URL below throws.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var url0 = $"/Clinica_Empleado/GetConsultaMedica_Empleado?id={user.CodigoEmpleado}";

            // Passes the stored base URL, an "/api" prefix, the path with the employee code, and
            // the token type and access token. The returned Result is cast to a list of the
            // requested type.
            var response = await apiService.Get<ConsultaMed>(
                parameter.URLBase,
                "/api",
                url0,user.TokenType, user.AccessToken);

            // A failed consultation request stops here, so the Incapacidad request is never sent
            // and INCAPACIDAD keeps its previous contents.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // Consultations are published before the second request starts, so they stay filled
            // even if that request fails.
            ReloadConsultas((List<ConsultaMed>)response.Result);

            var url1 = $"/Clinica_Empleado/GetConsultaIncapacidad_Empleado?id={user.CodigoEmpleado}";

            var response1 = await apiService.Get<Incapacidad>(
                parameter.URLBase,
                "/api",
                url1,user.TokenType, user.AccessToken);

            // A failure here leaves CONSULTA filled but skips the empty-consultation check below.
            if (!response1.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response1.Message);
                return;
            }
            ReloadIncapacidad((List<Incapacidad>)response1.Result);
            // The empty-consultation notice is decided only after both requests succeed. The
            // empty-Incapacidad notice, by contrast, is set inside ReloadIncapacidad.
            if (CONSULTA.Count == 0) 
            {
                NotConsulta = "No presenta ninguna consulta.";
                IsVisible = true;
                
            }

        }

        /// <summary>
        /// Clears INCAPACIDAD and adds one item per result row, counting as it goes. An empty
        /// result leaves the list empty with a total of "0".
        /// </summary>
        private void ReloadIncapacidad(List<Incapacidad> result)
        {
            int total = 0;            
            INCAPACIDAD.Clear();
            foreach (var column in result)
            {                
                total = total+1;               
                     // AlertColor alternates by position. Row 1 (total 1, odd) gets #02fbcf, row 2
                     // (total 2, even) gets #02e5fb, row 3 gets #02fbcf again, and so on.
                     INCAPACIDAD.Add(new IncapacidadItemViewModel
                {
                    cns_codigo = column.cns_codigo,
                    rep_fdesde = column.rep_fdesde,
                    rep_fhasta = column.rep_fhasta,
                    rep_indicado_por_medico = column.rep_indicado_por_medico,                    

                    AlertColor = total % 2 == 0 ? Color.FromHex("#02e5fb") : Color.FromHex("#02fbcf"),
                });              
            }
            // total equals the number of rows added, so four rows give "4".
            TOTALINCAPACIDAD = total.ToString();
            if (total == 0) 
                {
                    NotIncapacidad = "No presenta ninguna incapacidad.";
                    this.IsVisible2 = true;
                 }
            


        }

        /// <summary>
        /// Same clear-and-refill pattern as ReloadIncapacidad, copying ten fields from each
        /// ConsultaMed into a ConsultaItemViewModel.
        /// </summary>
        private void ReloadConsultas(List<ConsultaMed> result)
        {
            int total = 0;            
            CONSULTA.Clear();
            foreach (var column in result)
            {                
                total = total+1;
                // Odd positions get #02c4fb and even positions get #16f658, so neighbouring rows
                // always differ.
                CONSULTA.Add(new ConsultaItemViewModel
                {
                    cns_codigo=column.cns_codigo,
                    FechaSalida = column.FechaSalida,
                    Codigo = column.Codigo,
                        CodigoMEdico = column.CodigoMEdico,
                    Estado = column.Estado,
                    EstadoFull = column.EstadoFull,
                    Fecha = column.Fecha,
                    FechaEntrada = column.FechaEntrada,
                    NombreMedico = column.NombreMedico,
                    Tipo = column.Tipo,

                    AlertColor = total % 2 == 0 ? Color.FromHex("#16f658") : Color.FromHex("#02c4fb"),
                });
             
            }
            // No empty notice is set here; LOADCLINICA handles that after the second request
            // succeeds.
            TOTALCONSULTAS = total.ToString();

            
            
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of this property builds a new RelayCommand wrapping Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// LOADCLINICA is not awaited. IsRefreshing therefore goes back to false as soon as
        /// LOADCLINICA reaches its first await, before the data has arrived.
        /// </summary>
        void Refresh()
        {
            IsRefreshing = true;
            
            LOADCLINICA();            

            IsRefreshing = false;
        }

        public ICommand NewcitaCommand
        {
            get
            {
                return new RelayCommand(IrNewcita);
            }
        }

        /// <summary>
        /// The new view model is stored on the MainViewModel singleton before navigating to the
        /// "NewCitaClinica" key, so it is already in place when navigation starts.
        /// </summary>
        private async void IrNewcita()
        {
            MainViewModel.GetInstance().NuevaCitaClinica = new NewCitaMedicaEmpleadoViewModel();
            await navigationService.Navigate("NewCitaClinica");
        }
        #endregion
    }
}
