/*
 * Read-only records for server version, server status with its messages, video, audio and
 * container encoding settings grouped by Transform, a date and time, and a timecode. Each one
 * keeps its values in private fields behind properties with private setters, and overrides
 * ToString to print "Name: value" pairs. Transform prints its three parts by nesting their
 * ToString output in brackets, while Status and Audio join list elements with spaces. Only
 * Timecode has a constructor that takes values. It also writes a debug trace of them through
 * DebugLogger. The other classes keep default field values (null or 0) unless their own private
 * setters assign them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NDCPWrapper.Type
{
    /// <summary>
    /// Name and version text pair; string.Format prints a null property as an empty string.
    /// </summary>
    public class Version
    {
        private string name;
        private string versionValue;

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }
        public string VersionValue
        {
            get { return versionValue; }
            private set { versionValue = value; }
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, VersionValue: {1}",
                    Name, VersionValue);
        }
    }

    /// <summary>
    /// One status entry with code, severity and message, all kept as plain strings with no checks
    /// on their content.
    /// </summary>
    public partial class StatusMessage
    {
        private string code;
        private string severity;
        private string message;

        public string Code
        {
            get { return code;  }
            private set { code = value; }
        }
        public string Severity
        {
            get { return severity; }
            private set { severity = value; }
        }
        public string Message
        {
            get { return message; }
            private set { message = value; }
        }

        public override string ToString()
        {
            return string.Format("Code: {0}, Severity: {1}, Message: {2}",
            Code, Severity, Message);
        }
    }

    /// <summary>
    /// Server status text plus its list of StatusMessage entries.
    /// </summary>
    public partial class Status
    {
        private string status;
        private List<StatusMessage> messageList; 

        /// <summary>
        /// Server status<br/>
        /// サーバステータス
        /// </summary>
        public string StatusInfo { get { return status; } private set { status = value;} }
        public List<StatusMessage> MessageList {
            get { return messageList; }
            private set { messageList = value; }
        }

        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            // Each entry is printed through its own ToString followed by a space, so two entries
            // give "[Code: a, ... Code: b, ... ]" with a trailing space before the bracket.
            foreach (var message in messageList)
            {
                buf.Append(string.Format("{0} ", message));
            }

            return string.Format("StatusInfo: {0}, MessageList: [{1}]",
                                StatusInfo, buf);
        }
    }

    /// <summary>
    /// Video encoding settings: sizes, rate and bit depth as ints, codec, color space and frame
    /// rate as strings, plus an Option dictionary of extra settings.
    /// </summary>
    public partial class Video
    {
        private string codec;
        private int codecRate;
        private int width;
        private int height;
        private string colorSpace;
        private int bitDepth;
        private string framerate;
        private Dictionary<string, object> option;

        public string Codec
        {
            get { return codec; }
            private set { codec = value; } 
        }
        public int CodecRate
        {
            get { return codecRate; }
            private set { codecRate = value; }
        }
        public int Width
        {
            get { return width; }
            private set { width = value; }
        }
        public int Height
        {
            get { return height; }
            private set { height = value; }
        }
        public string ColorSpace
        {
            get { return colorSpace; }
            private set { colorSpace = value; }
        }
        public int BitDepth
        {
            get { return bitDepth; }
            private set { bitDepth = value; }
        }
        public string Framerate
        {
            get { return framerate; }
            private set { framerate = value; }
        }
        public Dictionary<string, object> Option
        {
            get { return option; }
            private set { option = value; }
        }

        /// <summary>
        /// Reads the fields directly and leaves Option out, so extra settings never appear in the
        /// printed text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Codec: {0}, CodecRate: {1}, Width: {2}, Height: {3}, ColorSpace: {4}, BitDepth: {5}, Framerate: {6}",
            codec, codecRate, width, height, colorSpace, bitDepth, framerate);
        }
    }

    /// <summary>
    /// Audio encoding settings with one bool flag per entry in Channel and an Option dictionary of
    /// extra settings.
    /// </summary>
    public partial class Audio
    {
        private string codec;
        private int codecRate;
        private int samplingRate;
        private int bitDepth;
        private List<bool> channel;
        private Dictionary<string, object> option;

        public string Codec
        {
            get { return codec; }
            private set { codec = value; }
        }
        public int CodecRate
        {
            get { return codecRate; }
            private set { codecRate = value; }
        }
        public int SamplingRate
        {
            get { return samplingRate; }
            private set { samplingRate = value; }
        }
        public int BitDepth
        {
            get { return bitDepth; }
            private set { bitDepth = value; }
        }
        public List<bool> Channel
        {
            get { return channel; }
            private set { channel = value; }
        }
        public Dictionary<string, object> Option
        {
            get { return option; }
            private set { option = value; }
        }

        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            // Flags print in list order as True or False, each followed by a space; for example,
            // [true, false] prints as "Channel: [True False ]".
            foreach (var elm in channel)
            {
                buf.Append(string.Format("{0} ", elm));
            }

            // As in Video, Option is left out of the printed text.
            return string.Format("Codec: {0}, CodecRate: {1}, SamplingRate: {2}, BitDepth: {3}, Channel: [{4}]",
                                codec, codecRate, samplingRate, bitDepth, buf);
        }
    }

    /// <summary>
    /// Container format and packaging, both kept as plain strings.
    /// </summary>
    public partial class Container
    {
        private string format;
        private string packaging;

        public string Format
        {
            get { return format; }
            private set { format = value; }
        }
        public string Packaging
        {
            get { return packaging; }
            private set { packaging = value; }
        }

        public override string ToString()
        {
            return string.Format("Format: {0}, Packaging: {1}",
                                    Format, Packaging);
        }
    }

    /// <summary>
    /// Groups one Video, one Audio and one Container; each part is shared by reference, not copied.
    /// </summary>
    public partial class Transform
    {
        private Video video;
        private Audio audio;
        private Container container;


        public Video VideoInfo
        {
            get { return video; }
            private set { video = value; }
        }
        public Audio AudioInfo
        {
            get { return audio; }
            private set { audio = value; }
        }
        public Container ContainerInfo
        {
            get { return container; }
            private set { container = value; }
        }

        public override string ToString()
        {
            // Each part is printed through its own ToString inside brackets, and a null part
            // prints as "[]".
            return string.Format("VideoInfo: [{0}], AudioInfo: [{1}], ContainerInfo: [{2}]", VideoInfo, AudioInfo, ContainerInfo);
        }
    }

    /// <summary>
    /// Date and time kept as six separate ints with no range checks and no conversion to
    /// System.DateTime, so values print exactly as stored.
    /// </summary>
    public partial class Datetime
    {
        private int year; 
        private int month;
        private int day;
        private int hour;
        private int minute;
        private int second;

        public int Year { get { return year; } private set { year = value; } } 
        public int Month { get { return month; } private set { month = value; } }
        public int Day { get { return day; } private set { day = value; } } 
        public int Hour { get { return hour; } private set { hour = value; } } 
        public int Minute { get { return minute; } private set { minute = value; } } 
        public int Second { get { return second; } private set { second = value; } } 

        public override string ToString()
        {
            return string.Format("Year: {0}, Month: {1}, Day: {2}, Hour: {3}, Minute: {4}, Second: {5}",
            year, month, day, hour, minute, second);
        }
}

    /// <summary>
    /// Timecode with a format string, hour, minute, second, frame count and a field flag.
    /// </summary>
    public class Timecode {
        private string format;
        private int hour;
        private int minute;
        private int second;
        private int frame;
        private bool field;


        /// <summary>
        /// Stores the values as given, with no range checks on hour, minute, second or frame.
        /// </summary>
        public Timecode(string format, int hour, int minute, int second, int frame, bool field) {
            // This trace runs only in builds with DEBUG defined; otherwise the call and its
            // argument boxing are compiled out.
            Utils.DebugLogger.WriteLine("format: {0}, hour, {1}, minute: {2}, second: {3}, frame: {4}, field: {5}", format, hour, minute, second, frame, field);
            this.format = format;
            this.hour = hour;
            this.minute = minute;
            this.second = second;
            this.frame = frame;
            this.field = field;
        }

        public string Format { get { return format;} private set { format = value; } }
        public int Hour { get { return hour; } private set { hour = value; } } 
        public int Minute { get { return minute; } private set { minute = value; } } 
        public int Second { get { return second; } private set { second = value; } }
        public int Frame { get { return frame; } private set { frame = value; } }
        public bool Field { get { return this.field; } private set { this.field = value; } }

        /// <summary>
        /// Prints the fields in constructor order, with the field flag shown as True or False.
        /// </summary>
        public override string ToString() {
            return string.Format("Format: {0}, Hour {1}, Minute: {2}, Second: {3}, Frame: {4}, Field: {5}",
                    format, hour, minute, second, frame, field);
        }
    }
}
