/*
 * Tracks one pooled command by type and key, with a running flag and a local-clock timestamp that
 * callers refresh through UpdateTimeStamp.
 */
using System;
namespace Ingest.Device
{
    internal class CommandPoolItem
    {
        public CommandPoolItem(string type, string key, bool isRunnning = false)
        {
            Type = type;
            Key = key;
            IsRunning = isRunnning;

            UpdateTimeStamp();
        }

        /// <summary>
        /// Creates an item with null Type and Key and TimeStamp at DateTime.MinValue.
        /// </summary>
        private CommandPoolItem()
        {
        }

        public string Type { get; set; }
        public string Key { get; set; }
        public DateTime TimeStamp { get; set; }

        public bool IsRunning { get; set; }

        public void UpdateTimeStamp()
        {
            TimeStamp = DateTime.Now;
        }

        public override string ToString()
        {
            // Shows only the time of day to milliseconds, so items from different days can print
            // the same stamp.
            return string.Format("Type:{0}, Key:{1}, TimeStamp:{2}", Type, Key, TimeStamp.ToString("HH:mm:ss.fff"));
        }
    }
}
