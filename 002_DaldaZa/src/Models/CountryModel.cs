/*
 * Pairs a country with its states; Preserve keeps every member through linking.
 */
using Xamarin.Forms.Internals;

namespace DaldaZa.Models
{
    [Preserve(AllMembers = true)]
    public class CountryModel
    {
        public string Country { get; set; }
        public string[] States { get; set; }
    }
}
