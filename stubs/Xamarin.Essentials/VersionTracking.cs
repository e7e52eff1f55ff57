// Stand-in for Xamarin.Essentials.VersionTracking (Xamarin.Essentials): the version of this build of the app.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Version of the running app, taken from the assembly of the current
    /// <see cref="Application"/> (else the entry assembly).
    /// </summary>
    public static class VersionTracking
    {
        /// <summary>"Major.Minor.Build" of the app's assembly version.</summary>
        public static string CurrentVersion
        {
            get
            {
                Version version = AppVersion();
                return version.ToString(3);
            }
        }

        /// <summary>Revision of the app's assembly version, as text.</summary>
        public static string CurrentBuild
        {
            get
            {
                Version version = AppVersion();
                return version.Revision.ToString();
            }
        }

        private static Version AppVersion()
        {
            Assembly assembly = Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
            Version version = assembly?.GetName().Version ?? new Version(0, 0, 0, 0);
            return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}
