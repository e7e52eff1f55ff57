/*
 * Empty subclass of Planillas that adds only an explicit parameterless constructor.
 */
using DaldaZa.Models.RRHH;

namespace DaldaZa.ViewModels.RRHH
{
    public class PlanillaDetalleItemViewModel : Planillas
    {
        public PlanillaDetalleItemViewModel()
        {

        }
    }
}
