/*
 * Declares a class with only an empty parameterless constructor and no other members.
 */
namespace DaldaZa.ViewModels
{
    public class kambanViewModel
    {
        public kambanViewModel()
        {
        }
    }
}
