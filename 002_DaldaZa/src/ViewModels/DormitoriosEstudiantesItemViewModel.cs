/*
 * Derives from DormitoriosEstudiantes with only an empty constructor, adding no members.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class DormitoriosEstudiantesItemViewModel : DormitoriosEstudiantes
    {
        public DormitoriosEstudiantesItemViewModel()
        {
        }
    }
}
