/*
 * Empty subclass of VacacioinesTomadas, the item type that VacacionesViewModel adds to
 * VACACIONESTOMADAS.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class VacacionesTomadasItemViewModel : VacacioinesTomadas
    {
        #region COnstructores
        public VacacionesTomadasItemViewModel()
        {

        }
        #endregion
    }
}
