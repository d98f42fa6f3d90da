/*
 * Describes one clip on device storage. It extends the base file record with clip data: length,
 * start timecode, creation time and frame rate. The wrapper constructor is the only one that fills
 * these clip fields. The other two constructors set only the base fields and leave the clip fields
 * at their defaults.
 */
using Ingest.Data;
using System;

namespace Ingest.Device
{
    /// <summary>
    /// Clip
    /// </summary>
    public class ClipInfo : FileInfo
    {
        /// <summary>
        /// Builds a clip from raw file values only, so Duration stays 0, StartTimecode and
        /// Framerate stay at their defaults, and CreateDatetime stays DateTime.MinValue.
        /// </summary>
        public ClipInfo(FileInfoType type, string name, DateTime modificationTime, long size)
            : base(type, name, modificationTime, size)
        {

        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="clipInfo"></param>
        public ClipInfo(NDCPWrapper.Type.ClipInfo clipInfo)
            : base(FileInfoType.File, clipInfo.ClipName, DateTime.MinValue, clipInfo.FileSize)
        {
            // 시간처리
            var modifyDatetime = clipInfo.ModifyDatetime;
            // The base call passed DateTime.MinValue as a placeholder, which is replaced here. The
            // value is rebuilt from year through second, so any sub-second part is dropped, and
            // out-of-range fields make the DateTime constructor throw.
            ModificationTime = new DateTime(modifyDatetime.Year, modifyDatetime.Month, modifyDatetime.Day,
                modifyDatetime.Hour, modifyDatetime.Minute, modifyDatetime.Second);

            var createDatetime = clipInfo.CreateDatetime;
            // Built the same way as ModificationTime: whole seconds only.
            CreateDatetime = new DateTime(createDatetime.Year, createDatetime.Month, createDatetime.Day,
                createDatetime.Hour, createDatetime.Minute, createDatetime.Second);

            FrameMode frameMode;

            // The comparison is exact and case-sensitive, so "df", a null format or any other text
            // falls to FrameMode.NONE.
            switch (clipInfo.StartTimecode.Format)
            {
                case "DF":
                    frameMode = FrameMode.DF;
                    break;
                case "NDF":
                    frameMode = FrameMode.NDF;
                    break;
                default:
                    frameMode = FrameMode.NONE;
                    break;
            }

            var stTimecode = clipInfo.StartTimecode;
            // Field is passed along with hour, minute, second and frame, so a start of 01:00:00:00
            // in "DF" becomes a drop-frame timecode at one hour.
            StartTimecode = new Timecode(frameMode, stTimecode.Hour, stTimecode.Minute, stTimecode.Second, stTimecode.Frame, stTimecode.Field);
            
            Duration = clipInfo.Duration;
            // Copied as the wrapper's text value, not parsed into a number.
            Framerate = clipInfo.Format.VideoInfo.Framerate; 
        }

        /// <summary>
        /// Promotes a plain FileInfo, for example a listing entry, into a ClipInfo. Only the four
        /// base fields are copied.
        /// </summary>
        public ClipInfo(FileInfo fileInfo)
            : base(fileInfo.Type, fileInfo.Name, fileInfo.ModificationTime, fileInfo.Size)
        {
            
        }

        /// <summary>
        /// ClipLength
        /// </summary>
        public int Duration { get; protected set; }

        /// <summary>
        /// StartTimecode
        /// </summary>
        public Timecode StartTimecode { get; protected set; }

        /// <summary>
        /// EndTimecode
        /// </summary>
        public Timecode EndTimecode { get; protected set; }

        /// <summary>
        /// CreateDatetime
        /// </summary>
        public DateTime CreateDatetime { get; protected set; }

        /// <summary>
        /// Proxy 파일명
        /// </summary>
        public string ProxyName { get; protected set; }

        /// <summary>
        /// 썸네일 파일명
        /// </summary>
        public string ThumbnailName { get; protected set; }

        /// <summary>
        /// FrameRate
        /// </summary>
        public string Framerate { get; protected set; }
    }
}
