namespace Ingest.Device
{
    /// <summary>
    /// Dividing MXF file position
    /// </summary>
    public enum Position
    {
        None = 0,

        /// <summary>
        /// Current position
        /// </summary>
        Current,

        /// <summary>
        /// Start of file (sof)
        /// </summary>
        Sof,

        /// <summary>
        /// End of file (eof)
        /// </summary>
        Eof,
    }
}
