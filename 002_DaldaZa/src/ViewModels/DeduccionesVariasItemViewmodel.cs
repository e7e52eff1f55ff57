/*
 * Empty DetalleDeduccionesVarias subclass; DeduccionesVariasViewmodel fills instances field by
 * field from results.
 */
using DaldaZa.Models.RRHH;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.ViewModels
{
    public class DeduccionesVariasItemViewmodel : DetalleDeduccionesVarias
    {
    }
}
