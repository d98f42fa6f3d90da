/*
 * Parses frame-rate strings such as "59.94i", "50p 2x" or "29.97PsF" into a field rate, a
 * multiplier and a scan type. TryParse lowercases the input and tries the PsF, progressive and
 * interlace patterns in turn. Each pattern is anchored at both ends, so at most one of them can
 * match a given string. TrySetProperty then fills the result object from the pattern's named
 * groups.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RecControl.Models {
    /// <summary> フレームレート情報</summary>
    public class FrameRate {
        #region Constructor
        /// <summary>
        /// These defaults are what TryParse returns on failure: Field 0, Multi 1 and UnKnown.
        /// </summary>
        public FrameRate() {
            Field = 0;
            Multi = 1;
            FrameRateType = FrameRateTypes.UnKnown;
        }
        #endregion

        #region public properties
        /// <summary> field </summary>
        public double Field {
            get;
            set;
        }
        /// <summary> multi </summary>
        public int Multi {
            get;
            set;
        }
        /// <summary> FrameRateType </summary>
        public FrameRateTypes FrameRateType {
            get;
            set;
        }
        #endregion

        #region public methods
        /// <summary> FrameRateの文字列(".."i, "..p", "..psf")から内容を解析 </summary>
        /// <param name="frameRateString">FrameRate文字列</param>
        /// <param name="frameRate">変換結果</param>
        public static bool TryParse(string frameRateString, out FrameRate frameRate) {
            // Created before any check, so the out value is never null, even when false is
            // returned.
            frameRate = new FrameRate();

            if (string.IsNullOrEmpty(frameRateString)) {
                return false;
            }
            // Lowercased so "PsF", "PSF" and "psf" all match the lowercase patterns; an unknown
            // suffix or extra text makes every pattern miss and the method returns false.
            string compareString = frameRateString.ToLower();

            // check PsF
            if (TrySetProperty(PsFReg, compareString, ref frameRate)) {
                frameRate.FrameRateType = FrameRateTypes.PsF;
                return true;
            }
            // check Progressive
            if (TrySetProperty(ProgressiveReg, compareString, ref frameRate)) {
                frameRate.FrameRateType = FrameRateTypes.Progressive;
                return true;
            }
            // check Interlace
            if (TrySetProperty(InterlaceReg, compareString, ref frameRate)) {
                frameRate.FrameRateType = FrameRateTypes.Interlace;
                return true;
            }

            // どれでもなかった
            return false;
        }
        #endregion

        #region private methods
        /// <summary> プロパティの設定 </summary>
        private static bool TrySetProperty(Regex reg, string frameRateString, ref FrameRate frame) {
            bool isMatch = false;

            // MatchしてValueがあること
            if (reg.IsMatch(frameRateString)) {
                // Example: "50p 2x" against ProgressiveReg gives value "50" and multi "2", so
                // Field becomes 50 and Multi 2; "59.94i" has no multi group, so Multi keeps its
                // default of 1.
                Match m = reg.Match(frameRateString);
                if (m.Groups["value"].Success) {
                    double field;
                    // The pattern [0-9.]+ also admits strings such as "." or "1.2.3"; these fail
                    // this parse, and false is returned before frame is touched.
                    if (!double.TryParse(m.Groups["value"].Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out field)) {
                        return false;
                    }
                    frame.Field = field;
                    isMatch = true;

                    // multiがあれば
                    if (m.Groups["multi"].Success) {
                        // The group holds only digits, so int.Parse can fail only with an
                        // OverflowException, for a multiplier above int.MaxValue.
                        frame.Multi = int.Parse(m.Groups["multi"].Value);
                    }
                }
            }

            return isMatch;
        }
        #endregion

        #region static variables
        /// <summary>
        /// The alternation makes the multiplier optional: either " Nx" ends the string or the
        /// suffix itself does, so "50p 2" and "50p2x" do not match.
        /// </summary>
        private static readonly Regex InterlaceReg = new Regex(@"^(?<value>[0-9.]+)i( (?<multi>[0-9]+)x$|$)");
        private static readonly Regex ProgressiveReg = new Regex(@"^(?<value>[0-9.]+)p( (?<multi>[0-9]+)x$|$)");
        private static readonly Regex PsFReg = new Regex(@"^(?<value>[0-9.]+)psf( (?<multi>[0-9]+)x$|$)");
        #endregion
    }
}
