/*
 * Builds a tabbed page and shows the new-appointment button only when the first stored user's role
 * code isn't "0".
 */
using DaldaZa.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Data;
using System.Linq;

namespace DaldaZa.Pages

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicaPage1 : TabbedPage
    {



        public ClinicaPage1()
        {
            InitializeComponent();

            // Only the first user returned decides; any other role code, including null, shows the
            // button.
            if ((DataSQLite.Instancia.GetAllUser().FirstOrDefault().Cod_Rol) == "0")
            {
                btn_newcita.IsVisible = false;
            }
            else
            {
                btn_newcita.IsVisible = true;
            }
        }



    }
}
