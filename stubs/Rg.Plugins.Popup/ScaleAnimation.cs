// Stand-in for Rg.Plugins.Popup.Animations.ScaleAnimation (Rg.Plugins.Popup): how a popup moves and scales in and out.
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Settings of the popup's appear/disappear animation, as the XAML sets them.
    /// </summary>
    public class ScaleAnimation
    {
        /// <summary>Side the popup comes in from.</summary>
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;

        /// <summary>Side the popup goes out to.</summary>
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;

        /// <summary>Scale the popup starts from when it appears.</summary>
        public double ScaleIn { get; set; } = 0.8;

        /// <summary>Scale the popup ends at when it disappears.</summary>
        public double ScaleOut { get; set; } = 0.8;

        /// <summary>Length of the appear animation in milliseconds.</summary>
        public uint DurationIn { get; set; } = 200;

        /// <summary>Easing of the appear animation.</summary>
        public Easing EasingIn { get; set; } = Easing.Linear;
    }
}
