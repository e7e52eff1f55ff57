/*
 * Empty subclass of OpcionesPermiso that adds only an explicit parameterless constructor.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class TipoPermisoItemViewModel : OpcionesPermiso
    {
        #region Constructores
        public TipoPermisoItemViewModel()
        {

        }
        #endregion
    }
}
