// Stand-in for the outside assembly Syncfusion.Buttons.XForms: a namespace that an app C# file only
// imports. It needs one public type to exist; nothing uses it.
namespace Syncfusion.Buttons.XForms
{
    /// <summary>
    /// Placeholder so that the namespace exists.
    /// </summary>
    public static class ButtonsNamespace
    {
    }
}
