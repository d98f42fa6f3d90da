/*
 * The native side of TransfererObject: partial-file retrieval and job requests, the start and stop
 * answers, and release of the listener.
 */
using System;
using System.Collections.Generic;

namespace NDCPWrapper.Transferer
{
    public partial class TransfererObject
    {
        /// <summary>
        /// Retrieves the whole file.
        /// </summary>
        public unsafe uint RetrievePartialFile(string jobId, string fileName, string filePath, bool onSafix)
        {
            // Forwards to the same native call as the frame-range overload, with startFrame 0 and
            // frameCount -1.
            return Module1.TransfererRetrievePartialFile((ms.ndcp.transferer.Object*)this.object_impl_, jobId, fileName, filePath, 0, -1, onSafix);
        }

        /// <summary>
        /// Retrieves frameCount frames from startFrame on.
        /// </summary>
        public unsafe uint RetrievePartialFile(string jobId, string fileName, string filePath, int startFrame, int frameCount, bool onSafix)
        {
            // startFrame and frameCount are passed through without checks; any range validation is
            // left to the native call.
            return Module1.TransfererRetrievePartialFile((ms.ndcp.transferer.Object*)this.object_impl_, jobId, fileName, filePath, startFrame, frameCount, onSafix);
        }

        public unsafe uint CancelTransferJob(string jobId)
        {
            // Each job request casts the common pointer to the transferer native type and returns
            // the message id of the request.
            return Module1.TransfererCancelTransferJob((ms.ndcp.transferer.Object*)this.object_impl_, jobId);
        }

        public unsafe uint GetTransferJob(string jobId)
        {
            return Module1.TransfererGetTransferJob((ms.ndcp.transferer.Object*)this.object_impl_, jobId);
        }

        internal unsafe void RaiseStartResponseReceived(ms.ndcp.transferer.StartResponse* response)
        {
            // Start and stop answers hold only a message id or an error, so the shared
            // GetResponseEventArgs builds them and raise_ delivers them.
            this.raise_StartResponseReceived(this, this.GetResponseEventArgs((ms.ndcp.Response*)response));
        }

        internal unsafe void RaiseStopResponseReceived(ms.ndcp.transferer.StopResponse* response)
        {
            this.raise_StopResponseReceived(this, this.GetResponseEventArgs((ms.ndcp.Response*)response));
        }

        unsafe void ReleaseNative()
        {
            // The object's listener registration is cleared before the listener is deleted.
            // Nulling the field turns a second call into a no-op.
            if (this.listener != null)
            {
                Module1.RegisterObjectListener(this.object_impl_, null);
                Module1.DeleteListener(this.listener);
                this.listener = null;
            }
        }
    }
}
