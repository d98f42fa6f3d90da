/*
 * Formats a float speed as signed text, with precision set by magnitude. Below 0.1 in absolute
 * value it shows two decimals, at 100 or more none, otherwise one. Positive values get an explicit
 * plus sign; negatives carry their own minus. Zero, non-float values and any target type other
 * than string give an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class SpeedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strSpeed = string.Empty;

            if (targetType == typeof(string))
            {
                if (value is float)
                {
                    float floatValue = (float)value;
                    if (floatValue > 0)
                    {
                        // The float is widened to double for this test, and 0.1f is slightly above
                        // 0.1. So 0.1f takes the one-decimal branch and shows "+0.1", while 0.03f
                        // shows "+0.03".
                        if (floatValue < 0.1)
                        {
                            strSpeed = "+" + string.Format("{0:0.00}", floatValue);
                        }
                        else if (floatValue >= 100)
                        {
                            strSpeed = "+" + string.Format("{0:0}", floatValue);
                        }
                        else
                        {
                            // Rounding can push a value to the next band's width: 99.96f prints
                            // "+100.0".
                            strSpeed = "+" + string.Format("{0:0.0}", floatValue);
                        }
                    }
                    else if (floatValue < 0)
                    {
                        if (floatValue > -0.1)
                        {
                            strSpeed = string.Format("{0:0.00}", floatValue);
                        }
                        else if (floatValue <= -100)
                        {
                            // -250f prints "-250"; fractions are rounded away by the 0 format.
                            strSpeed = string.Format("{0:0}", floatValue);
                        }
                        else
                        {
                            strSpeed = string.Format("{0:0.0}", floatValue);
                        }
                    }
                }
            }

            return strSpeed;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
