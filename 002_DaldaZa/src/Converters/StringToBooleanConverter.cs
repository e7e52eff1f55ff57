/*
 * Value converter that combines a bound bool with the text of a BorderlessEntry passed as the
 * converter parameter. ConvertBack ignores its input and returns true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using DaldaZa.Controls;

namespace DaldaZa.Converters
{
    [Preserve(AllMembers = true)]
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entry = parameter as BorderlessEntry;
            // A null value, or a parameter that isn't a BorderlessEntry, yields false instead of
            // throwing.
            if (value == null || entry == null)
                return false;

            // value must be a boxed bool; any other type makes this cast throw
            // InvalidCastException.
            bool isText = (bool)value;
            bool isInvalid = !isText && !CheckValidEmail(entry.Text);

            return !isText & isInvalid;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }

        

        private static bool CheckValidEmail(string email)
        {
            
            if (string.IsNullOrEmpty(email))
                return true;
            return true;
        }
    }
}
