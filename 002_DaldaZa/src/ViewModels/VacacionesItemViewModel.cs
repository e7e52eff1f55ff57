/*
 * Empty subclass of Vacaciones that adds only an explicit parameterless constructor.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class VacacionesItemViewModel : Vacaciones
    {
        #region COnstructores
        public VacacionesItemViewModel()
        {

        }
        #endregion
    }
}
