/*
 * Ties a TimecodeTypes value to one bool per member, with the member named by the string converter
 * parameter. Convert answers HasFlag for that member. ConvertBack maps true to that single member
 * and false to UnsetValue.
 */
using Ingest.Data;
using System;
using System.Windows;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class TimecodeTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool flag = false;

            if (value is TimecodeTypes && parameter is string)
            {
                TimecodeTypes target = (TimecodeTypes)value;
                TimecodeTypes setting = TimecodeTypes.None;

                // A parameter that does not parse leaves the answer false.
                if (Enum.TryParse(parameter as string, out setting))
                {
                    flag = target.HasFlag(setting);
                }
            }

            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // None comes back when the value is not a bool, the parameter is not a string, or the
            // parameter does not parse.
            TimecodeTypes type = TimecodeTypes.None;

            if (value is bool && parameter is string)
            {
                if (!(bool)value)
                {
                    // UnsetValue makes the binding skip updating the source, so only true commits
                    // a change.
                    return DependencyProperty.UnsetValue;
                }

                TimecodeTypes setting = TimecodeTypes.None;

                if (Enum.TryParse(parameter as string, out setting))
                {
                    type = setting;
                }
            }

            return type;
        }
    }
}
