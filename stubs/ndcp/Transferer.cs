/*
 * Stand-in for the native ms::ndcp::transferer object (types, listener slots, requests) and the
 * simulated file transferer behind it: partial-file retrieval jobs that copy a clip of the storage
 * to a folder of an external medium as time passes, reported as hex job records, and can be cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ms.ndcp.sim;

namespace ms.ndcp.transferer
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnStartResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnStopResponse = OnStartResponse + 1,
            OnRetrievePartialFileResponse = OnStartResponse + 2, OnCancelTransferJobResponse = OnStartResponse + 3,
            OnGetTransferJobResponse = OnStartResponse + 4, VtableSize = OnStartResponse + 5;
    }

    internal struct StartResponse { internal ms.ndcp.Response @base; }
    internal struct StopResponse { internal ms.ndcp.Response @base; }
    internal struct RetrievePartialFileResponse { internal ms.ndcp.Response @base; }
    internal struct CancelTransferJobResponse { internal ms.ndcp.Response @base; }
    internal struct GetTransferJobResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    static uint TransfererRequest(ms.ndcp.transferer.Object* o, int slot, Func<TransfererSim, Reply> request)
    {
        return Impl<SimObject>(o).Send(slot, d => request((TransfererSim)d));
    }

    /// <summary>transferer::Object::Start</summary>
    internal static uint GetTransfererState(ms.ndcp.transferer.Object* o) => TransfererRequest(o, ms.ndcp.transferer.ObjectListener.OnStartResponse, t => t.Run(true));
    /// <summary>transferer::Object::Stop</summary>
    internal static uint GetTransfererCount(ms.ndcp.transferer.Object* o) => TransfererRequest(o, ms.ndcp.transferer.ObjectListener.OnStopResponse, t => t.Run(false));
    internal static uint TransfererRetrievePartialFile(ms.ndcp.transferer.Object* o, string jobId, string fileName, string filePath, int startFrame, int frameCount, bool onSafix) => TransfererRequest(o, ms.ndcp.transferer.ObjectListener.OnRetrievePartialFileResponse, t => t.RetrievePartialFile(jobId, fileName, filePath, startFrame, frameCount, onSafix));
    internal static uint TransfererCancelTransferJob(ms.ndcp.transferer.Object* o, string jobId) => TransfererRequest(o, ms.ndcp.transferer.ObjectListener.OnCancelTransferJobResponse, t => t.CancelTransferJob(jobId));
    internal static uint TransfererGetTransferJob(ms.ndcp.transferer.Object* o, string jobId) => TransfererRequest(o, ms.ndcp.transferer.ObjectListener.OnGetTransferJobResponse, t => t.GetTransferJob(jobId));
}

namespace ms.ndcp.sim
{
    /// <summary>A device-side transfer job: a clip copied to a folder of an external medium.</summary>
    public class TransferJob
    {
        static readonly string[] Statuses = { "READY", "IN_PROGRESS", "COMPLETED", "CANCELLING", "CANCELLED", "ERROR" };

        public string JobId { get; set; }
        public string FileName { get; set; }
        public string PhysicalFilePath { get; set; }
        /// <summary>READY, IN_PROGRESS, COMPLETED, CANCELLING, CANCELLED or ERROR.</summary>
        public string Status { get; set; } = "READY";
        public string ServerName { get; set; } = "";
        public string IpAddress { get; set; } = "127.0.0.1";
        public string UserName { get; set; } = "";
        public long TotalSize { get; set; }
        public long TransferredSize { get; set; }
        public DateTime Requested { get; set; } = DateTime.Now;
        public DateTime Updated { get; set; } = DateTime.Now;
        public DateTime? Started { get; set; }
        public DateTime? Ended { get; set; }
        public string ErrorMessage { get; set; } = "";
        internal ExternalMedium Destination;
        internal string DestinationEntry;
        internal Dictionary<string, object> Source;
        internal DateTime AdvancedAt;

        public bool Active { get { return Status == "READY" || Status == "IN_PROGRESS"; } }

        /// <summary>
        /// The job as the device reports it: an 816-byte record as hex text. Byte 32 direction
        /// mode, 33 job-id mode, 48 job id (36), 96 destination type, 97 address type, 112 server
        /// name (16), 144 address (16), 176 user (32), 208 full path (256), 480 file name (64),
        /// 560 status, 576 total and 584 transferred size (8 each, little-endian), 592 request,
        /// status-update, start and end times (20 each, "yyyy-MM-dd HH:mm:ss"), 688 error (128).
        /// </summary>
        public string Record()
        {
            Func<DateTime?, string> time = t => t.HasValue ? t.Value.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : "";
            byte[] r = UrmSeriesSim.Record(816, (48, 36, JobId), (112, 16, ServerName), (144, 16, IpAddress), (176, 32, UserName),
                (208, 256, PhysicalFilePath), (480, 64, FileName), (592, 20, time(Requested)), (612, 20, time(Updated)),
                (632, 20, time(Started)), (652, 20, time(Ended)), (688, 128, ErrorMessage));
            r[96] = 1;
            r[560] = (byte)Array.IndexOf(Statuses, Status);
            BitConverter.TryWriteBytes(new Span<byte>(r, 576, 8), TotalSize);
            BitConverter.TryWriteBytes(new Span<byte>(r, 584, 8), TransferredSize);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(r, 576, 8);
                Array.Reverse(r, 584, 8);
            }
            return Convert.ToHexString(r);
        }
    }

    public class TransfererSim : DeviceObject
    {
        public Dictionary<string, TransferJob> Jobs { get; } = new Dictionary<string, TransferJob>();
        public bool Running { get; private set; } = true;
        /// <summary>How fast jobs copy; they advance every tenth of a second while the transferer runs.</summary>
        public long BytesPerSecond { get; set; } = 20000000;
        Timer timer;

        public TransfererSim(string id) : base("Transferer", id, "0")
        {
            Properties["Status"] = Wire.Status("READY");
        }

        internal Reply Run(bool on)
        {
            Running = on;
            return Reply.Ok();
        }

        Reply Refuse(string jobId, int code, string message)
        {
            return Reply.Ok(("JobId", jobId)).WithError(Refuse(code, message));
        }

        /// <summary>
        /// Starts copying a clip of the storage (frameCount frames from startFrame, or the whole
        /// clip when frameCount is 0 or less) into an existing folder of a mounted medium.
        /// </summary>
        internal Reply RetrievePartialFile(string jobId, string fileName, string filePath, int startFrame, int frameCount, bool onSafix)
        {
            StorageSim storage = Device.Find<StorageSim>();
            string name = fileName.TrimStart('/');
            Dictionary<string, object> clip;
            ExternalMedium medium;
            string folder;
            if (Jobs.ContainsKey(jobId))
                return Refuse(jobId, 409, "job exists: " + jobId);
            if (storage == null || !storage.Clips.TryGetValue(name, out clip))
                return Refuse(jobId, 404, "no such clip: " + fileName);
            if (!storage.Locate(filePath, out medium, out folder) || !medium.IsFolder(folder))
                return Reply.Ok(("JobId", jobId)).WithError(storage.NoSuchPath(filePath));
            string entry = folder == "" ? name : folder + "/" + name;
            if (medium.Entries.ContainsKey(entry) || Jobs.Values.Any(j => j.Active && j.Destination == medium && j.DestinationEntry == entry))
                return Refuse(jobId, 409, "xxxx Destination file exist.");
            long duration = (long)clip["Duration"], size = (long)clip["FileSize"];
            if (frameCount > 0 && (startFrame < 0 || startFrame >= duration))
                return Refuse(jobId, 416, "frames outside the clip: " + startFrame);
            TransferJob job = new TransferJob
            {
                JobId = jobId, FileName = name, PhysicalFilePath = filePath.TrimEnd('/') + "/" + name, ServerName = medium.Name,
                TotalSize = frameCount > 0 ? size * Math.Min(frameCount, duration - startFrame) / Math.Max(1, duration) : size,
                Destination = medium, DestinationEntry = entry, Source = clip, AdvancedAt = DateTime.Now,
            };
            if (Running)
            {
                job.Status = "IN_PROGRESS";
                job.Started = job.Requested;
            }
            Jobs[jobId] = job;
            if (timer == null)
                timer = new Timer(Advance);
            timer.Change(100, 100);
            return Reply.Ok(("JobId", jobId), ("PhysicalFilePath", job.PhysicalFilePath), ("LogicalFilePath", name));
        }

        /// <summary>Moves the running jobs on; a finished copy appears at its destination.</summary>
        void Advance(object state)
        {
            lock (Device.Sync)
            {
                DateTime now = DateTime.Now;
                List<TransferJob> active = Jobs.Values.Where(j => j.Active).ToList();
                foreach (TransferJob job in active)
                {
                    double seconds = (now - job.AdvancedAt).TotalSeconds;
                    job.AdvancedAt = now;
                    if (!Running)
                        continue;
                    if (job.Status == "READY")
                    {
                        job.Status = "IN_PROGRESS";
                        job.Started = job.Updated = now;
                    }
                    if (!job.Destination.Mounted)
                    {
                        job.Status = "ERROR";
                        job.ErrorMessage = "destination not mounted";
                        job.Updated = now;
                        continue;
                    }
                    job.TransferredSize = Math.Min(job.TotalSize, job.TransferredSize + (long)(BytesPerSecond * seconds));
                    if (job.TransferredSize < job.TotalSize)
                        continue;
                    Dictionary<string, object> copy = new Dictionary<string, object>(job.Source);
                    copy["FileSize"] = job.TotalSize;
                    copy["ModifyDatetime"] = Wire.Datetime(now);
                    job.Destination.Entries[job.DestinationEntry] = copy;
                    job.Status = "COMPLETED";
                    job.Ended = job.Updated = now;
                }
                if (!Jobs.Values.Any(j => j.Active))
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        internal Reply CancelTransferJob(string jobId)
        {
            TransferJob job;
            if (!Jobs.TryGetValue(jobId, out job))
                return Refuse(jobId, 404, "no such job: " + jobId);
            if (!job.Active)
                return Refuse(jobId, 409, "job finished: " + job.Status);
            job.Status = "CANCELLED";
            job.Updated = DateTime.Now;
            return Reply.Ok(("JobId", jobId));
        }

        internal Reply GetTransferJob(string jobId)
        {
            TransferJob job;
            if (!Jobs.TryGetValue(jobId, out job))
                return Refuse(jobId, 404, "no such job: " + jobId);
            return Reply.Ok(("JobId", jobId), ("JobDatas", Wire.List(new object[] { job.Record() })));
        }
    }
}
