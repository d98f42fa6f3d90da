/*
 * Static timecode helpers. They check the hour, minute, second and frame fields against limits,
 * and they order timecodes or test intervals by converting them to frame counts at a fixed 59.94p
 * rate. They also detect drop-frame labels and scale between duration and frame count for certain
 * server models. Timecodes past midnight are handled by adding 24 hours to the later one, so that
 * both land on one increasing count. CalcDuration and CalcFrameCount are inverse scalings chosen
 * by the same model and frame-rate check. Their string overloads return the input unscaled when
 * the rate is empty or does not parse.
 */
using Ingest.Data;
using Ingest.Device;
using RecControl.Models;
using System;

namespace RecControl.Utilitys
{
    public static class TimecodeUtil
    {
        /// <summary>
        /// Field ceilings for a single day. The dateChanged overload of IsValidTC lets the hour run
        /// to HourMax + 24.
        /// </summary>
        private static readonly int HourMax = 23;
        private static readonly int MinuteMax = 59;
        private static readonly int SecondMax = 59;

        /// <summary>
        /// Valid means hour at most 23, minute and second at most 59, and the frame below the count
        /// getFrameNum gives for the parsed rate string.
        /// </summary>
        public static bool IsValidTC(Timecode timecode, string frameRateString = "59.94P")
        {
            FrameRate frameRate = new FrameRate();
            FrameRate.TryParse(frameRateString, out frameRate);

            if (timecode.Hour <= HourMax
                && timecode.Minute <= MinuteMax
                && timecode.Second <= SecondMax
                && timecode.Frame < getFrameNum(frameRate))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives the exclusive upper bound for the frame field. When fr.Field is below 50 it is
        /// rounded up, so 29.97 gives 30. From 50 upward it is rounded up and then halved with
        /// integer division, so 59.94 gives 60 / 2 = 30 and 50 gives 25.
        /// </summary>
        private static int getFrameNum(FrameRate fr)
        {
            if (fr.Field < 50)
            {
                return (int)Math.Ceiling(fr.Field);
            }
            else
            {
                return (int)Math.Ceiling(fr.Field) / 2;
            }
        }

        /// <summary>
        /// With dateChanged true the hour may reach 47, so a timecode shifted into the next day by
        /// adding 24 hours still passes. With dateChanged false it defers to the single-day
        /// overload.
        /// </summary>
        public static bool IsValidTC(Timecode timecode, bool dateChanged, string frameRateString = "59.94P")
        {
            FrameRate frameRate = new FrameRate();
            FrameRate.TryParse(frameRateString, out frameRate);
            if (!dateChanged)
            {
                return IsValidTC(timecode, frameRateString);
            }

            if (timecode.Hour <= HourMax + 24  // for dateChanged
                && timecode.Minute <= MinuteMax
                && timecode.Second <= SecondMax
                && timecode.Frame < getFrameNum(frameRate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// /1 = a>b, -1 = a < b, 0 = a == b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareTC(Timecode a, Timecode b)
        {
            // Both timecodes are converted to absolute frame counts at a fixed 59.94p rate,
            // whatever their own frame rate, and only the sign of the difference is returned.
            FrameRate frameRate = null;
            FrameRate.TryParse("59.94p", out frameRate);
            int atc = (int)FrameCountConverter.ConvertTimecode(a, frameRate);
            int btc = (int)FrameCountConverter.ConvertTimecode(b, frameRate);
            // Writes both timecodes and their counts to the console on every call.
            Console.WriteLine("a timecode = {0}:{1}:{2}:{3} / b timecode = {4}:{5}:{6}:{7}",
                a.Hour, a.Minute, a.Second, a.Frame, b.Hour, b.Minute, b.Second, b.Frame);
            Console.WriteLine("/////////////////////////////////atc = {0}, btc = {1}/////////////////////", atc, btc);
            int ret = atc - btc;
            if (ret > 0)
            {
                return 1;
            }
            else if (ret < 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Tells whether confTc lies between inTc and outTc inclusive. If inTc is later than outTc,
        /// the range is taken to cross midnight: outTc gets 24 hours added, and confTc is tested
        /// both as it is and with 24 hours added. For example, in 23:00 and out 01:00 accepts 23:30
        /// directly and accepts 00:30 as 24:30.
        /// </summary>
        public static bool IsInRange(Timecode inTc, Timecode outTc, Timecode confTc)
        {
            bool isOverMidnight = CompareTC(inTc, outTc) > 0;
            FrameRate frameRate = null;
            FrameRate.TryParse("59.94p", out frameRate);
            Timecode conTc;

            if (isOverMidnight)
            {
                //  add 24h
                conTc = new Ingest.Data.Timecode(outTc.FrameMode, outTc.Hour + 24, outTc.Minute, outTc.Second, outTc.Frame, outTc.Field);
            }
            else
            {
                conTc = outTc;
            }

            int atc = (int)FrameCountConverter.ConvertTimecode(inTc, frameRate);
            int btc = (int)FrameCountConverter.ConvertTimecode(conTc, frameRate);
            int confTcInt = (int)FrameCountConverter.ConvertTimecode(confTc, frameRate);

            if (!isOverMidnight)
            {
                if (atc <= confTcInt && confTcInt <= btc)
                {
                    return true;
                }
                return false;
            }
            else
            {
                int confTcOverMidnightInt = (int)FrameCountConverter.ConvertTimecode(new Timecode(confTc.FrameMode, confTc.Hour + 24, confTc.Minute, confTc.Second, confTc.Frame, confTc.Field), frameRate);

                if ((atc <= confTcInt && confTcInt <= btc) || (atc <= confTcOverMidnightInt && confTcOverMidnightInt <= btc))
                {
                    return true;
                }
                return false;

            }
        }

        /// <summary>
        /// /1 = a>b, -1 = a < b, 0 = a == b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareTC(Timecode a, Timecode b, bool isOverMidnight)
        {
            // With isOverMidnight set, b is moved 24 hours later before comparing, so a = 23:50
            // against b = 00:10 returns -1 instead of 1. The console line still prints b's
            // original fields.
            FrameRate frameRate = null;
            FrameRate.TryParse("59.94p", out frameRate);
            Timecode b1st;
            if (isOverMidnight)
            {
                //  add 24h
                b1st = new Timecode(b.FrameMode, b.Hour + 24, b.Minute, b.Second, b.Frame, b.Field);
            }
            else
            {
                b1st = b;
            }

            int atc = (int)FrameCountConverter.ConvertTimecode(a, frameRate);
            int btc = (int)FrameCountConverter.ConvertTimecode(b1st, frameRate);
            Console.WriteLine("a timecode = {0}:{1}:{2}:{3} / b timecode = {4}:{5}:{6}:{7}",
                a.Hour, a.Minute, a.Second, a.Frame, b.Hour, b.Minute, b.Second, b.Frame);
            Console.WriteLine("/////////////////////////////////atc = {0}, btc = {1}/////////////////////", atc, btc);
            int ret = atc - btc;
            if (ret > 0)
            {
                return 1;
            }
            else if (ret < 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// True only for a drop-frame timecode whose label is one that drop-frame counting skips:
        /// frames 0 and 1 at second 0 of each minute not divisible by 10. So 00:01:00;00 is true
        /// and 00:10:00;00 is false.
        /// </summary>
        public static bool IsDF(Timecode timecode)
        {
            if (timecode.FrameMode.Equals(FrameMode.DF))
            {
                if (timecode.Second.Equals(0))
                {
                    if (timecode.Frame.Equals(0) || timecode.Frame.Equals(1))
                    {
                        if (timecode.Minute % 10 != 0)
                        {
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Halves the frame count when the model and rate call for it. Integer division means an
        /// odd count such as 7 gives 3.
        /// </summary>
        public static int CalcDuration(int frameCount, FrameRate frameRate, ServerModel model)
        {
            int duration = frameCount;
            if (CheckFramerateToCalcDurationAndFrameCount(frameRate, model))
            {
                duration = frameCount / 2;
            }
            return duration;
        }
        /// <summary>
        /// An empty rate string, a failed parse or any exception leaves the frame count unchanged.
        /// </summary>
        public static int CalcDuration(int frameCount, string framerate, ServerModel model)
        {
            int duration = frameCount;
            if (!string.IsNullOrEmpty(framerate))
            {
                try
                {
                    FrameRate frameRate = null;
                    if (FrameRate.TryParse(framerate, out frameRate))
                    {
                        duration = CalcDuration(frameCount, frameRate, model);
                    }
                }
                catch (Exception)
                {
                }
            }
            return duration;
        }
        /// <summary>
        /// Inverse of CalcDuration under the same condition: 3 gives 6, so a halved odd count does
        /// not round-trip exactly.
        /// </summary>
        public static int CalcFrameCount(int duration, FrameRate frameRate, ServerModel model)
        {
            int frameCount = duration;
            if (CheckFramerateToCalcDurationAndFrameCount(frameRate, model))
            {
                frameCount = duration * 2;
            }
            return frameCount;
        }
        public static int CalcFrameCount(int frameCount, string framerate, ServerModel model)
        {
            int ret = frameCount;
            if (!string.IsNullOrEmpty(framerate))
            {
                try
                {
                    FrameRate frameRate = null;
                    if (FrameRate.TryParse(framerate, out frameRate))
                    {
                        ret = CalcFrameCount(frameCount, frameRate, model);
                    }
                }
                catch (Exception)
                {
                }
            }
            return ret;
        }
        /// <summary>
        /// True only for the six listed server models with a non-null progressive rate whose Field
        /// times Multi is at least 50; 59.94 × 1 passes and 29.97 × 1 does not. Every other model,
        /// and interlaced or slower rates, keep counts unscaled.
        /// </summary>
        private static bool CheckFramerateToCalcDurationAndFrameCount(FrameRate frameRate, ServerModel model)
        {
            bool result = false;
            switch (model)
            {
                case ServerModel.JS_2000S:
                case ServerModel.PDW_HR1:
                case ServerModel.PWS4500:
                case ServerModel.JS_510:
                case ServerModel.JS_510H:
                case ServerModel.JS_1010:
                    if (frameRate != null)
                    {
                        double doubleFramerate = frameRate.Field * frameRate.Multi;
                        if (frameRate.FrameRateType == FrameRateTypes.Progressive
                            && doubleFramerate >= 50.0
                            )
                        {
                            result = true;
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
