/*
 * View model class with no members beyond a parameterless constructor.
 */
namespace DaldaZa
{
    public class ViewModel
    {
        public ViewModel()
        {
        }
    }
}
