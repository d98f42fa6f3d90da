/*
 * Formats the bound value with the composite format held in DynamicParameter: "{0} fps" with 30
 * gives "30 fps". Without a format it falls back to ToString, and null becomes an empty string.
 */
using System;
using System.Globalization;

namespace RecControl.Converters
{
    public class FormatConverter : DynamicConverter<string>
    {
        protected override object InternalConvert(object value, Type targetType, CultureInfo culture)
        {
            if (!String.IsNullOrEmpty(DynamicParameter))
            {
                // A malformed placeholder in the format makes String.Format throw FormatException.
                return String.Format(DynamicParameter, value);
            }

            return value == null ? String.Empty : value.ToString();
        }

        protected override object InternalConvertBack(object value, Type targetType, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
