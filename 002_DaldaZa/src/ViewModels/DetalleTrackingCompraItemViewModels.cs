/*
 * Item type for DetalleTrackOrdenesCompra; derives from DetTrackingCompra and adds nothing.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DetalleTrackingCompraItemViewModels : DetTrackingCompra
    {
        public DetalleTrackingCompraItemViewModels()
        {
        }
    }
}
