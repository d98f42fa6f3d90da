/*
 * Base record for one entry on device storage. It holds the entry's kind, name, modification time
 * and size in bytes, all set in the constructor. Only subclasses such as ClipInfo can change them
 * afterwards.
 */
using System;

namespace Ingest.Device
{
    public class FileInfo
    {
        /// <summary>
        /// Values are stored as given, with no null or range checks.
        /// </summary>
        public FileInfo(FileInfoType type, string name, DateTime modificationTime, long size)
        {
            Type = type;
            Name = name;
            ModificationTime = modificationTime;
            Size = size;
        }

        /// <summary>
        /// File 타입
        /// </summary>
        public FileInfoType Type { get; protected set; }

        /// <summary>
        /// 파일명
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// 수정시간
        /// </summary>
        public DateTime ModificationTime { get; protected set; }

        /// <summary>
        /// 파일 크기
        /// </summary>
        public long Size { get; protected set; }

        public override string ToString()
        {
            // Prints ModificationTime with the current culture's default date format.
            return string.Format("Name: {0}, ModificationTime: {1}, Size: {2}", Name, ModificationTime, Size);
        }
    }
}
