using DaldaZa.Classes;
using DaldaZa.Models;
using DaldaZa.Services;
using System.Runtime.CompilerServices;
using DaldaZa.Data;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace DaldaZa.ViewModels
{
    using DaldaZa.Pages;
    using Rg.Plugins.Popup.Services;
    using DaldaZa.Services;
    using Xamarin.Forms;
    using Plugin.Connectivity;
    using System.Net.Http;
    using GalaSoft.MvvmLight.Command;
    using DaldaZa.Data;
    using DaldaZa.Models;
    using Rg.Plugins.Popup.Services;
    using DaldaZa.Services;

    /// <summary>
    /// Item view model that adds nothing to AportacionesZalvotia, so list rows bind straight to its
    /// fields.
    /// </summary>
    public class IngresosAportacionesZalvotiaItemViewModel : AportacionesZalvotia
    {
        public IngresosAportacionesZalvotiaItemViewModel()
        {
        }

    }

    /// <summary>
    /// Item view model that adds nothing to AportacionesZalvotiaResumen, used for the summary rows.
    /// </summary>
    public class IngresosAportacionesZalvotiaResumenItemViewModel : AportacionesZalvotiaResumen
    {
        public IngresosAportacionesZalvotiaResumenItemViewModel()
        {
        }

    }
}
