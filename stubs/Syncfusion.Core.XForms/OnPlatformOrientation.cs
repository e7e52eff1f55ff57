// Stand-in for the outside assembly Syncfusion.Core.XForms: markup extensions that pick a value for the
// current device kind (idiom), platform and orientation.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Syncfusion.XForms.Core
{
    /// <summary>
    /// Thickness for the current idiom and orientation: PhonePortrait, PhoneLandscape,
    /// TabletPortrait, TabletLandscape or Desktop. An idiom/orientation pair that was not given
    /// yields a zero Thickness.
    /// </summary>
    public class OnPlatformOrientationThickness : IMarkupExtension<Thickness>
    {
        public Thickness Desktop { get; set; }

        public Thickness PhonePortrait { get; set; }

        public Thickness PhoneLandscape { get; set; }

        public Thickness TabletPortrait { get; set; }

        public Thickness TabletLandscape { get; set; }

        public Thickness ProvideValue(IServiceProvider serviceProvider)
        {
            bool landscape = DeviceOrientationInfo.IsLandscape();
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return landscape ? PhoneLandscape : PhonePortrait;
                case TargetIdiom.Tablet:
                    return landscape ? TabletLandscape : TabletPortrait;
                default:
                    return Desktop;
            }
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    /// <summary>
    /// Double for the current platform, idiom and orientation (Android or iOS phone, portrait or
    /// landscape); Default for any case that was not given.
    /// </summary>
    public class OnPlatformOrientationDoubleValue : IMarkupExtension<double>
    {
        double? androidPhonePortrait;
        double? androidPhoneLandscape;
        double? iosPhonePortrait;
        double? iosPhoneLandscape;

        public double Default { get; set; }

        public double AndroidPhonePortrait
        {
            get { return androidPhonePortrait ?? Default; }
            set { androidPhonePortrait = value; }
        }

        public double AndroidPhoneLandscape
        {
            get { return androidPhoneLandscape ?? Default; }
            set { androidPhoneLandscape = value; }
        }

        public double iOSPhonePortrait
        {
            get { return iosPhonePortrait ?? Default; }
            set { iosPhonePortrait = value; }
        }

        public double iOSPhoneLandscape
        {
            get { return iosPhoneLandscape ?? Default; }
            set { iosPhoneLandscape = value; }
        }

        public double ProvideValue(IServiceProvider serviceProvider)
        {
            if (Device.Idiom != TargetIdiom.Phone)
            {
                return Default;
            }
            bool landscape = DeviceOrientationInfo.IsLandscape();
            if (Device.RuntimePlatform == Device.Android)
            {
                return landscape ? AndroidPhoneLandscape : AndroidPhonePortrait;
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                return landscape ? iOSPhoneLandscape : iOSPhonePortrait;
            }
            return Default;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    /// <summary>
    /// Orientation that the platform reports through Device.Info; a platform that reports none
    /// counts as portrait.
    /// </summary>
    static class DeviceOrientationInfo
    {
        public static bool IsLandscape()
        {
            DeviceInfo info;
            try
            {
                info = Device.Info;
            }
            catch (InvalidOperationException)
            {
                // Device.Info throws until a platform has set it.
                return false;
            }
            return info != null && info.CurrentOrientation.IsLandscape();
        }
    }
}
