// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms: namespaces that the app's C# files
// only import. Each needs one public type to exist; nothing uses these types.
namespace Syncfusion.SfDataGrid.XForms.DataPager
{
    /// <summary>
    /// Placeholder so that the namespace exists.
    /// </summary>
    public static class DataPagerNamespace
    {
    }
}

namespace Syncfusion.SfDataGrid.XForms.Elements
{
    /// <summary>
    /// Placeholder so that the namespace exists.
    /// </summary>
    public static class ElementsNamespace
    {
    }
}

namespace Syncfusion.SfDataGrid.XForms.UITemplate
{
    /// <summary>
    /// Placeholder so that the namespace exists.
    /// </summary>
    public static class UITemplateNamespace
    {
    }
}

namespace Syncfusion.Data.Extensions
{
    /// <summary>
    /// Placeholder so that the namespace exists.
    /// </summary>
    public static class DataExtensionsNamespace
    {
    }
}
