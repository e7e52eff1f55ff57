using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// One inventory requisition of the section-head and HR lists, with its authorize and annul
    /// commands.
    /// </summary>
    public class SolicitudesRequiInvItemViewModel : SolicitudesReqInventario
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        #endregion

        #region Constructors
        public SolicitudesRequiInvItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
        }
        #endregion

        #region Commands
        public ICommand AutorizarSolCommand
        {
            get { return new RelayCommand(AutorizarSol); }
        }

        public ICommand AnularSolCommand
        {
            get { return new RelayCommand(AnularSol); }
        }

        public ICommand AutorizarRRHHSolCommand
        {
            get { return new RelayCommand(AutorizarRRHHSol); }
        }

        public ICommand AnularRRHHSolCommand
        {
            get { return new RelayCommand(AnularRRHHSol); }
        }

        private void AutorizarSol()
        {
        }

        private void AnularSol()
        {
        }

        private void AutorizarRRHHSol()
        {
        }

        private void AnularRRHHSol()
        {
        }
        #endregion
    }
}
