/*
 * Defines the value types that fill the event results: clip details, product identity, audio
 * levels, playback modes and loop ranges, plus a generic min/max/step range. Most of them expose
 * read-only properties with private setters. FilePath, Mode, LoopRange and Range<T> take their
 * values through constructors. Every ToString builds a single text line, and nested objects are
 * printed by their own ToString, so a ClipInfo line includes each Datetime, Transform and Timecode
 * text in brackets.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace NDCPWrapper.Type
{
    public partial class ClipInfo
    {
        private string clipName;
        private Int64 fileSize;
        private Datetime createDatetime;
        private Datetime modifyDatetime;
        private Transform format;
        private Timecode startTimecode;
        private Timecode endTimecode;
        private int duration;
        private string proxyName;
        private string thumbnailName;

        /// <summary>
        /// All setters are private and there is no constructor with arguments, so only code inside
        /// ClipInfo can give these properties values other than null or zero.
        /// </summary>
        public string ClipName { get { return clipName; } private set { clipName = value; } }
        public Int64 FileSize { get { return fileSize; } private set { fileSize = value; } }
        public Datetime CreateDatetime { get { return createDatetime; } private set { createDatetime = value; } }
        public Datetime ModifyDatetime { get { return modifyDatetime; } private set { modifyDatetime = value; } }
        public Transform Format { get { return format; } private set { format = value; } }
        public Timecode StartTimecode { get { return startTimecode; } private set { startTimecode = value; } }
        public Timecode EndTimecode { get { return endTimecode; } private set { endTimecode = value; } }
        public int Duration { get { return duration; } private set { duration = value; } }
        public string ProxyName { get { return proxyName; } private set { proxyName = value; } }
        public string ThumbnailName { get { return thumbnailName; } private set { thumbnailName = value; } }

        
        /// <summary>
        /// Null fields print as empty text, because string.Format writes nothing for null
        /// arguments.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ClipName: {0}, FileSize: {1}, CreateDatetime: [{2}], ModifyDatetime: [{3}], Format: [{4}], StartTimecode: [{5}], EndTimecode: [{6}], Duration: {7}, ProxyName: {8}, ThumbnailName: {9}", clipName, fileSize, createDatetime, modifyDatetime, format, startTimecode, endTimecode, duration, proxyName, thumbnailName);
        }
    } 
    public class FilePath
    {
        private string id;
        private string name;

        /// <summary>
        /// Neither value is checked, so null or empty id and name are stored as given.
        /// </summary>
        public FilePath(string id, string name)
        {
            // The arguments are logged before they are stored, so each FilePath built produces one
            // debug line.
            Utils.DebugLogger.WriteLine("id: {0}, name: {1}", id, name);
            this.id = id;
            this.name = name;
        }

        public string Id { get { return id; } private set { id = value; } }
        public string Name { get { return name; } private set { name = value; } }
        public override string ToString()
        {
            return string.Format("Id: {0}, Name: {1}", id, name);
        }
    }

    public partial class Product
    {
        private string manufacturer;
        private string modelName;
        private string serialNumber;
        public string Manufacturer { get { return manufacturer; } private set { manufacturer = value; } }
        public string ModelName { get { return modelName; } private set { modelName = value; } }
        public string SerialNumber { get { return serialNumber; } private set { serialNumber = value; } }

        public override string ToString()
        {
            return string.Format("Manufacturer: {0}, ModelName: {1}, SerialNumber: [{2}]", manufacturer, modelName, serialNumber);
        }
    }

    public partial class AudioLevel
    {
        private string unit;
        private List<float> value;
        public string Unit { get { return unit; } private set { unit = value; } }
        /// <summary>
        /// The property returns the list itself, so a caller who changes it also changes what
        /// ToString prints.
        /// </summary>
        public List<float> Value { get { return value; } private set { this.value = value; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // If the list is null, this loop throws a NullReferenceException; an empty list prints
            // as "Value: []".
            foreach (float v in value)
            {
                // Each value is followed by one space, so the list 1.5 and 2 gives "[1.5 2 ]" with
                // a trailing space; decimals are formatted with the current culture.
                sb.Append(string.Format("{0} ", v));
            }

            return string.Format("Unit: {0}, Value: [{1}]", unit, sb.ToString());
        }
    }

    /// <summary>
    /// Value is an untyped object whose meaning depends on Type, so callers must inspect Type
    /// before casting Value.
    /// </summary>
    public class Mode
    {
        private string type;
        private object value;

        public Mode(string type, object value)
        {
            this.type = type;
            this.value = value;
        }

        public string Type { get { return type; } private set { type = value; } }
        public object Value { get { return value; } private set { this.value = value; } }

        public override string ToString()
        {
            // A null Value prints as empty, giving "Type: x, Value: ".
            return string.Format("Type: {0}, Value: {1}", type, value);
        }
    }

    /// <summary>
    /// The two bounds are not compared or checked, so Start may lie after End and either may be
    /// null.
    /// </summary>
    public class LoopRange
    {
        private Mode start;
        private Mode end;

        public LoopRange(Mode start, Mode end)
        {
            this.start = start;
            this.end = end;
        }

        public Mode Start { get { return start; } private set { start = value; } }
        public Mode End { get { return end; } private set { end = value; } }

        public override string ToString()
        {
            // The nested Mode text is not bracketed, so the output reads like "Start: Type: a,
            // Value: 1, End: Type: a, Value: 9".
            return string.Format("Start: {0}, End: {1}", start, end);
        }
    }
}

namespace NDCPWrapper.Capability
{
    /// <summary>
    /// T has no constraint, so any type can be used, and nothing requires MinValue to be at most
    /// MaxValue or Step to be nonzero.
    /// </summary>
    public class Range<T>
    {
        private T minValue;
        private T maxValue;
        private T step;
        public T MinValue { get { return minValue; } private set { minValue = value; } }
        public T MaxValue { get { return maxValue; } private set { maxValue = value; } }
        public T Step { get { return step; } private set { step = value; } }

        public Range(T minValue, T maxValue, T step)
        {
            // Logs the three raw values before storing them, so each constructed Range writes one
            // debug line.
            Utils.DebugLogger.WriteLine("minValue: {0}, maxValue: {1}, step: {2}", minValue, maxValue, step);
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.step = step;
        }
        public override string ToString()
        {
            return string.Format("MinValue: {0}, MaxValue: {1}, Step: {2}", minValue, maxValue, step);
        }
    }
}
