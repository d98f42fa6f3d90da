/*
 * Stand-in helper: builds the decoded msgpack values the simulated device sends (maps keyed by the
 * field names of the protocol's records, lists, strings, bools, long integers and doubles).
 */
using System.Collections.Generic;
using System.Linq;

namespace ms.ndcp.sim
{
    public static class Wire
    {
        public static Dictionary<string, object> Map(params (string, object)[] fields)
        {
            Dictionary<string, object> m = new Dictionary<string, object>();
            foreach (var f in fields)
                m[f.Item1] = f.Item2;
            return m;
        }

        public static List<object> List(IEnumerable<object> items)
        {
            return items.ToList();
        }

        public static Dictionary<string, object> Status(string status, params (string code, string severity, string message)[] messages)
        {
            return Map(("StatusInfo", status), ("MessageList", List(messages.Select(m => (object)Map(("Code", m.code), ("Severity", m.severity), ("Message", m.message))))));
        }

        public static Dictionary<string, object> Timecode(string format, long hour, long minute, long second, long frame, bool field)
        {
            return Map(("Format", format), ("Hour", hour), ("Minute", minute), ("Second", second), ("Frame", frame), ("Field", field));
        }

        /// <summary>Timecode of a frame count at 30 frames a second, non-drop.</summary>
        public static Dictionary<string, object> Timecode(long frames)
        {
            return Timecode("NDF", frames / 108000, frames / 1800 % 60, frames / 30 % 60, frames % 30, false);
        }

        public static Dictionary<string, object> FilePath(string id, string name)
        {
            return Map(("Id", id), ("Name", name));
        }

        public static Dictionary<string, object> AudioLevel(string unit, params double[] values)
        {
            return Map(("Unit", unit), ("Value", List(values.Select(v => (object)v))));
        }

        public static Dictionary<string, object> Datetime(System.DateTime t)
        {
            return Map(("Year", (long)t.Year), ("Month", (long)t.Month), ("Day", (long)t.Day), ("Hour", (long)t.Hour), ("Minute", (long)t.Minute), ("Second", (long)t.Second));
        }

        public static Dictionary<string, object> Transform(string codec, long width, long height, string framerate)
        {
            return Map(
                ("VideoInfo", Map(("Codec", codec), ("CodecRate", 50L), ("Width", width), ("Height", height), ("ColorSpace", "BT709"), ("BitDepth", 10L), ("Framerate", framerate), ("Option", Map()))),
                ("AudioInfo", Map(("Codec", "LPCM"), ("CodecRate", 0L), ("SamplingRate", 48000L), ("BitDepth", 24L), ("Channel", List(Enumerable.Repeat((object)true, 8))), ("Option", Map()))),
                ("ContainerInfo", Map(("Format", "MXF"), ("Packaging", "OP1a"))));
        }

        public static Dictionary<string, object> ClipInfo(string name, long fileSize, long frames, System.DateTime created)
        {
            return Map(("ClipName", name), ("FileSize", fileSize), ("CreateDatetime", Datetime(created)), ("ModifyDatetime", Datetime(created)),
                ("Format", Transform("H264", 1920, 1080, "29.97p")), ("StartTimecode", Timecode(0)), ("EndTimecode", Timecode(frames)),
                ("Duration", frames), ("ProxyName", name + "S03.MP4"), ("ThumbnailName", name + "T01.JPG"));
        }

        public static Dictionary<string, object> Range(double min, double max, double step)
        {
            return Map(("MinValue", min), ("MaxValue", max), ("Step", step));
        }
    }
}
