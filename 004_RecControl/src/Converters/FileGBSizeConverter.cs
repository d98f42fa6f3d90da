/*
 * Formats a long byte count as gigabytes with one decimal place by dividing it by the inherited
 * GBRange. It returns an empty string for a negative count or for input that is not a long.
 */
using System;
using System.Globalization;

namespace RecControl.Converters
{
    public class FileGBSizeConverter : FileSizeConverter
    {
        /// <summary>
        /// valueがlong型であれば、GB単位の文字列にして返却する
        /// long型以外または負の値であれば、空文字を返却する
        /// </summary>
        /// <param name="value">バインディング ソースからのソース データ</param>
        /// <param name="targetType">バインディング ターゲットのプロパティの型</param>
        /// <param name="parameter">使用するコンバータ パラメーター</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>ソース値に対応する値として返される変換された値</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is long)
            {
                // Dividing by a double keeps the fraction instead of truncating to whole
                // gigabytes.
                double sizeResult = (long)value / (double)GBRange;
                if (sizeResult < 0)
                {
                    return string.Empty;
                }
                else if (sizeResult == 0)
                {
                    // Zero takes its own branch but renders the same way, as 0.0GB.
                    return String.Format("{0:f1}GB", sizeResult);
                }
                // AwayFromZero makes a midpoint such as 1.25 show as 1.3 rather than rounding to
                // even.
                return String.Format("{0:f1}GB", Math.Round(sizeResult, 1, MidpointRounding.AwayFromZero));
            }
            return string.Empty;
        }
    }
}
