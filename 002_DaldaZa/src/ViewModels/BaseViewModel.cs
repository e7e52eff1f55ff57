using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Xamarin.Forms.Internals;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Preserve keeps all members when the linker trims the app, so properties reached only through
    /// bindings are not stripped.
    /// </summary>
    [Preserve (AllMembers =true)]
    [DataContract]
    public class BaseViewModel : INotifyPropertyChanged
    {

        // This method is called by the Set accessor of each property.  
        // The CallerMemberName attribute that is applied to the optional propertyName  
        // parameter causes the property name of the caller to be substituted as an argument.  
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
