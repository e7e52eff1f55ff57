/*
 * List item type that reuses SeccionesOT unchanged, adding no members.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class SeccionesOTItemViewModel : SeccionesOT
    {
    }
}
