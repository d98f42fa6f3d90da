namespace Ingest.Data
{
    public enum FrameMode
    {
        NONE = 0,
        DF,
        NDF,
    }

    public class Timecode
    {
        #region Methods (Public)

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode">Data.FrameMode</param>
        /// <param name="hour">int</param>
        /// <param name="minute">int</param>
        /// <param name="second">int</param>
        /// <param name="frame">int</param>
        /// <param name="field">bool</param>
        public Timecode(FrameMode mode, int hour, int minute, int second, int frame, bool field)
        {
            this.FrameMode = mode;
            this.Hour = hour;
            this.Minute = minute;
            this.Second = second;
            this.Frame = frame;
            this.Field = field;
        }

        /// <summary>
        /// Gets Frame mode
        /// </summary>
        public FrameMode FrameMode { get; private set; }

        /// <summary>
        /// Gets Hour
        /// </summary>
        public int Hour { get; private set; }

        /// <summary>
        /// Gets Minute
        /// </summary>
        public int Minute { get; private set; }

        /// <summary>
        /// Gets Second
        /// </summary>
        public int Second { get; private set; }

        /// <summary>
        /// Gets Frame
        /// </summary>
        public int Frame { get; private set; }

        /// <summary>
        /// Gets Field
        /// </summary>
        public bool Field { get; private set; }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return string.Format("FrameMode: {0}, Hour: {1}, Minute: {2}, Second: {3}, Frame: {4}, Field: {5}", this.FrameMode, this.Hour, this.Minute, this.Second, this.Frame, this.Field);
        }

        /// <summary>
        /// To time string(HH:mm:ss:ff)
        /// </summary>
        /// <returns>string</returns>
        public string ToTimeString()
        {
            return string.Format("{0:00}:{1:00}:{2:00}{3}{4:00}", this.Hour, this.Minute, this.Second, this.FrameMode == FrameMode.DF ? ";" : ":", this.Frame);
        }

        #endregion
    }
}
