/*
 * Empty subclass of Ausencias that serves as the item type for the absence list.
 */
using DaldaZa.Models.RRHH;

namespace DaldaZa.ViewModels.RRHH
{
    public class AusenciasItemViewModels : Ausencias
    {
        public AusenciasItemViewModels()
        {

        }
    }
}
