/*
 * Holds one onboarding page's image path, header and content text.
 */
using Xamarin.Forms.Internals;

namespace DaldaZa.Models.OnboardingSelbenia
{
    /// <summary>
    /// Preserve with AllMembers keeps every member through linker trimming, so none is stripped as
    /// unused.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Boarding
    {
        public string ImagePath { get; set; }
        public string Header { get; set; }
        public string Content { get; set; }
    }
}
