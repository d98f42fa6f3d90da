/*
 * Stand-in for the native ms::ndcp::transferer object (types, listener slots, requests) and the
 * simulated file transferer behind it: partial-file retrieval jobs that can be read and cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class TransfererSim : DeviceObject
    {
        /// <summary>Jobs by id: file name, physical path, state.</summary>
        public Dictionary<string, List<string>> Jobs { get; } = new Dictionary<string, List<string>>();
        public bool Running { get; private set; } = true;

        public TransfererSim(string id) : base("Transferer", id, "0")
        {
            Properties["Status"] = Wire.Status("READY");
        }

        internal Reply Run(bool on)
        {
            Running = on;
            return Reply.Ok();
        }

        /// <summary>frameCount below 0 asks for the whole file.</summary>
        internal Reply RetrievePartialFile(string jobId, string fileName, string filePath, int startFrame, int frameCount, bool onSafix)
        {
            if (!Running)
                return Reply.Ok(("JobId", jobId)).WithError(Refuse(409, "transferer stopped"));
            if (Jobs.ContainsKey(jobId))
                return Reply.Ok(("JobId", jobId)).WithError(Refuse(409, "job exists: " + jobId));
            string physical = filePath.TrimEnd('/') + "/" + fileName;
            Jobs[jobId] = new List<string> { fileName, physical, "COMPLETED" };
            return Reply.Ok(("JobId", jobId), ("PhysicalFilePath", physical), ("LogicalFilePath", fileName));
        }

        internal Reply CancelTransferJob(string jobId)
        {
            if (!Jobs.ContainsKey(jobId))
                return Reply.Ok(("JobId", jobId)).WithError(Refuse(404, "no such job: " + jobId));
            Jobs[jobId][2] = "CANCELLED";
            return Reply.Ok(("JobId", jobId));
        }

        internal Reply GetTransferJob(string jobId)
        {
            if (!Jobs.ContainsKey(jobId))
                return Reply.Ok(("JobId", jobId)).WithError(Refuse(404, "no such job: " + jobId));
            return Reply.Ok(("JobId", jobId), ("JobDatas", Wire.List(Jobs[jobId])));
        }
    }
}
