/*
 * Converts between the decoded msgpack values of the native client (string, bool, long, double,
 * lists and string-keyed maps) and the wrapper's managed values. Properties are typed by name:
 * records become the Type classes, counts and sizes get the width their callers read, and a
 * capability becomes a Range<float> or a bool. Record classes without a constructor get a factory
 * from their map here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDCPWrapper.Capability;

namespace NDCPWrapper.Type
{
    /// <summary>
    /// Converts between decoded wire values and managed objects. Incoming values go through
    /// ToManaged or ToCapability, and outgoing values go through ToWire. Missing keys mostly become
    /// null, 0 or an empty list, while values of the wrong kind throw InvalidCastException.
    /// </summary>
    internal static class PropertyConverter
    {
        /// <summary>
        /// Maps each property name to its converter. Lookup uses the default case-sensitive key
        /// comparison. Numeric converters throw OverflowException outside their range: FrameCount
        /// 1500L gives 1500u, but -1L throws. A record entry needs a map, and a non-map value fails
        /// the cast in Map.
        /// </summary>
        static readonly Dictionary<string, Func<object, object>> properties = new Dictionary<string, Func<object, object>>
        {
            { "Status", v => Status.From(Map(v)) },
            { "CurrentTimecode", v => ToTimecode(Map(v)) },
            { "FileTimecode", v => ToTimecode(Map(v)) },
            { "FrameCount", v => Convert.ToUInt32(v) },
            { "CurrentFrame", v => Convert.ToInt32(v) },
            { "Speed", v => Convert.ToSingle(v) },
            { "Loop", v => Convert.ToBoolean(v) },
            { "Removable", v => Convert.ToBoolean(v) },
            { "Format", v => Transform.From(Map(v)) },
            { "Destination", v => ToFilePath(Map(v)) },
            { "Source", v => ClipInfo.From(Map(v)) },
            { "ProxyFileMode", v => (string)v },
            { "GangList", v => ((IEnumerable<object>)v).Select(x => (string)x).ToArray() },
            { "AudioLevel", v => AudioLevel.From(Map(v)) },
            { "Capacity", v => Convert.ToInt64(v) },
            { "AvailableSize", v => Convert.ToInt64(v) },
            { "Product", v => Product.From(Map(v)) },
            { "LoopRange", v => ToLoopRange(Map(v)) },
        };

        /// <summary>
        /// This is a plain cast, so null stays null and a non-map value throws
        /// InvalidCastException.
        /// </summary>
        static Dictionary<string, object> Map(object value)
        {
            return (Dictionary<string, object>)value;
        }

        static List<object> List(object value)
        {
            // A null value gives an empty list; otherwise the items are copied into a new list.
            return value == null ? new List<object>() : ((IEnumerable<object>)value).ToList();
        }

        /// <summary>
        /// A known property as its managed type; other values as they are, with integers as int
        /// and reals as float.
        /// </summary>
        internal static object ToManaged(string name, object value)
        {
            Func<object, object> convert;
            // Null is returned before the lookup, so no converter in the table ever receives null.
            if (value == null)
                return null;
            if (properties.TryGetValue(name, out convert))
                return convert(value);
            // Unknown names go through Plain. For example, ToManaged("Speed", 1.5d) gives 1.5f
            // from the table, while an unlisted name with 3L gives the int 3.
            return Plain(value);
        }

        static object Plain(object value)
        {
            // long and ulong become int, and values outside the int range, such as 3000000000L,
            // throw OverflowException.
            if (value is long || value is ulong)
                return Convert.ToInt32(value);
            // double becomes float with float precision; this cast does not throw.
            if (value is double)
                return Convert.ToSingle(value);
            // Maps and lists are rebuilt with every value converted recursively. A string is not
            // an IEnumerable<object>, so strings, like bools, are returned unchanged at the end.
            if (value is Dictionary<string, object>)
                return Map(value).ToDictionary(p => p.Key, p => Plain(p.Value));
            if (value is IEnumerable<object>)
                return List(value).Select(Plain).ToList();
            return value;
        }

        /// <summary>A capability: a range map as Range&lt;float&gt;, anything else as its plain value.</summary>
        internal static object ToCapability(string name, object value)
        {
            Dictionary<string, object> map = value as Dictionary<string, object>;
            // Only the MinValue key is tested, so a map that has it but lacks MaxValue or Step
            // throws KeyNotFoundException. For example, {MinValue: 0L, MaxValue: 100L, Step: 0.5}
            // gives Range(0f, 100f, 0.5f).
            if (map != null && map.ContainsKey("MinValue"))
                return new Range<float>(Convert.ToSingle(map["MinValue"]), Convert.ToSingle(map["MaxValue"]), Convert.ToSingle(map["Step"]));
            // Any other capability, such as a bool, goes through Plain, and null stays null.
            return value == null ? null : Plain(value);
        }

        internal static Dictionary<string, object> ToProperties(Dictionary<string, object> values, bool capability)
        {
            // The capability flag picks one converter for every entry, and the keys are kept as
            // they are.
            return values.ToDictionary(p => p.Key, p => capability ? ToCapability(p.Key, p.Value) : ToManaged(p.Key, p.Value));
        }

        /// <summary>A result of GetProperty or GetCapability: values by object id.</summary>
        internal static Dictionary<string, Dictionary<string, object>> ToResult(object result, bool capability)
        {
            // The outer map is keyed by object id, and each of its values must itself be a
            // property map.
            return Map(result).ToDictionary(p => p.Key, p => ToProperties(Map(p.Value), capability));
        }

        /// <summary>A managed value as the native client sends it.</summary>
        internal static object ToWire(object value)
        {
            // Values already in wire form, and null, pass through unchanged.
            if (value == null || value is string || value is bool || value is long || value is double)
                return value;
            // Smaller integer types are widened to long. Types not listed here, such as ulong,
            // reach the ArgumentException at the end.
            if (value is int || value is uint || value is short || value is ushort || value is byte)
                return Convert.ToInt64(value);
            // float is widened to double, which keeps the float's binary value; 0.1f becomes about
            // 0.100000001490116.
            if (value is float)
                return Convert.ToDouble(value);
            // This branch must come before the IEnumerable test, because a dictionary is
            // enumerable and would otherwise be turned into a list of key-value pairs.
            if (value is Dictionary<string, object>)
                return ToWire((Dictionary<string, object>)value);
            if (value is Timecode)
            {
                Timecode t = (Timecode)value;
                // Hour, Minute, Second and Frame are cast to long as the wire expects, while
                // Format and Field are passed as they are.
                return Wire(("Format", t.Format), ("Hour", (long)t.Hour), ("Minute", (long)t.Minute), ("Second", (long)t.Second), ("Frame", (long)t.Frame), ("Field", t.Field));
            }
            if (value is FilePath)
            {
                FilePath f = (FilePath)value;
                return Wire(("Id", f.Id), ("Name", f.Name));
            }
            if (value is Mode)
            {
                Mode m = (Mode)value;
                // Value is converted recursively, so a float value becomes a double on the wire.
                return Wire(("Type", m.Type), ("Value", ToWire(m.Value)));
            }
            if (value is LoopRange)
            {
                LoopRange r = (LoopRange)value;
                // Start and End each go back through ToWire, which sends each one to its matching
                // branch.
                return Wire(("Start", ToWire(r.Start)), ("End", ToWire(r.End)));
            }
            // Strings are caught by the first test, so only arrays and other collections reach
            // this branch; each becomes a new List<object> of converted items.
            if (value is System.Collections.IEnumerable)
                return ((System.Collections.IEnumerable)value).Cast<object>().Select(ToWire).ToList();
            throw new ArgumentException("no wire form for " + value.GetType());
        }

        internal static Dictionary<string, object> ToWire(Dictionary<string, object> values)
        {
            return values.ToDictionary(p => p.Key, p => ToWire(p.Value));
        }

        static Dictionary<string, object> Wire(params (string, object)[] fields)
        {
            // Builds a map from the tuples; a repeated field name would throw ArgumentException.
            return fields.ToDictionary(f => f.Item1, f => f.Item2);
        }

        internal static Timecode ToTimecode(Dictionary<string, object> map)
        {
            if (map == null)
                return null;
            // Missing numeric keys become 0 through Int, and Field is false when absent. For
            // example, {Hour: 10L, Minute: 5L} gives Hour 10, Minute 5, Second 0, Frame 0, a null
            // Format and Field false.
            return new Timecode(Str(map, "Format"), Int(map, "Hour"), Int(map, "Minute"), Int(map, "Second"), Int(map, "Frame"), map.ContainsKey("Field") && Convert.ToBoolean(map["Field"]));
        }

        internal static FilePath ToFilePath(Dictionary<string, object> map)
        {
            // Unlike ToTimecode, this has no null check, so it expects a non-null map. ToManaged
            // provides one for Destination because it filters nulls first.
            return new FilePath(Str(map, "Id"), Str(map, "Name"));
        }

        internal static LoopRange ToLoopRange(Dictionary<string, object> map)
        {
            // A missing Start or End becomes a null Mode through Sub and ToMode.
            return new LoopRange(ToMode(Sub(map, "Start")), ToMode(Sub(map, "End")));
        }

        internal static Mode ToMode(Dictionary<string, object> map)
        {
            // Value is read with the indexer, so a missing key throws KeyNotFoundException. The
            // value is kept exactly as decoded and is not converted.
            return map == null ? null : new Mode(Str(map, "Type"), map["Value"]);
        }

        internal static string Str(Dictionary<string, object> map, string key)
        {
            object v;
            // A missing key or a null value gives null, and a non-string value throws
            // InvalidCastException.
            return map.TryGetValue(key, out v) ? (string)v : null;
        }

        internal static int Int(Dictionary<string, object> map, string key)
        {
            object v;
            // A missing key or a null value gives 0, and a long outside the int range throws
            // OverflowException.
            return map.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
        }

        internal static Dictionary<string, object> Sub(Dictionary<string, object> map, string key)
        {
            object v;
            // A missing key or a null value gives null, so the nested From methods that check for
            // null return null for it.
            return map.TryGetValue(key, out v) ? (Dictionary<string, object>)v : null;
        }

        internal static List<object> Items(Dictionary<string, object> map, string key)
        {
            object v;
            // A missing key or a null value gives an empty list, so the callers' Select never sees
            // null.
            return map.TryGetValue(key, out v) ? List(v) : new List<object>();
        }
    }

    public partial class Status
    {
        internal static Status From(Dictionary<string, object> map)
        {
            // There is no null check here; a missing MessageList gives an empty list, and each
            // item must be a map.
            Status s = new Status();
            s.StatusInfo = PropertyConverter.Str(map, "StatusInfo");
            s.MessageList = PropertyConverter.Items(map, "MessageList").Select(m => StatusMessage.From((Dictionary<string, object>)m)).ToList();
            return s;
        }
    }

    public partial class StatusMessage
    {
        internal static StatusMessage From(Dictionary<string, object> map)
        {
            StatusMessage m = new StatusMessage();
            m.Code = PropertyConverter.Str(map, "Code");
            m.Severity = PropertyConverter.Str(map, "Severity");
            m.Message = PropertyConverter.Str(map, "Message");
            return m;
        }
    }

    public partial class Datetime
    {
        internal static Datetime From(Dictionary<string, object> map)
        {
            // A null map gives null, which is how the optional date maps read through Sub in
            // ClipInfo end up null.
            if (map == null)
                return null;
            Datetime d = new Datetime();
            d.Year = PropertyConverter.Int(map, "Year");
            d.Month = PropertyConverter.Int(map, "Month");
            d.Day = PropertyConverter.Int(map, "Day");
            d.Hour = PropertyConverter.Int(map, "Hour");
            d.Minute = PropertyConverter.Int(map, "Minute");
            d.Second = PropertyConverter.Int(map, "Second");
            return d;
        }
    }

    public partial class Transform
    {
        internal static Transform From(Dictionary<string, object> map)
        {
            if (map == null)
                return null;
            Transform t = new Transform();
            // Each sub-record goes through Sub, so a missing section becomes null instead of
            // throwing.
            t.VideoInfo = Video.From(PropertyConverter.Sub(map, "VideoInfo"));
            t.AudioInfo = Audio.From(PropertyConverter.Sub(map, "AudioInfo"));
            t.ContainerInfo = Container.From(PropertyConverter.Sub(map, "ContainerInfo"));
            return t;
        }
    }

    public partial class Video
    {
        internal static Video From(Dictionary<string, object> map)
        {
            if (map == null)
                return null;
            Video v = new Video();
            v.Codec = PropertyConverter.Str(map, "Codec");
            v.CodecRate = PropertyConverter.Int(map, "CodecRate");
            v.Width = PropertyConverter.Int(map, "Width");
            v.Height = PropertyConverter.Int(map, "Height");
            v.ColorSpace = PropertyConverter.Str(map, "ColorSpace");
            v.BitDepth = PropertyConverter.Int(map, "BitDepth");
            v.Framerate = PropertyConverter.Str(map, "Framerate");
            // Option is kept as the raw decoded map, with no conversion of its values.
            v.Option = PropertyConverter.Sub(map, "Option");
            return v;
        }
    }

    public partial class Audio
    {
        internal static Audio From(Dictionary<string, object> map)
        {
            if (map == null)
                return null;
            Audio a = new Audio();
            a.Codec = PropertyConverter.Str(map, "Codec");
            a.CodecRate = PropertyConverter.Int(map, "CodecRate");
            a.SamplingRate = PropertyConverter.Int(map, "SamplingRate");
            a.BitDepth = PropertyConverter.Int(map, "BitDepth");
            // Each channel item goes through Convert.ToBoolean, so 0L gives false and any other
            // number gives true.
            a.Channel = PropertyConverter.Items(map, "Channel").Select(x => Convert.ToBoolean(x)).ToList();
            a.Option = PropertyConverter.Sub(map, "Option");
            return a;
        }
    }

    public partial class Container
    {
        internal static Container From(Dictionary<string, object> map)
        {
            if (map == null)
                return null;
            Container c = new Container();
            c.Format = PropertyConverter.Str(map, "Format");
            c.Packaging = PropertyConverter.Str(map, "Packaging");
            return c;
        }
    }

    public partial class AudioLevel
    {
        internal static AudioLevel From(Dictionary<string, object> map)
        {
            AudioLevel a = new AudioLevel();
            a.Unit = PropertyConverter.Str(map, "Unit");
            // Each level becomes a float, and a missing Value gives an empty list.
            a.Value = PropertyConverter.Items(map, "Value").Select(x => Convert.ToSingle(x)).ToList();
            return a;
        }
    }

    public partial class Product
    {
        internal static Product From(Dictionary<string, object> map)
        {
            // There is no null check, so the map must be present; each missing key gives a null
            // string.
            Product p = new Product();
            p.Manufacturer = PropertyConverter.Str(map, "Manufacturer");
            p.ModelName = PropertyConverter.Str(map, "ModelName");
            p.SerialNumber = PropertyConverter.Str(map, "SerialNumber");
            return p;
        }
    }

    public partial class ClipInfo
    {
        internal static ClipInfo From(Dictionary<string, object> map)
        {
            ClipInfo c = new ClipInfo();
            c.ClipName = PropertyConverter.Str(map, "ClipName");
            // FileSize is 0 when the key is missing, and Convert.ToInt64 also turns a null value
            // into 0.
            c.FileSize = map.ContainsKey("FileSize") ? Convert.ToInt64(map["FileSize"]) : 0;
            c.CreateDatetime = Datetime.From(PropertyConverter.Sub(map, "CreateDatetime"));
            c.ModifyDatetime = Datetime.From(PropertyConverter.Sub(map, "ModifyDatetime"));
            c.Format = Transform.From(PropertyConverter.Sub(map, "Format"));
            c.StartTimecode = PropertyConverter.ToTimecode(PropertyConverter.Sub(map, "StartTimecode"));
            c.EndTimecode = PropertyConverter.ToTimecode(PropertyConverter.Sub(map, "EndTimecode"));
            // Duration is read as an int, so a value outside the int range throws
            // OverflowException.
            c.Duration = PropertyConverter.Int(map, "Duration");
            c.ProxyName = PropertyConverter.Str(map, "ProxyName");
            c.ThumbnailName = PropertyConverter.Str(map, "ThumbnailName");
            return c;
        }
    }
}
