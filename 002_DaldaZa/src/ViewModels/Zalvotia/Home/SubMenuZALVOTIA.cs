using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;

namespace DaldaZa.ViewModels.Zalvotia.Home
{
    /// <summary>
    /// Options of the cooperative sub-menu.
    /// </summary>
    public class SubMenuZALVOTIA : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        private ObservableCollection<SubMenuZALVOTIAItemViewModel> _menuOpcZALVOTIA;
        public ObservableCollection<SubMenuZALVOTIAItemViewModel> MenuOpcZALVOTIA
        {
            get { return _menuOpcZALVOTIA; }
            set
            {
                if (!Equals(_menuOpcZALVOTIA, value))
                {
                    _menuOpcZALVOTIA = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MenuOpcZALVOTIA)));
                }
            }
        }
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (!Equals(_isRefreshing, value))
                {
                    _isRefreshing = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                }
            }
        }
        #endregion

        #region Constructors
        public SubMenuZALVOTIA()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        public ICommand RefreshCommand
        {
            get { return new RelayCommand(Refresh); }
        }
        private void Refresh()
        {
        }
        #endregion
    }
}
