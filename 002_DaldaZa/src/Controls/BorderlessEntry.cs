/*
 * Entry subclass that adds nothing; Preserve keeps its members from being linked away.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DaldaZa.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry() : base()
        {
        }
    }
}
