using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels.Zalvotia.Home
{
    /// <summary>
    /// One entry of the cooperative sub-menu; its Codigo decides which screen opens.
    /// </summary>
    public class SubMenuZALVOTIAItemViewModel : MenuOpciones
    {
        #region Atributos
        NavigationService navigationService;
        #endregion

        #region Constructores
        public SubMenuZALVOTIAItemViewModel()
        {
            navigationService = new NavigationService();
        }
        #endregion

        #region Comandos
        public ICommand SelectOpcionCommand
        {
            get
            {
                return new RelayCommand(SelectOpcion);
            }
        }

        private void SelectOpcion()
        {
        }
        #endregion
    }
}
