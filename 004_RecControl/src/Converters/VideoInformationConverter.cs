/*
 * Builds a one-line video description from a four-part multi-binding: codec, frame-rate text,
 * width and height. Codec and frame rate are written only as a pair, followed by "W x H" when both
 * sizes are non-zero, so either part can be missing. When the frame-rate text ends in a
 * multiplier, ConvertFrameRate appends a derived rate in parentheses. FrameRateRegex, built from
 * the three scan-type strings, does that parsing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class VideoInformationConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 4)
            {
                // A null or UnsetValue in any slot gives an empty string.
                if (!values.Any(x => x == null || x == DependencyProperty.UnsetValue))
                {
                    if (values[0] is String && values[1] is String && values[2] is Int32 && values[3] is Int32)
                    {
                        string videoCodec = (String)values[0];
                        string videoFrameRate = (String)values[1];
                        int videoWidth = (Int32)values[2];
                        int videoHeight = (Int32)values[3];
                        string displayString = string.Empty;

                        if (!string.IsNullOrEmpty(videoCodec) && !string.IsNullOrEmpty(videoFrameRate))
                        {
                            // Two spaces separate the fields, so codec, rate and a 1920 by 1080
                            // size read "codec  rate  1920 x 1080".
                            displayString = string.Format("{0}  {1}  ", videoCodec, ConvertFrameRate(videoFrameRate));
                        }

                        if (videoWidth != 0 && videoHeight != 0)
                        {
                            displayString += string.Format("{0} x {1}", videoWidth, videoHeight);
                        }

                        return displayString;
                    }
                }
            }

            return string.Empty;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string ConvertFrameRate(string frameRate)
        {
            if (frameRate != null)
            {
                // Callers pass only non-empty text, so reading the last character is in range. The
                // test is case-sensitive, so a trailing "X" comes back unchanged even though the
                // regex ignores case.
                char lastChar = frameRate[frameRate.Length - 1];
                if (!lastChar.Equals('x'))
                {
                    return frameRate;
                }

                var m = FrameRateRegex.Match(frameRate);
                double field;

                // Example: "29.97i 2x" matches as 29.97, i and 2. Math.Round gives 30 (to even on
                // exact halves), and times 2 that is 60, so the result is "29.97i 2x (60i)". Only
                // a lowercase i stays i; p, psf and uppercase letters become p. Text like "1.2.3p
                // 2x" matches the regex but fails the double parse, so it gets no suffix.
                return frameRate + ((m.Success && m.Groups.Count == 4
                        && double.TryParse(m.Groups[1].Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out field))
                    ? string.Format(" ({0}{1})", Math.Round(field) * int.Parse(m.Groups[3].Value),
                        m.Groups[2].Value.Equals(VideoScanTypeI) ? VideoScanTypeI : VideoScanTypeP)
                    : string.Empty);
            }

            return string.Empty;
        }

        /// <summary>
        /// These must stay above FrameRateRegex. Static initializers run in textual order, so
        /// moving the regex above them would join nulls into the pattern and leave empty
        /// alternatives.
        /// </summary>
        private static readonly string VideoScanTypeI = "i";
        private static readonly string VideoScanTypeP = "p";
        private static readonly string VideoScanTypePsf = "psf";
        private static readonly Regex FrameRateRegex = new Regex("^([0-9.]+)("+VideoScanTypeI+"|"+VideoScanTypeP+"|"+VideoScanTypePsf+") ([0-9]+)x$", RegexOptions.IgnoreCase);
    }
}
