/*
 * Item view model for an authorizer entry; it adds nothing to the AutorizadoresOC model it
 * inherits.
 */
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class AutorizadorComprasCbItemViewModel : AutorizadoresOC
    {
        public AutorizadorComprasCbItemViewModel()
        {
        }
    }
}
