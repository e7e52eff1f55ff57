using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;
using DaldaZa.Models;

namespace DaldaZa.ViewModels.ProfileUsers
{
    /// <summary>
    /// Profile tab of the signed-in employee: name, code, seniority, pending vacation days and cards.
    /// </summary>
    public class HealthProfileViewModel : INotifyPropertyChanged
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
        private Uri _profileImage;
        public Uri ProfileImage
        {
            get { return _profileImage; }
            set
            {
                if (!Equals(_profileImage, value))
                {
                    _profileImage = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProfileImage)));
                }
            }
        }
        private string _profileName;
        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                if (!Equals(_profileName, value))
                {
                    _profileName = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProfileName)));
                }
            }
        }
        private string _state;
        public string State
        {
            get { return _state; }
            set
            {
                if (!Equals(_state, value))
                {
                    _state = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(State)));
                }
            }
        }
        private string _country;
        public string Country
        {
            get { return _country; }
            set
            {
                if (!Equals(_country, value))
                {
                    _country = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Country)));
                }
            }
        }
        private string _age;
        public string Age
        {
            get { return _age; }
            set
            {
                if (!Equals(_age, value))
                {
                    _age = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Age)));
                }
            }
        }
        private string _antiguedad;
        public string Antiguedad
        {
            get { return _antiguedad; }
            set
            {
                if (!Equals(_antiguedad, value))
                {
                    _antiguedad = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Antiguedad)));
                }
            }
        }
        private string _pendientes;
        public string Pendientes
        {
            get { return _pendientes; }
            set
            {
                if (!Equals(_pendientes, value))
                {
                    _pendientes = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Pendientes)));
                }
            }
        }
        private ObservableCollection<HealthProfile> _cardItemsProfile;
        public ObservableCollection<HealthProfile> cardItemsProfile
        {
            get { return _cardItemsProfile; }
            set
            {
                if (!Equals(_cardItemsProfile, value))
                {
                    _cardItemsProfile = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(cardItemsProfile)));
                }
            }
        }
        #endregion

        #region Constructors
        public HealthProfileViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        #endregion
    }
}
