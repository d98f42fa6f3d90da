/*
 * Defines the data handed to event handlers: an error record and event-argument classes that pair
 * a numeric message id with either that error or a typed result. ResponseReceivedEventArgs holds
 * the id and error, and each subclass adds one result shape for a kind of reply. Constructors that
 * take a result leave Exception null, while those that take an error leave the result unset.
 * Property-change notifications use a separate type that carries no message id.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper.Capability;
using NDCPWrapper.Type;

namespace NDCPWrapper
{
    /// <summary>
    /// This does not derive from System.Exception, so it cannot be thrown; it only carries error
    /// fields. Within NDCPWrapper and its nested namespaces, a bare Exception resolves to this
    /// class rather than System.Exception.
    /// </summary>
    public class Exception
    {
        private string id;
        private Int32 code;
        private Int32 detail;
        private string message;

        /// <summary>
        /// Every field starts at null or zero, and only code in this assembly can fill them through
        /// the internal setters.
        /// </summary>
        public Exception() { }

        public string Id { get { return id; } internal set { id = value; } }
        public Int32 Code { get { return code; } internal set { code = value; } }
        public Int32 Detail { get { return detail; } internal set { detail = value; } }
        public string Message { get { return message; } internal set { message = value; } }
        /// <summary>
        /// Id is left out of the text, so two errors that differ only by Id print the same, for
        /// example "Code: 3, Detail: 0, Message: busy".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Code: {0}, Detail: {1}, Message: {2}", code, detail, message);
        }
    }

    public partial class ResponseReceivedEventArgs : EventArgs
    {
        protected uint messageId;
        protected Exception exception;

        /// <summary>
        /// Sets the id through the protected setter and the error through the private one, so
        /// subclasses can change MessageId later but never Exception.
        /// </summary>
        public ResponseReceivedEventArgs(uint messageId, Exception exception)
        {
            this.MessageId = messageId;
            this.Exception = exception;
        }

        /// <summary>
        /// Used by the result-carrying constructors, so the args they build always have a null
        /// Exception.
        /// </summary>
        public ResponseReceivedEventArgs(uint messageId)
        {
            this.exception = null;
            this.MessageId = messageId;
        }

        public uint MessageId
        {
            get
            {
                return this.messageId;
            }
            protected set
            {
                this.messageId = value;
            }
        }

        public Exception Exception
        {
            get
            {
                return this.exception;
            }
            private set
            {
                this.exception = value;
            }
        }
    }

    /// <summary>
    /// Result is a two-level map: each outer string key leads to an inner map of string names to
    /// untyped values, which callers must cast.
    /// </summary>
    public class GetPropertyResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private Dictionary<String, Dictionary<String, object>> property;
        /// <summary>
        /// Result stays null here, so a handler should check Exception before reading Result.
        /// </summary>
        public GetPropertyResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }

        public GetPropertyResponseReceivedEventArgs(uint messageId, Dictionary<String, Dictionary<String, object>> result) : base(messageId)
        {
            this.Result = result;
        }

        public Dictionary<String, Dictionary<String, object>> Result
        {
            get
            {
                return property;
            }
            set
            {
                this.property = value;
            }
        }
    }

    public class GetCapabilityResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private Dictionary<string, Dictionary<string, object>> property;
        /// <summary>
        /// Takes the same steps as the property args above; on error only Exception is set and
        /// Result stays null.
        /// </summary>
        public GetCapabilityResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }

        public GetCapabilityResponseReceivedEventArgs(uint messageId, Dictionary<String, Dictionary<String, object>> result) : base(messageId)
        {
            this.Result = result;
        }

        public Dictionary<String, Dictionary<String, object>> Result
        {
            get
            {
                return property;
            }
            set
            {
                this.property = value;
            }
        }
    }

    /// <summary>
    /// Not a ResponseReceivedEventArgs, so it has no MessageId or Exception and cannot be matched
    /// to a request; it only exposes one flat name-to-value map.
    /// </summary>
    public class PropertyChangedNotifyReceivedEventArgs : EventArgs
    {
        private Dictionary<String, object> property;

        public PropertyChangedNotifyReceivedEventArgs()
        {
        }

        public Dictionary<String, object> Property
        {
            get
            {
                return property;
            }
            set
            {
                this.property = value;
            }
        }
    }
}

namespace NDCPWrapper.Storage
{
    public partial class GetClipListResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private List<string> clipList;
        public GetClipListResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        /// <summary>
        /// The setter is private, so only this class's own code can fill ClipList; with the error
        /// constructor it stays null.
        /// </summary>
        public List<string> ClipList { get { return clipList; } private set { clipList = value; } }
    }

    public partial class GetClipInfoResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private ClipInfo clipInfo;
        public GetClipInfoResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public ClipInfo ClipInfo { get { return clipInfo; } private set { clipInfo = value; } }
    }

    public partial class MountResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        /// <summary>
        /// Mount, UnMount and USBFormat args each report a single device id string.
        /// </summary>
        private string deviceId;
        public MountResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public string DeviceId { get { return deviceId; } private set { deviceId = value; } }
    }

    public partial class UnMountResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string deviceId;
        public UnMountResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public string DeviceId { get { return deviceId; } private set { deviceId = value; } }
    }

    public partial class USBFormatResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string deviceId;
        public USBFormatResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public string DeviceId { get { return deviceId; } private set { deviceId = value; } }
    }

    public partial class NewFolderResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string path;
        public NewFolderResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public string Path { get { return path; } private set { path = value; } }
    }
}

namespace NDCPWrapper.Transferer
{
    public partial class RetrievePartialFileResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        /// <summary>
        /// JobId and both file paths have private setters and are null after the error constructor.
        /// </summary>
        private string jobId;
        private string physicalFilePath;
        private string logicalFilePath;
        public RetrievePartialFileResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        public string JobId { get { return jobId; } private set { jobId = value; } }
        public string PhysicalFilePath { get { return physicalFilePath; } private set { physicalFilePath = value; } }
        public string LogicalFilePath { get { return logicalFilePath; } private set { logicalFilePath = value; } }
    }
}
