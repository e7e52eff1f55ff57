/*
 * Empty DetalleAD subclass; DetalleAsientoDiarioViewModel fills instances by copying six DetalleAD
 * fields.
 */
using DaldaZa.Models;
using DaldaZa.Classes;

namespace DaldaZa.ViewModels
{
    public class DetalleAsientoDiarioItemViewModel : DetalleAD
    {
    }
}
