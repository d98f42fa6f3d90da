/*
 * Event arguments built from native responses: the constructors that read an answer's message id
 * and values, and the argument classes of the answers that had none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDCPWrapper.Type;

namespace NDCPWrapper
{
    public partial class ResponseReceivedEventArgs
    {
        /// <summary>
        /// Reads one named value from a native response; any native response pointer converts
        /// implicitly to void*, so this one helper serves every typed response below. It is
        /// reinterpreted as ms.ndcp.Response* for the module call, and the object comes back
        /// unconverted, so each caller casts or converts it.
        /// </summary>
        internal static unsafe object Value(void* response, string name)
        {
            return Module1.GetResponseValue((ms.ndcp.Response*)response, name);
        }

        /// <summary>
        /// This is static so constructors can call it inside their base(...) initializer, where
        /// instance members are not yet available; that is how each constructor below passes the
        /// native message id to the base class.
        /// </summary>
        internal static unsafe uint MessageIdOf(void* response)
        {
            return Module1.GetMessageId((ms.ndcp.Response*)response);
        }

        /// <summary>
        /// Turns a sequence value into a new List&lt;string&gt;, or returns null when the value is
        /// null.
        /// </summary>
        internal static unsafe List<string> Strings(void* response, string name)
        {
            object value = Value(response, name);
            // The cast to IEnumerable<object> throws if the value is not such a sequence, and each
            // element must be a string or null, else the cast in Select throws; a value holding
            // two strings, for example, yields a two-item list in the same order.
            return value == null ? null : ((IEnumerable<object>)value).Select(x => (string)x).ToList();
        }
    }

    /// <summary>
    /// Carries the RemainingTime answer; the public constructor builds an args object from an id
    /// and exception with no value read, leaving RemainingTime at 0.
    /// </summary>
    public class GetRemainingTimeReceivedEventArgs : ResponseReceivedEventArgs
    {
        private int remainingTime;
        public GetRemainingTimeReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetRemainingTimeReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            // Convert.ToInt32 maps a null value to 0, parses a numeric string, and throws
            // OverflowException for a number outside the int range.
            this.RemainingTime = Convert.ToInt32(Value(response, "RemainingTime"));
        }
        public int RemainingTime { get { return remainingTime; } private set { remainingTime = value; } }
    }
}

namespace NDCPWrapper.Storage
{
    public partial class GetClipListResponseReceivedEventArgs
    {
        /// <summary>
        /// Takes the typed storage response, which converts implicitly to void* for the shared
        /// helpers, and fills ClipList from it.
        /// </summary>
        internal unsafe GetClipListResponseReceivedEventArgs(ms.ndcp.storage.GetClipListResponse* response) : base(MessageIdOf(response))
        {
            this.ClipList = Strings(response, "ClipList");
        }
    }

    public partial class GetClipInfoResponseReceivedEventArgs
    {
        internal unsafe GetClipInfoResponseReceivedEventArgs(ms.ndcp.storage.GetClipInfoResponse* response) : base(MessageIdOf(response))
        {
            // A value that is not a Dictionary<string, object> makes this cast throw; a null value
            // passes null on to ClipInfo.From.
            this.ClipInfo = ClipInfo.From((Dictionary<string, object>)Value(response, "ClipInfo"));
        }
    }

    public partial class MountResponseReceivedEventArgs
    {
        /// <summary>
        /// The direct (string) cast yields null for a null value and throws InvalidCastException
        /// for a non-string; the UnMount, USBFormat and NewFolder constructors below read their
        /// single string the same way.
        /// </summary>
        internal unsafe MountResponseReceivedEventArgs(ms.ndcp.storage.MountResponse* response) : base(MessageIdOf(response))
        {
            this.DeviceId = (string)Value(response, "DeviceId");
        }
    }

    public partial class UnMountResponseReceivedEventArgs
    {
        internal unsafe UnMountResponseReceivedEventArgs(ms.ndcp.storage.UnMountResponse* response) : base(MessageIdOf(response))
        {
            this.DeviceId = (string)Value(response, "DeviceId");
        }
    }

    public partial class USBFormatResponseReceivedEventArgs
    {
        internal unsafe USBFormatResponseReceivedEventArgs(ms.ndcp.storage.USBFormatResponse* response) : base(MessageIdOf(response))
        {
            this.DeviceId = (string)Value(response, "DeviceId");
        }
    }

    public partial class NewFolderResponseReceivedEventArgs
    {
        internal unsafe NewFolderResponseReceivedEventArgs(ms.ndcp.storage.NewFolderResponse* response) : base(MessageIdOf(response))
        {
            this.Path = (string)Value(response, "Path");
        }
    }
}

namespace NDCPWrapper.Transferer
{
    public partial class RetrievePartialFileResponseReceivedEventArgs
    {
        /// <summary>
        /// Success path: the message id comes from the native response itself.
        /// </summary>
        internal unsafe RetrievePartialFileResponseReceivedEventArgs(ms.ndcp.transferer.RetrievePartialFileResponse* response) : base(MessageIdOf(response))
        {
            Read(response);
        }

        /// <summary>
        /// Error path: the caller supplies the id and exception, but the response is still read, so
        /// the three paths are filled on both paths.
        /// </summary>
        internal unsafe RetrievePartialFileResponseReceivedEventArgs(uint messageId, Exception exception, ms.ndcp.transferer.RetrievePartialFileResponse* response) : base(messageId, exception)
        {
            Read(response);
        }

        /// <summary>
        /// Shared by both constructors so they fill the same three properties from identically
        /// named values.
        /// </summary>
        private unsafe void Read(ms.ndcp.transferer.RetrievePartialFileResponse* response)
        {
            this.JobId = (string)Value(response, "JobId");
            this.PhysicalFilePath = (string)Value(response, "PhysicalFilePath");
            this.LogicalFilePath = (string)Value(response, "LogicalFilePath");
        }
    }

    /// <summary>
    /// Carries the JobId of a cancel answer; with only an id and exception, JobId stays null.
    /// </summary>
    public class CancelTransferJobResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string jobId;
        public CancelTransferJobResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe CancelTransferJobResponseReceivedEventArgs(ms.ndcp.transferer.CancelTransferJobResponse* response) : base(MessageIdOf(response))
        {
            this.JobId = (string)Value(response, "JobId");
        }
        /// <summary>
        /// Unlike the id-and-exception constructor, this one also reads JobId from the native
        /// response alongside the caller's exception.
        /// </summary>
        internal unsafe CancelTransferJobResponseReceivedEventArgs(uint messageId, Exception exception, ms.ndcp.transferer.CancelTransferJobResponse* response) : base(messageId, exception)
        {
            this.JobId = (string)Value(response, "JobId");
        }
        public string JobId { get { return jobId; } private set { jobId = value; } }
    }

    /// <summary>
    /// Carries a job id and its list of job data strings.
    /// </summary>
    public class GetTransferJobResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string jobId;
        private List<string> jobDatas;
        public GetTransferJobResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetTransferJobResponseReceivedEventArgs(ms.ndcp.transferer.GetTransferJobResponse* response) : base(MessageIdOf(response))
        {
            this.JobId = (string)Value(response, "JobId");
            // Strings returns null when the response has no value under JobDatas, so callers must
            // handle a null list.
            this.JobDatas = Strings(response, "JobDatas");
        }
        /// <summary>
        /// Only JobId is read here, so JobDatas stays null on this path even if the response holds
        /// it.
        /// </summary>
        internal unsafe GetTransferJobResponseReceivedEventArgs(uint messageId, Exception exception, ms.ndcp.transferer.GetTransferJobResponse* response) : base(messageId, exception)
        {
            this.JobId = (string)Value(response, "JobId");
        }
        public string JobId { get { return jobId; } private set { jobId = value; } }
        public List<string> JobDatas { get { return jobDatas; } private set { jobDatas = value; } }
    }
}

namespace NDCPWrapper.PWS4000Series
{
    /// <summary>
    /// Same name as the storage class but in its own namespace; it takes the base ms.ndcp.Response*
    /// and reads ClipList through Strings, so a null value leaves ClipList null.
    /// </summary>
    public class GetClipListResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private List<string> clipList;
        public GetClipListResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetClipListResponseReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.ClipList = Strings(response, "ClipList");
        }
        public List<string> ClipList { get { return clipList; } private set { clipList = value; } }
    }
}

namespace NDCPWrapper.UrmSeries
{
    /// <summary>
    /// Mirrors the PWS4000Series class: ClipList is read from a base response pointer through
    /// Strings.
    /// </summary>
    public class GetClipListResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private List<string> clipList;
        public GetClipListResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetClipListResponseReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.ClipList = Strings(response, "ClipList");
        }
        public List<string> ClipList { get { return clipList; } private set { clipList = value; } }
    }

    /// <summary>
    /// Has no constructor without a response pointer, so every instance reads DirectoryPath from a
    /// native response.
    /// </summary>
    public class GetExternalClipListResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private List<string> clipList;
        private string directoryPath;
        /// <summary>
        /// Error path: only DirectoryPath is read, so ClipList stays null.
        /// </summary>
        internal unsafe GetExternalClipListResponseReceivedEventArgs(uint messageId, Exception exception, ms.ndcp.Response* response) : base(messageId, exception)
        {
            this.DirectoryPath = (string)Value(response, "DirectoryPath");
        }
        internal unsafe GetExternalClipListResponseReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.DirectoryPath = (string)Value(response, "DirectoryPath");
            this.ClipList = Strings(response, "ClipList");
        }
        public List<string> ClipList { get { return clipList; } private set { clipList = value; } }
        public string DirectoryPath { get { return directoryPath; } private set { directoryPath = value; } }
    }

    /// <summary>
    /// Holds the CcuBasicConfigData string exactly as returned, with no parsing; a null value
    /// leaves it null.
    /// </summary>
    public class GetCcuBasicConfigReceivedEventArgs : ResponseReceivedEventArgs
    {
        private string ccuBasicConfigData;
        public GetCcuBasicConfigReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetCcuBasicConfigReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.CcuBasicConfigData = (string)Value(response, "CcuBasicConfigData");
        }
        public string CcuBasicConfigData { get { return ccuBasicConfigData; } private set { ccuBasicConfigData = value; } }
    }

    /// <summary>
    /// The ConfigList value must be a sequence of strings, per the rules of Strings; null gives a
    /// null list.
    /// </summary>
    public class GetNasTransferDestPathConfigReceivedEventArgs : ResponseReceivedEventArgs
    {
        private List<string> configList;
        public GetNasTransferDestPathConfigReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        internal unsafe GetNasTransferDestPathConfigReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.ConfigList = Strings(response, "ConfigList");
        }
        public List<string> ConfigList { get { return configList; } private set { configList = value; } }
    }

    /// <summary>
    /// Holds five storage flags and three alias names read from one response; the id-and-exception
    /// constructor leaves the flags false and the names null.
    /// </summary>
    public class GetWarningResponseReceivedEventArgs : ResponseReceivedEventArgs
    {
        private bool externalStorage1;
        private bool externalStorage2;
        private bool nasStorage1;
        private bool nasStorage2;
        private bool nasStorage3;
        private string nasAliasName1;
        private string nasAliasName2;
        private string nasAliasName3;
        public GetWarningResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }
        /// <summary>
        /// Convert.ToBoolean maps a null value to false and parses "True" or "False" strings, while
        /// any other string throws FormatException, so one bad flag aborts construction.
        /// </summary>
        internal unsafe GetWarningResponseReceivedEventArgs(ms.ndcp.Response* response) : base(MessageIdOf(response))
        {
            this.ExternalStorage1 = Convert.ToBoolean(Value(response, "ExternalStorage1"));
            this.ExternalStorage2 = Convert.ToBoolean(Value(response, "ExternalStorage2"));
            this.NasStorage1 = Convert.ToBoolean(Value(response, "NasStorage1"));
            this.NasStorage2 = Convert.ToBoolean(Value(response, "NasStorage2"));
            this.NasStorage3 = Convert.ToBoolean(Value(response, "NasStorage3"));
            // The alias names use direct casts, so unlike the flags a missing name stays null
            // instead of taking a default.
            this.NasAliasName1 = (string)Value(response, "NasAliasName1");
            this.NasAliasName2 = (string)Value(response, "NasAliasName2");
            this.NasAliasName3 = (string)Value(response, "NasAliasName3");
        }
        public bool ExternalStorage1 { get { return externalStorage1; } private set { externalStorage1 = value; } }
        public bool ExternalStorage2 { get { return externalStorage2; } private set { externalStorage2 = value; } }
        public bool NasStorage1 { get { return nasStorage1; } private set { nasStorage1 = value; } }
        public bool NasStorage2 { get { return nasStorage2; } private set { nasStorage2 = value; } }
        public bool NasStorage3 { get { return nasStorage3; } private set { nasStorage3 = value; } }
        public string NasAliasName1 { get { return nasAliasName1; } private set { nasAliasName1 = value; } }
        public string NasAliasName2 { get { return nasAliasName2; } private set { nasAliasName2 = value; } }
        public string NasAliasName3 { get { return nasAliasName3; } private set { nasAliasName3 = value; } }
    }
}
