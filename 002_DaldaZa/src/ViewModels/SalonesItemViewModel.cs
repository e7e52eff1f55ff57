/*
 * Item view model that inherits everything from Salones and adds nothing.
 */
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class SalonesItemViewModel : Salones
    {
        
    }
}
