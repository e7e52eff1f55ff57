/*
 * Empty subclass of CuartosAlasEstudiantes; it adds no members or behaviour.
 */
using DaldaZa.Models;


namespace DaldaZa.ViewModels
{
    public class CuartosAlasEstudiantesItemViewModel : CuartosAlasEstudiantes
    {
    }
}
