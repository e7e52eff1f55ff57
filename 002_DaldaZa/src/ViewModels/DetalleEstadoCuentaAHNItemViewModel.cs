/*
 * Empty subclass of EstadoCuentaAHN; it adds no members or behaviour.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DetalleEstadoCuentaAHNItemViewModel : EstadoCuentaAHN
    {
    }
}
