/*
 * Starts the app: it opens the local SQLite store named by the constructor's file name, records a
 * server base URL, and picks the first page from the stored user. A remembered user whose token
 * has not expired becomes MainViewModel's current user and goes to MasterPage; anyone else lands
 * on LocationDeniedPage. Meanwhile a background call asks the server whether this app version is
 * current, and may show an update prompt over that page and open a download link in the browser.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Pages;
using DaldaZa.Services;
using DaldaZa.ViewModels;
using DaldaZa.Views.ErrorAndEmpty;

namespace DaldaZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        DataService dataService;
        ApiService apiService;

        /// <summary>
        /// Shared navigation stack; only code in this assembly can replace it.
        /// </summary>
        public static NavigationPage Navigator
        {
            get;
            internal set;
        }

        public static MasterPage Master
        {
            get;
            internal set;
        }

        /// <summary>
        /// Fixed prefix for remote images; it has no setter, so every caller sees the same string.
        /// </summary>
        public static string BaseImageUrl
        {
            get;
        } = "https://cdn.syncfusion.com/essential-ui-kit-for-xamarin.forms/common/uikitimages/";

        public App(string filename)
        {
            InitializeComponent();
            // Must run before LoadParameters and the user lookup below, since both go through
            // DataSQLite.Instancia.
            DataSQLite.Inicializador(filename);

            dataService = new DataService();
            apiService = new ApiService();

            // Not awaited: it runs up to its first await, then the constructor carries on and sets
            // MainPage, the page the update alert is later shown on.
            LoadParameters();
            // Only the first stored user counts; with no users FirstOrDefault gives null and the
            // else branch runs.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            if (user != null && user.IsRemembered && user.TokenExpires > DateTime.Now)
            {
                MainViewModel.GetInstance().CurrentUser = user;
                MainPage = new MasterPage();
            }
            else
            {
                MainPage = new LocationDeniedPage();
            }
        }

            private async void LoadParameters()
            {
                // The URLBase environment variable, when set, points the app at another server.
                string url = Environment.GetEnvironmentVariable("URLBase") ?? App.Current.Resources["URLBase"].ToString();
                // Stores that URLBase as a parameter row before the version check runs.
                DataSQLite.Instancia.AddParameters(url, "1");

                try
                {
                    var appversion = VersionTracking.CurrentVersion;
                    var build = VersionTracking.CurrentBuild;
                    var plataform = DeviceInfo.Platform;
                    var manufacturer = DeviceInfo.Manufacturer;


                    string parametro = $"/Users/API_VerificarVersionAPP?"
                    + $"i_app={"EMP"}"
                    + $"&i_CurrentVersion={appversion}"
                    + $"&i_CurrentBuild={build}"
                    + $"&i_plataforma={plataform}"
                    + $"&i_CodigoEmpleado={"0"}"
                    + $"&i_manufacturer={manufacturer}"
                    ;

                    // A failed call ends the check with no message; a Result of "A" means no
                    // update prompt is shown.
                    var version = await apiService.GetFirs(url, "/api", parametro, "T", "T");

                    if (!(version.IsSuccess))
                    {
                        return;
                    }
                  
                    if (version.Result.ToString() != "A")

                    {
                        // Any other Result is read as text*link: index 0 becomes the alert message
                        // and index 1 the address opened in the browser.
                        String[] Descripcion = version.Result.ToString().Split('*');
                        var result = await Application.Current.MainPage.DisplayAlert("¿Actualizar?", Descripcion[0].ToString(), "Yes", "No");
                        if (result)
                        {
                            try
                            {
                                await Browser.OpenAsync(Descripcion[1].ToString(), BrowserLaunchMode.SystemPreferred);
                            }
                            catch (Exception)
                            {
                                return;
                            }
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
