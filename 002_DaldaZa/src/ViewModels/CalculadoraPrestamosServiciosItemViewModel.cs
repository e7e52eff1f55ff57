/*
 * Item view model for one loan or service type, adding nothing to PrestamoServicio beyond a
 * parameterless constructor.
 */
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Models;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;

namespace DaldaZa.ViewModels
{
    public class CalculadoraPrestamosServiciosItemViewModel : PrestamoServicio
    {
        public CalculadoraPrestamosServiciosItemViewModel()
        {

        }
    }
}
