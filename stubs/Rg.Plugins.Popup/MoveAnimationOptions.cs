// Stand-in for Rg.Plugins.Popup.Enums.MoveAnimationOptions (Rg.Plugins.Popup): where a popup moves from or to.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>
    /// Side a popup comes in from or goes out to. <see cref="None"/> means no move
    /// (Pages/MotivoAnularTesoreriaPopPup.xaml uses it).
    /// </summary>
    public enum MoveAnimationOptions
    {
        None,
        Center,
        Top,
        Bottom
    }
}
