/*
 * Builds, in code, the cell template for this page's list. Each cell is a tappable grid with a
 * centered, wrapped description spanning columns 0 and 1, and two amount labels in columns 2 and
 * 3. Each amount label takes its text and its colour from separate bound paths, and every label
 * shares one font size picked by platform and device idiom.
 */
using GalaSoft.MvvmLight.Command;
using Syncfusion.XForms.ComboBox;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Services;

namespace DaldaZa.Pages
{
    public partial class BlotePagoIndividualPage : TabbedPage
    {
        private static DataTemplate CreateBoletaItemTemplate()
        {
            // The factory lambda runs for each cell created, so every cell gets its own controls
            // and its own tap recognizer.
            return new DataTemplate(() =>
            {
                var rootGrid = new Grid
                {
                    Padding = new Thickness(2d),
                    RowSpacing = 2d
                };

                var tapGesture = new TapGestureRecognizer();
                // The path resolves against the item bound to the cell, so a tap only runs
                // something when the item's Boleta value is a command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "Boleta");
                rootGrid.GestureRecognizers.Add(tapGesture);

                var contentGrid = new Grid
                {
                    Padding = new Thickness(1d, 1d, 1d, 1d)
                };

                var descripcionStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetColumn(descripcionStack, 0);
                Grid.SetRow(descripcionStack, 0);
                // The span of two covers columns 0 and 1, which is why the amount columns start at
                // 2.
                Grid.SetColumnSpan(descripcionStack, 2);

                var descripcionLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = GetItemFontSize()
                };
                descripcionLabel.SetBinding(Label.TextProperty, "Descripcion");
                descripcionStack.Children.Add(descripcionLabel);
                contentGrid.Children.Add(descripcionStack);

                contentGrid.Children.Add(CreateAmountColumn("LempirasDec", "ColorLemp", 2));
                contentGrid.Children.Add(CreateAmountColumn("DolaresDec", "ColorDol", 3));

                var contentStack = new StackLayout();
                contentStack.Children.Add(contentGrid);
                rootGrid.Children.Add(contentStack);

                return new ViewCell { View = rootGrid };
            });
        }

        /// <summary>
        /// Places a centered label at the given column in row 0, binding its text to textPath and
        /// its colour to colorPath.
        /// </summary>
        private static StackLayout CreateAmountColumn(string textPath, string colorPath, int column)
        {
            var amountStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            Grid.SetColumn(amountStack, column);
            Grid.SetRow(amountStack, 0);

            var amountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            amountLabel.SetBinding(Label.TextProperty, textPath);
            amountLabel.SetBinding(Label.TextColorProperty, colorPath);
            amountLabel.FontSize = GetItemFontSize();
            amountStack.Children.Add(amountLabel);

            return amountStack;
        }

        private static double GetItemFontSize()
        {
            // Phones get 15 and tablets 20, and the iOS values below repeat these.
            var androidSize = new OnIdiom<double> { Phone = 15d, Tablet = 20d };
            var iosSize = new OnIdiom<double> { Phone = 15d, Tablet = 20d };
            var platformSize = new OnPlatform<double>
            {
                Android = androidSize,
                iOS = iosSize
            };
            // The implicit conversion to double picks the value for the platform running at call
            // time.
            return platformSize;
        }
    }
}
