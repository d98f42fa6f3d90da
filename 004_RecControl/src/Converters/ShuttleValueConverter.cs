/*
 * Binds a control position to a value in a fixed table of 21 ascending steps, symmetric around
 * zero. ConvertBack truncates the incoming double to an index into the table. Convert ignores its
 * input and always returns the text "1.0".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class ShuttleValueConverter : IValueConverter
    {
        /// <summary>
        /// Index 10 holds 0. Indices 0 to 9 hold the negative steps and 11 to 20 their positive
        /// mirrors, so a source range of 0 to 20 covers the whole table.
        /// </summary>
        private static readonly List<double> ShuttleValueList = new List<double>
                                                                    {-100,
                                                                    -50,
                                                                    -10,
                                                                    -5,
                                                                    -3,
                                                                    -1,
                                                                    -0.5,
                                                                    -0.2,
                                                                    -0.1,
                                                                    -0.03,
                                                                    0,
                                                                    0.03,
                                                                    0.1,
                                                                    0.2,
                                                                    0.5,
                                                                    1,
                                                                    3,
                                                                    5,
                                                                    10,
                                                                    50,
                                                                    100};

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "1.0";
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, and truncation drops the fraction toward zero:
            // 12.7 becomes index 12 and yields 0.1, and 10.9 yields 0. An index below 0 or above
            // 20 throws ArgumentOutOfRangeException.
            int roundNumber = (int)Math.Truncate((double)value);
            return ShuttleValueList[roundNumber];
        }
    }
}
