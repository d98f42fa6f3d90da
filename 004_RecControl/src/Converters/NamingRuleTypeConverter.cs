/*
 * Links a NamingRuleType flags value to one bool per member, with the member named by the string
 * converter parameter. Convert reports whether the value contains that flag. ConvertBack turns
 * true back into just that member.
 */
using Ingest.Data;
using System;
using System.Windows;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class NamingRuleTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool flag = false;

            if (value is NamingRuleType && parameter is string)
            {
                NamingRuleType target = (NamingRuleType)value;
                NamingRuleType setting = NamingRuleType.None;

                // If the parameter does not parse, the result stays false. Enum.TryParse also
                // accepts comma-separated names and numeric text.
                if (Enum.TryParse(parameter as string, out setting))
                {
                    flag = target.HasFlag(setting);
                }
            }

            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            NamingRuleType rule = NamingRuleType.None;

            if (value is bool && parameter is string)
            {
                // Returning UnsetValue tells the binding to skip the write, so unchecking leaves
                // the source as it was.
                if (!(bool)value)
                {
                    return DependencyProperty.UnsetValue;
                }

                NamingRuleType setting = NamingRuleType.None;

                if (Enum.TryParse(parameter as string, out setting))
                {
                    // The result is the parsed member on its own; it replaces the source rather
                    // than merging with flags already set.
                    rule = setting;
                }
            }

            return rule;
        }
    }
}
