// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms (namespace Syncfusion.Data): the grid's
// view of its ItemsSource (the type of SfDataGrid.View).
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Syncfusion.Data
{
    /// <summary>
    /// The grid's view of its items. It reads item properties by name for the cells, the group
    /// keys and the summaries.
    /// </summary>
    public class CollectionViewAdv
    {
        internal CollectionViewAdv(IEnumerable source)
        {
            SourceCollection = source;
        }

        internal IEnumerable SourceCollection { get; }

        /// <summary>
        /// Value of the public property <paramref name="name"/> of <paramref name="item"/>, or null
        /// when the item has no such property. An exception thrown by the getter propagates as is.
        /// </summary>
        internal object GetPropertyValue(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            PropertyInfo property = item.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                return null;
            }
            try
            {
                return property.GetValue(item);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
