/*
 * Turns a raw frame count into an hours:minutes:seconds:frames timecode and back. GetElapsedTime
 * first divides the count by FrameRate.Multi. It then picks a FrameRateDefine that holds the
 * frames per second, minute, ten minutes and hour for the 24, 25 or 30 family, and splits the
 * count by those sizes. ConvertTimecode multiplies the fields back using the non-drop sizes and
 * removes the dropped frames afterward.
 */
using System;
using System.Linq;
using RecControl.Models;
using Utility;
using Ingest.Data;

namespace RecControl.Utilitys
{
    /// <summary>
    /// [概 要]タイムコードカウンタ1Frameは約１/30秒又は約１/25秒ですが、その区間に丸められた数値を
    /// 　　　　開始からの経過時間へ変換する機能です。
    /// </summary>
    public static class FrameCountConverter
    {
        /// <summary>
        /// 指定したフレームレートでの、指定されたFrame数の時間に変換する
        /// </summary>
        /// <param name="frameRate">指定フレームレート</param>
        /// <param name="frameCount">指定Frame数</param>
        /// <param name="frameMode">フレームモード</param>
        /// <returns>指定したフレームレートでの、経過時分秒Frame</returns>
        public static Ingest.Data.Timecode GetElapsedTime(FrameRate frameRate, uint frameCount, FrameMode frameMode = FrameMode.NDF)
        {
            FrameRateDefine fpsCount = GetFPSCount(frameRate, frameMode);
            return ConvertFrameCount(CalculateFrameCount(frameRate, frameCount), fpsCount, frameMode);
        }

        private static FrameRateDefine GetFPSCount(FrameRate frameRate, FrameMode frameMode)
        {
            if (frameRate == null)
            {
                throw new ArgumentNullException("FrameRate is Null");
            }

            // Field is matched by exact double equality against the lists below, so 59.94 and
            // 29.97 both use a 30-frame base and 50 uses 25. Only the 30 family has a drop-frame
            // variant, and any other value throws FormatException.
            if (FPS24OfArray.Any(x => x.Equals(frameRate.Field)))
            {
                return FPS24Define;
            }
            if (FPS25OfArray.Any(x => x.Equals(frameRate.Field)))
            {
                return FPS25Define;
            }
            if (FPS30OfArray.Any(x => x.Equals(frameRate.Field)))
            {
                if (FrameMode.NDF.Equals(frameMode))
                {
                    return FPS30Define;
                }
                else
                {
                    return FPS30DFDefine;
                }
            }
            throw new FormatException(string.Format("Unknown format. FrameRate.Field: {0}", frameRate.Field));
        }

        private static readonly double[] FPS24OfArray = { 23.98, 24 };
        private static readonly double[] FPS25OfArray = { 25, 50 };
        private static readonly double[] FPS30OfArray = { 59.94, 29.97 };

        private static readonly FrameRateDefine FPS24Define = new FrameRateDefine(24);
        private static readonly FrameRateDefine FPS25Define = new FrameRateDefine(25);
        private static readonly FrameRateDefine FPS30Define = new FrameRateDefine(30);
        private static readonly FrameRateDefine FPS30DFDefine = new FrameRateDefine(30, FrameMode.DF);

        public class FrameRateDefine
        {
            public FrameRateDefine(uint fps, FrameMode frameMode = FrameMode.NDF)
            {
                // In drop-frame mode each minute loses two frame numbers except every tenth. At 30
                // fps that gives Minute 1800−2 = 1798, Minute10 18000−18 = 17982 and Hour 17982×6
                // = 107892.
                if (FrameMode.DF.Equals(frameMode))
                {
                    Second = fps;
                    Minute = (Second * 60) - 2;
                    Minute10 = (Second * 60 * 10) - 18;
                    Hour = Minute10 * 6;
                    Day = Hour * 24;
                }
                else
                {
                    Second = fps;
                    Minute = Second * 60;
                    Minute10 = Minute * 10;
                    Hour = Minute10 * 6;
                    Day = Hour * 24;
                }
            }

            public uint Day { get; private set; }

            public uint Hour { get; private set; }

            public uint Minute10 { get; private set; }

            public uint Minute { get; private set; }

            public uint Second { get; private set; }
        }

        /// <summary>
        /// A Multi that casts to 0 throws DivideByZeroException. Any remainder is dropped, so 121
        /// with Multi 2 gives 60.
        /// </summary>
        private static uint CalculateFrameCount(FrameRate frameRate, uint frameCount)
        {
            // 基準とするFrameに切り捨て
            return frameCount / (uint)frameRate.Multi;
        }

        private static Ingest.Data.Timecode ConvertFrameCount(uint frameCount,
            FrameRateDefine frameRateDefine, FrameMode frameMode = FrameMode.NDF)
        {
            // 経過時分秒Frameに変換
            uint currentFrame = frameCount;
            uint currentHour = currentFrame / frameRateDefine.Hour;
            currentFrame %= frameRateDefine.Hour;

            uint min10 = currentFrame / frameRateDefine.Minute10;
            currentFrame %= frameRateDefine.Minute10;

            // The ten-minute blocks are added back as minutes here. At 30 NDF, 110000 frames gives
            // hour 1 with 2000 left, then minute 1 with 200 left, then second 6 and frame 20.
            if (FrameMode.DF.Equals(frameMode) && currentFrame > 1)
            {
                currentFrame += 2 * ((currentFrame - 2) / frameRateDefine.Minute);
            }
            uint currentMin = (currentFrame / (frameRateDefine.Second * 60)) + (min10 * 10u);
            currentFrame %= frameRateDefine.Second * 60;

            uint currentSecond = currentFrame / frameRateDefine.Second;
            currentFrame %= frameRateDefine.Second;
            //Day対応 RecCtrlは24以上扱わない
            currentHour = currentHour % 24;

            // フレームエンドの動きに合わせる
            if (currentSecond == 0)
            {
                // In drop-frame mode, a count that lands on frame 0 or 1 of second 0, in a minute
                // not divisible by ten, gets 2 added. For example, 1800 frames already gives
                // 00:01:00;02 after the shift above.
                if (currentFrame == 0 || currentFrame == 1)
                {
                    // DF時のcurrentMinが0以外だった場合+2する DF時の正しいFrameは2
                    if (FrameMode.DF.Equals(frameMode) && currentMin % 10 != 0)
                    {
                        currentFrame = currentFrame + 2;
                    }
                }
            }
            // Timecode作成
            return new Ingest.Data.Timecode(frameMode,
                hour: (int)currentHour,
                minute: (int)currentMin,
                second: (int)currentSecond,
                frame: (int)currentFrame,
                field: false);
        }

        // GetElapsedTimeの逆処理
        public static uint ConvertTimecode(Ingest.Data.Timecode timecode, FrameRate frameRate)
        {
            // Always starts from the non-drop sizes, even for a drop-frame timecode, and corrects
            // afterward.
            FrameRateDefine frameRateDefine = GetFPSCount(frameRate, FrameMode.NDF);

            // Calc
            uint totalFrame = (uint)timecode.Frame;
            totalFrame += (uint)timecode.Second * frameRateDefine.Second;
            totalFrame += (uint)timecode.Minute * frameRateDefine.Minute;
            totalFrame += (uint)timecode.Hour * frameRateDefine.Hour;

            // Dropフレームの場合は秒フレームに2加算した値を使用するためそれを戻す
            if (timecode.FrameMode.Equals(FrameMode.DF))
            {
                uint totalMin = totalFrame / frameRateDefine.Minute;
                uint min10 = totalMin / 10;

                // Subtracts 2 for each elapsed minute that is not a multiple of ten, counting
                // minutes over the whole total including hours. For 00:10:00;00 that is 18000
                // frames, 10 minutes and 1 ten-minute block, so 18000 − 9×2 = 17982.
                totalFrame -= (uint)(totalMin - min10) * 2;
            }

            // Scales back by Multi, so frames dropped by the division in GetElapsedTime don't come
            // back.
            return totalFrame * (uint)frameRate.Multi;
        }
    }
}
