/*
 * Sends partial-file retrievals, transfer-job queries and cancellations through the first
 * Transferer object, and turns their responses into events. Commands return at once. Each response
 * handler finds the sender's index in transferObjectList, logs any error and raises the matching
 * completion event on a thread-pool task, attaching the exception when the device reported one.
 */
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Rp;
using NDCPWrapper.Sdi;
using NDCPWrapper.Transferer;
using NDCPWrapper.Storage;
using NDCPWrapper.Sys;
using NDCPWrapper.Type;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Utility;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Events

        /// <summary>
        /// Raised for every retrieve response, with the job id and the physical and logical file
        /// paths from the response.
        /// </summary>
        public event EventHandler<RetrievePartialFileCompletedEventArgs> RetrievePartialFileCompleted;
        /// <summary>
        /// Raised for every job query response; on error the job data is null.
        /// </summary>
        public event EventHandler<GetTransferJobCompletedEventArgs> GetTransferJobCompleted;
        /// <summary>
        /// Raised for every cancel response, with the job id from the response.
        /// </summary>
        public event EventHandler<CancelTransferJobCompletedEventArgs> CancelTransferJobCompleted;

        #endregion Events

        /// <summary>
        /// Always uses the first Transferer, so it throws ArgumentOutOfRangeException when none
        /// exists. Returns true when the wrapper's return value is nonzero; the result arrives as
        /// RetrievePartialFileCompleted.
        /// </summary>
        public bool RetrievePartialFileAsync(string jobId, string fileName, string filePath, bool onSafix)
        {
            if (transferObjectList[0].RetrievePartialFile(jobId, fileName, filePath, onSafix) != 0) return true;
            return false;

        }

        /// <summary>
        /// Same as the other overload, limited to frameCount frames starting at startFrame.
        /// </summary>
        public bool RetrievePartialFileAsync(string jobId, string fileName, string filePath, int startFrame, int frameCount, bool onSafix = false)
        {
            if (transferObjectList[0].RetrievePartialFile(jobId, fileName, filePath, startFrame, frameCount, onSafix) != 0) return true;
            return false;
        }

        /// <summary>
        /// Returns false without sending anything when there is no Transferer; true means only that
        /// the request was sent, and the outcome arrives as CancelTransferJobCompleted.
        /// </summary>
        public bool CancelTransferJobAsync(string jobId)
        {
            if (transferObjectList.Count == 0) return false;
            transferObjectList[0].CancelTransferJob(jobId);
            return true;
        }


        /// <summary>
        /// Blocks the calling thread for one second before sending, then returns silently if there
        /// is no Transferer; the job data arrives as GetTransferJobCompleted.
        /// </summary>
        public void GetTransferJobAsync(string jobId)
        {
            Thread.Sleep(1000);
            if (transferObjectList.Count == 0) return;
            transferObjectList[0].GetTransferJob(jobId);
        }

        /// <summary>
        /// Wraps one Transferer object and appends it; the first one created is the only one that
        /// commands use.
        /// </summary>
        private void CreateTransferObject(string id)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            TransfererObject obj = Connection.CreateTransfererObject(id);

            obj.InitializeListener();
            obj.RetrievePartialFileResponseReceived += OnRetrievePartialFile;
            obj.GetTransferJobResponseReceived += OnGetTransferJob;
            obj.CancelTransferJobResponseReceived += OnCancelTransferJob;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;

            Logger.WriteCommand("TransferObject.Subscribe(), ServerId: {0}", ServerId);
            obj.Subscribe();

            transferObjectList.Add(obj);

        }

        /// <summary>
        /// Walks the list from the end so removal does not shift unvisited items; an
        /// InvalidOperationException from Dispose is logged and the loop continues, and no
        /// Connection delete call is made.
        /// </summary>
        private void DeleteAllTransferObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            for (int i = transferObjectList.Count - 1; i > -1; i--)
            {
                TransfererObject obj = transferObjectList[i];
                obj.RetrievePartialFileResponseReceived -= OnRetrievePartialFile;
                obj.GetTransferJobResponseReceived -= OnGetTransferJob;
                obj.CancelTransferJobResponseReceived -= OnCancelTransferJob;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;

                transferObjectList.Remove(obj);
                try
                {
                    obj.Dispose();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// transferId is the sender's index in transferObjectList; senders not in the list are
        /// ignored.
        /// </summary>
        private void OnRetrievePartialFile(object sender, RetrievePartialFileResponseReceivedEventArgs e)
        {
            if (sender is TransfererObject)
            {
                string id = (sender as TransfererObject).Id;
                int transferId = transferObjectList.FindIndex(o => o.Id == id);
                if (transferId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, transferId, e.Exception);
                    OnRetrievePartialFileCompleted(transferId, e.JobId, e.PhysicalFilePath, e.LogicalFilePath, e.Exception);
                }
            }
        }

        /// <summary>
        /// The serverId parameter receives the Transferer index and is only logged; the event
        /// carries this server's ServerId.
        /// </summary>
        private void OnRetrievePartialFileCompleted(int serverId, string jobID, string physicalFilePath, string logicalFilePath, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteInfo("RetrievePartialFileCompleted! ServerId: {0}, storageId: {1}, jobID: {2}", ServerId, serverId, jobID);
            EventHandler<RetrievePartialFileCompletedEventArgs> handler = RetrievePartialFileCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    RetrievePartialFileCompletedEventArgs e = exception == null ? new RetrievePartialFileCompletedEventArgs(ServerId, jobID, physicalFilePath, logicalFilePath) : new RetrievePartialFileCompletedEventArgs(ServerId, jobID, physicalFilePath, logicalFilePath, exception);
                    handler(this, e);
                });
            }
        }

        private void OnGetTransferJob(object sender, GetTransferJobResponseReceivedEventArgs e)
        {
            Logger.WriteInfo("get transferjobresponse!");
            if (sender is TransfererObject)
            {
                string id = (sender as TransfererObject).Id;
                int transferId = transferObjectList.FindIndex(o => o.Id == id);
                if (transferId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, transferId, e.Exception);
                    OnGetTransferJobCompleted(transferId,e.Exception, e.JobId, e.JobDatas);
                }
            }
        }

        /// <summary>
        /// On error, the event is built with null job data, whatever the response held.
        /// </summary>
        private void OnGetTransferJobCompleted(int serverId, NDCPWrapper.Exception exception = null, string jobID = null, List<string> jobDatas = null)
        {
            Logger.WriteInfo("GetTransferJobCompleted! ServerId: {0}, storageId: {1}, jobID: {2}", ServerId, serverId, jobID);
            EventHandler<GetTransferJobCompletedEventArgs> handler = GetTransferJobCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    GetTransferJobCompletedEventArgs e = exception == null ? new GetTransferJobCompletedEventArgs(ServerId, jobID, jobDatas) : new GetTransferJobCompletedEventArgs(ServerId, jobID, null, exception);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Handles a cancel response the same way and passes on the job id from the response.
        /// </summary>
        private void OnCancelTransferJob(object sender, CancelTransferJobResponseReceivedEventArgs e)
        {
            if (sender is TransfererObject)
            {
                string id = (sender as TransfererObject).Id;
                int transferId = transferObjectList.FindIndex(o => o.Id == id);
                if (transferId != -1)
                {
                    if (e == null)
                    {
                        Logger.WriteInfo("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(id, transferId, e.Exception);
                    OnCancelTransferJobCompleted(transferId,e.Exception, e.JobId);
                }
            }
        }

        /// <summary>
        /// serverId receives the Transferer index and only reaches the log.
        /// </summary>
        private void OnCancelTransferJobCompleted(int serverId, NDCPWrapper.Exception exception = null, string jobID = null)
        {
            Logger.WriteInfo("CancelTransferJobCompleted! ServerId: {0}, storageId: {1}, jobID: {2}", ServerId, serverId, jobID);
            EventHandler<CancelTransferJobCompletedEventArgs> handler = CancelTransferJobCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    CancelTransferJobCompletedEventArgs e = exception == null ? new CancelTransferJobCompletedEventArgs(ServerId, jobID) : new CancelTransferJobCompletedEventArgs(ServerId, jobID, exception);
                    handler(this, e);
                });
            }
        }
    }
}
