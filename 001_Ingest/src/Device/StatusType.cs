namespace Ingest.Device
{
    public enum StatusType
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Warning
        /// </summary>
        Warning,

        /// <summary>
        /// Error
        /// </summary>
        Error,

        /// <summary>
        /// Idle
        /// </summary>
        Idle,

        /// <summary>
        /// Preparing
        /// </summary>
        Preparing,

        /// <summary>
        /// Ready
        /// </summary>
        Ready,

        /// <summary>
        /// Standby
        /// </summary>
        Standby,

        /// <summary>
        /// Capturing
        /// </summary>
        Capturing,

        /// <summary>
        /// Stopping
        /// </summary>
        Stopping,

        /// <summary>
        /// Pausing
        /// </summary>
        Pausing,

        /// <summary>
        /// Playing
        /// </summary>
        Playing,

        /// <summary>
        /// Closing
        /// </summary>
        Closing,

        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Formatting
        /// </summary>
        Formatting,

        /// <summary>
        /// Mounting
        /// </summary>
        Mounting,

        /// <summary>
        /// Transfering
        /// </summary>
        Transfering,

        /// <summary>
        /// Unlock
        /// </summary>
        Unlock,

        /// <summary>
        /// Lock 
        /// </summary>
        Locked,

        /// <summary>
        /// Not exist
        /// </summary>
        NotExist,

        /// <summary>
        /// No audio
        /// </summary>
        NoAudio,
        SignalOutStop,
    }
}
