/*
 * Image that acts like a button. A tap plays a short shrink-and-restore animation, then runs the
 * bound Command with CommandParameter and raises ItemTapped. The constructor wires this up through
 * a tap recognizer.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DaldaZa.CustomControls
{
    public class ImageButton : Image
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ImageButton), null, BindingMode.OneWay, null, null, null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ImageButton), null, BindingMode.OneWay, null, null, null);
        public ImageButton()
        {
            Initialize();
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return (object)GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private ICommand TransitionCommand
        {

            // Each read builds a new Command; Initialize reads it once, so its tap recognizer
            // keeps that one instance.
            get
            {
                return new Command(async () => {
                    // Scaling pivots at 0.48 of the width and height, near the centre.
                    AnchorX = .48;
                    AnchorY = .48;
                    // Shrinks to 80% over 50 ms, pauses 100 ms, then restores over 50 ms, so
                    // Command runs about 200 ms after the tap.
                    await this.ScaleTo(.8, 50,Easing.Linear);
                    await Task.Delay(100);
                    await this.ScaleTo(1, 50,Easing.Linear);
                    Command?.Execute(CommandParameter);

                    ItemTapped(this, EventArgs.Empty);

                });
            }
        }


        public void Initialize()
        {
            
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = TransitionCommand
            });
        }

        /// <summary>
        /// Starts with an empty delegate, so raising ItemTapped needs no null check.
        /// </summary>
        public event EventHandler ItemTapped = delegate { };
    }
}
