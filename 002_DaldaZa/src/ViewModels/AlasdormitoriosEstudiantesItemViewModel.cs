/*
 * Item view model that adds only an empty constructor to the AlasdormitoriosEstudiantes model.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class AlasdormitoriosEstudiantesItemViewModel : AlasdormitoriosEstudiantes
    {
        #region Constructors
        public AlasdormitoriosEstudiantesItemViewModel()
        {

        }
        #endregion
    }
}
