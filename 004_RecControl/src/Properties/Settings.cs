/*
 * The program's settings. The application-scoped values come from App.config (the defaults below
 * apply when it lacks one); WindowTop and WindowLeft are user-scoped and Save writes them to the
 * user's settings file.
 */
using System.Configuration;

namespace RecControl.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Bytes sent in one piece of a transfer (IngestManager.ByteBufferSize).</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1048576")]
        public long TestByteBufferSize
        {
            get { return (long)this["TestByteBufferSize"]; }
        }

        /// <summary>IngestManager.WaitTime, passed with each transfer job.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public long TestWaitTime
        {
            get { return (long)this["TestWaitTime"]; }
        }

        /// <summary>Polling interval handed to IngestManager.Initialize.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1000")]
        public int Interval
        {
            get { return (int)this["Interval"]; }
        }

        /// <summary>Whether the media pane follows drive arrival and removal.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool MediaPaneAutoupdate
        {
            get { return (bool)this["MediaPaneAutoupdate"]; }
        }

        /// <summary>Folder under the common application data folder that holds License.dat.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("RecControl")]
        public string InstallkeyFolder
        {
            get { return (string)this["InstallkeyFolder"]; }
        }

        /// <summary>Folder under the common application data folder that holds the gateway logs.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("RecControl\\Log")]
        public string LogFolder
        {
            get { return (string)this["LogFolder"]; }
        }

        /// <summary>Days a log file is kept.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("30")]
        public int LogSavePeriod
        {
            get { return (int)this["LogSavePeriod"]; }
        }

        /// <summary>Time of day (HH:mm) of the daily log clean-up.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("00:05")]
        public string LogSettingTime
        {
            get { return (string)this["LogSettingTime"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowTop
        {
            get { return (double)this["WindowTop"]; }
            set { this["WindowTop"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowLeft
        {
            get { return (double)this["WindowLeft"]; }
            set { this["WindowLeft"] = value; }
        }
    }
}
