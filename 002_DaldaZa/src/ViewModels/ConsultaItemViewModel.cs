/*
 * Empty ConsultaMed subclass; ClinicaEmpleadoViewModel fills instances by copying ConsultaMed
 * fields.
 */
using DaldaZa.Models;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace DaldaZa.ViewModels
{
    public class ConsultaItemViewModel : ConsultaMed
    {
    }
}
