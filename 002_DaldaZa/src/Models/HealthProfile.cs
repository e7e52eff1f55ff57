using System.ComponentModel;
using Xamarin.Forms.Internals;

namespace DaldaZa.Models
{
    /// <summary>
    /// Preserve keeps all members through linker trimming. The auto-properties never call
    /// OnPropertyChanged, so bindings are not told when they change.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class HealthProfile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the category value.
        /// </summary>
        /// <value>The category value.</value>
        public string CategoryValue { get; set; }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path.</value>
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        /// <value>The page.</value>
        public string Pagina { get; set; }

        protected void OnPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

    }
}
