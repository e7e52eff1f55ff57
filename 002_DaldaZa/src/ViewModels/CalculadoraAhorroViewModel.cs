/*
 * Empty view model with only a parameterless constructor and no state.
 */
namespace DaldaZa.ViewModels
{
    public class CalculadoraAhorroViewModel
    {
        public CalculadoraAhorroViewModel()
        {

        }
    }
}
