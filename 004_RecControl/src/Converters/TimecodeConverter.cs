/*
 * Builds a timecode string from a five-part multi-binding: drop-type text, then hours, minutes,
 * seconds and frames as Int32. A different count, a non-Int32 part, an empty drop type or any
 * negative part gives the placeholder "--:--:--:--".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class TimecodeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
                if (values != null && values.Length == 5)
                {
                    string dropType = values[0] as String;
                    if (!string.IsNullOrEmpty(dropType) &&
                        values[1] is Int32 && values[2] is Int32 && values[3] is Int32 && values[4] is Int32)
                    {
                        Int32 hh = (Int32)values[1];
                        Int32 mm = (Int32)values[2];
                        Int32 ss = (Int32)values[3];
                        Int32 ff = (Int32)values[4];
                        // Doubled braces come out of this first Format as literal braces. The
                        // result is "{0:D2}:{1:D2}:{2:D2};{3:D2}" for "DF" and has a colon before
                        // frames otherwise. Example: DF with 1, 2, 3, 4 gives "01:02:03;04".
                        string tc = string.Format("{{0:D2}}:{{1:D2}}:{{2:D2}}{0}{{3:D2}}",
                                                  dropType == "DF" ? ";" : ":");

                        if (hh >= 0 && mm >= 0 && ss >= 0 && ff >= 0)
                        {
                            // D2 pads to two digits but does not cap, so 123 frames print as
                            // "123".
                            return string.Format(tc, hh, mm, ss, ff);
                        }
                    }
                }

                return "--:--:--:--";
        }

        public object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
