// Stand-in for the outside assembly Syncfusion.SfBusyIndicator.XForms: the animation names that the app's
// XAML gives SfBusyIndicator.AnimationType.
namespace Syncfusion.SfBusyIndicator.XForms
{
    /// <summary>
    /// Animation of the busy indicator; cosmetic here.
    /// </summary>
    public enum AnimationTypes
    {
        SingleCircle,
        Print
    }
}
