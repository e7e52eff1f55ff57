/*
 * Item view model that adds no members to the BoletaPago model it extends.
 */
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class BoletaPagoIndividualItemViewModel : BoletaPago
    {
       
    }
}
