/*
 * Wraps one frame rate, frame mode and server model so callers can convert between frame counts,
 * durations and timecodes without passing those settings each time. Duration and frame-count
 * scaling is delegated to TimecodeUtil, and timecode-to-count conversion to FrameCountConverter.
 * FrameCountBetweenTwoTC combines both: it turns two timecodes into counts and then scales their
 * distance with CalcFrameCount.
 */
using Ingest.Data;
using Ingest.Device;
using RecControl.Models;

namespace RecControl.Utilitys
{
    public class TimecodeCalculator
    {
        private FrameRate frameRate;
        private string frameRateString;
        private FrameMode frameMode;
        private ServerModel serverModel;

        public TimecodeCalculator(string frameRateString, FrameMode frameMode, ServerModel serverModel)
        {
            // The boolean result of TryParse is ignored, and every method below uses frameRate as
            // TryParse left it.
            FrameRate.TryParse(frameRateString, out frameRate);
            this.frameRateString = frameRateString;
            this.frameMode = frameMode;
            this.serverModel = serverModel;
        }

        //仕様はユーティリティクラスで共通化
        public int CalcDuration(int frameCount)
        {
            return TimecodeUtil.CalcDuration(frameCount, frameRate, serverModel);
        }
        public int CalcFrameCount(int duration)
        {
            return TimecodeUtil.CalcFrameCount(duration, frameRate, serverModel);
        }

        /// <summary>
        /// フレーム数から時間(returnは)時分秒フレームで返る
        /// </summary>
        /// <param name="frameCount"></param>
        /// <returns></returns>
        public Timecode GetElapsedTime(uint frameCount)
        {
            return FrameCountConverter.GetElapsedTime(frameRate, frameCount, frameMode);
        }

        /// <summary>
        /// タイムコードからフレーム数を算出
        /// </summary>
        /// <param name="timecode">frameMode属性はClip命名の絡みで丸めていない</param>
        /// <returns></returns>
        public uint ConvertTimecode(Timecode timecode)
        {
            return FrameCountConverter.ConvertTimecode(timecode, frameRate);
        }
        /// <summary>
        /// タイムコードからフレーム数を算出
        /// </summary>
        /// <returns></returns>
        public uint FrameCountBetweenTwoTC(Timecode a, Timecode b, bool isOverMidnight = false)
        {
            uint atc = ConvertTimecode(a);
            uint btc = ConvertTimecode(b);
            if (isOverMidnight)
            {
                // When the interval crosses midnight and b is earlier than a, b is moved into the
                // next day by adding 24 hours. For example, a = 23:59:00:00 and b = 00:01:00:00 is
                // measured against b = 24:01:00:00, which gives two minutes.
                if (btc < atc)
                {
                    btc = ConvertTimecode(new Ingest.Data.Timecode(b.FrameMode, b.Hour + 24, b.Minute, b.Second, b.Frame, b.Field));
                }

            }
            // The uint difference is cast to int, so when b is still earlier than a the wrapped
            // value comes out negative and is flipped to the absolute distance below.
            int frames = (int)(btc - atc);

            if (frames < 0)
            {
                frames = -frames;
            }
            // The distance goes through CalcFrameCount, which doubles it only for the server
            // models and progressive rates that TimecodeUtil selects.
            return (uint)CalcFrameCount(frames);
        }
    }
}
