/*
 * Item type for fixed-term transaction rows; it adds nothing to EstadoCuentaPLZF.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class EstadoCuentaPlazofijoItemViewModel :  EstadoCuentaPLZF
    {
        public EstadoCuentaPlazofijoItemViewModel()
        {
        }
    }
}
