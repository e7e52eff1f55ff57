/*
 * XAML markup extension that turns SourceImage, given as content, into an image name for the
 * current platform.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace DaldaZa.MarkupExtensions
{
    [ContentProperty("SourceImage")]
    public class PlatformImageExtension : IMarkupExtension<string>
    {
        public string SourceImage { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            // With no source, the extension yields null rather than failing.
            if (SourceImage == null)
            {
                return null;
            }

            string imageSource;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    imageSource = SourceImage;
                    break;
                // Android keeps the bare name; iOS appends .png, so "logo" becomes "logo.png".
                case Device.iOS:
                    imageSource = $"{SourceImage}.png";
                    break;
                // Any other platform throws when the XAML is loaded.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return imageSource;
        }

        /// <summary>
        /// Non-generic interface member that forwards to the typed overload.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
