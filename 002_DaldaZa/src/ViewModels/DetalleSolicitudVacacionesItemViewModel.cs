/*
 * Derives from DetalleVacaciones with only an empty constructor, adding nothing.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DetalleSolicitudVacacionesItemViewModel : DetalleVacaciones
    {
        public DetalleSolicitudVacacionesItemViewModel()
        {
        }
    }
}
