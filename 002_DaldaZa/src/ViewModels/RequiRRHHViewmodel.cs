/*
 * View model with only an empty constructor and no state or behavior.
 */
namespace DaldaZa.ViewModels
{
    public class RequiRRHHViewmodel
    {
        public RequiRRHHViewmodel()
        {

        }
    }

}
