/*
 * Derives from EdificiosEstudiantes with only an empty constructor, adding no members.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class EdificiosEstudiantesItemViewModel : EdificiosEstudiantes
    {
        public EdificiosEstudiantesItemViewModel()
        {
        }
    }
}
