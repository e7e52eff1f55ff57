/*
 * Creates one MainViewModel on construction and exposes it through the settable Main property.
 */
using DaldaZa.ViewModels;

namespace DaldaZa.Infrastructure
{
    public class InstanceLocator
    {
        public MainViewModel Main { get; set; }
        public InstanceLocator()
        {
                this.Main = new MainViewModel();
        }
    }
}
