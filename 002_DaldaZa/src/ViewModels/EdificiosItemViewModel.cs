/*
 * Derives from Edificios with only an empty constructor, adding no members.
 */
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class EdificiosItemViewModel : Edificios
    {
        public EdificiosItemViewModel()
        {
        }
    }
}
