/*
 * Formats a transfer rate in bytes per second, boxed as Int64, with a 1024-based prefix, the "B/s"
 * suffix and one decimal. Non-Int64 input and negative rates give an empty string. Rates of 1 to
 * 1023 show as 1.0 KB/s. A value that would round to 1024.0 in one unit is shown as 1.0 of the
 * next.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class TransferFileSizeConverter : IValueConverter
    {
        protected static readonly Int64 KiloValue = 1024;
        protected static readonly Int64 KBRange = KiloValue;
        protected static readonly Int64 MBRange = KBRange * KiloValue;
        protected static readonly Int64 GBRange = MBRange * KiloValue;
        protected static readonly Int64 TBRange = GBRange * KiloValue;
        /// <summary>
        /// Each format string writes its prefix (K, M, G or T) inline before Unit, so changing Unit
        /// changes every output.
        /// </summary>
        protected static readonly string Unit = "B/s";

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Int64)
            {
                Int64 v = (Int64)value;

                if (v < 0)
                {
                    return string.Empty;
                }

                // Zero is the only input that shows 0.0 KB/s.
                if (v == 0)
                {
                    return string.Format("0.0 K" + Unit);
                }
                // 転送速度0の時、"0.0 KB"となるので、最小表示は"1.0 KB"を保つ
                if (v > 0 && KBRange > v)
                {
                    return string.Format("1.0 K" + Unit);
                }

                if (v >= KBRange && MBRange > v)
                {
                    // Example: 2560 B/s gives 2.5 KB/s. 1,048,200 B/s gives 1023.63, which rounds
                    // to 1023.6 and still shows in KB/s.
                    double conv = (double)v / (double)KBRange;

                    // The rounded check catches cases like 1,048,525 B/s (1023.95), which would
                    // otherwise print as 1024.0 KB/s.
                    if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                    {
                        return string.Format("{0:f1} K" + Unit, conv);
                    }

                    return string.Format("1.0 M" + Unit);
                }

                if (v >= MBRange && GBRange > v)
                {
                    double conv = (double)v / (double)MBRange;

                    if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                    {
                        return string.Format("{0:f1} M" + Unit, conv);
                    }

                    return string.Format("1.0 G" + Unit);
                }

                if (v >= GBRange && TBRange > v)
                {
                    double conv = (double)v / (double)GBRange;

                    if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                    {
                        return string.Format("{0:f1} G" + Unit, conv);
                    }

                    return string.Format("1.0 T" + Unit);
                }

                if (v >= TBRange)
                {
                    // Rates of 1024 TB/s or more keep counting in TB/s.
                    return string.Format("{0:f1} T" + Unit, (double)v / (double)TBRange);
                }
            }

            return string.Empty;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
