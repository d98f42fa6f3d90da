/*
 * Maps a bool binding value to a WPF Visibility, using Hidden for false so the element still keeps
 * its layout space. The conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class BooleanToVisibleOrHiddenConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a Boolean, null included, falls through to Visible.
            if (value is Boolean)
            {
                return (Boolean)value ? Visibility.Visible : Visibility.Hidden;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
