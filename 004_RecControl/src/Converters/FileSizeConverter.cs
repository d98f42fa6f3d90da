/*
 * Turns a byte count, boxed as Int64, into text with a 1024-based unit (KB, MB, GB or TB) and one
 * decimal. Non-Int64 input and negative counts give an empty string. Inside each range, a value
 * that would round to 1024.0 is shown as 1.0 of the next unit instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class FileSizeConverter : IValueConverter
    {
        /// <summary>
        /// Gives KB at 1024, MB at 1,048,576, GB at 1,073,741,824 and TB at 1,099,511,627,776. Each
        /// is built from the one above it, and static initializers run in textual order, so this
        /// declaration order must be kept.
        /// </summary>
        protected static readonly Int64 KiloValue = 1024;
        protected static readonly Int64 KBRange = KiloValue;
        protected static readonly Int64 MBRange = KBRange * KiloValue;
        protected static readonly Int64 GBRange = MBRange * KiloValue;
        protected static readonly Int64 TBRange = GBRange * KiloValue;

        /// <summary>
        /// The f1 output takes its decimal separator from the thread's current culture, not from
        /// the culture argument.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
                if (value is Int64)
                {
                    Int64 v = (Int64) value;

                    if (v < 0)
                    {
                        return String.Empty;
                    }

                    if (v == 0)
                    {
                        return String.Format("0.0 KB");
                    }
                    // ファイルサイズ0の時、"0.0 KB"となるので、最小表示は"1.0 KB"を保つ
                    if (v > 0 && KBRange > v)
                    {
                        return String.Format("1.0 KB");
                    }

                    // Example: 1536 bytes gives 1.5 KB. 1,048,525 bytes gives 1023.95, which
                    // rounds to 1024.0, so it shows as 1.0 MB rather than 1024.0 KB.
                    if (v >= KBRange && MBRange > v)
                    {
                        double conv = (double) v/(double) KBRange;

                        if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                        {
                            return String.Format("{0:f1} KB", conv);
                        }

                        return String.Format("1.0 MB");
                    }

                    if (v >= MBRange && GBRange > v)
                    {
                        double conv = (double) v/(double) MBRange;

                        if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                        {
                            return String.Format("{0:f1} MB", conv);
                        }

                        return String.Format("1.0 GB");
                    }

                    if (v >= GBRange && TBRange > v)
                    {
                        double conv = (double) v/(double) GBRange;

                        if (KiloValue != Math.Round(conv, 1, MidpointRounding.AwayFromZero))
                        {
                            return String.Format("{0:f1} GB", conv);
                        }

                        return String.Format("1.0 TB");
                    }

                    if (v >= TBRange)
                    {
                        // There is no larger unit, so huge counts keep growing in TB: 2^50 bytes
                        // shows 1024.0 TB.
                        return String.Format("{0:f1} TB", (double) v/(double) TBRange);
                    }
                }

                return String.Empty;
        }

        /// <summary>
        /// Display only; ConvertBack throws, so the binding must be one-way.
        /// </summary>
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
