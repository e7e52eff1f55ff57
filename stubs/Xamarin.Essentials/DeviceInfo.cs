// Stand-in for Xamarin.Essentials.DeviceInfo and DevicePlatform (Xamarin.Essentials): the platform and this machine.
using System;
using System.IO;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device the app runs on: the platform Xamarin.Forms runs as, and this machine.
    /// </summary>
    public static class DeviceInfo
    {
        private const string VendorFile = "/sys/class/dmi/id/sys_vendor";

        /// <summary>The platform, <see cref="Device.RuntimePlatform"/>.</summary>
        public static DevicePlatform Platform
        {
            get { return new DevicePlatform(Device.RuntimePlatform); }
        }

        /// <summary>Maker of this machine, or "Unknown" when it cannot be read.</summary>
        public static string Manufacturer
        {
            get
            {
                try
                {
                    string vendor = File.ReadAllText(VendorFile).Trim();
                    return vendor.Length > 0 ? vendor : "Unknown";
                }
                catch (Exception)
                {
                    return "Unknown";
                }
            }
        }

        /// <summary>Name of this machine.</summary>
        public static string Name
        {
            get { return Environment.MachineName; }
        }
    }

    /// <summary>
    /// A platform name such as "Android".
    /// </summary>
    public readonly struct DevicePlatform
    {
        private readonly string name;

        public DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name ?? string.Empty;
        }
    }
}
