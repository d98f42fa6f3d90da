/*
 * The native side of StorageObject: clip and device requests, the answers that had no Raise
 * method, and release of the listener.
 */
namespace NDCPWrapper.Storage
{
    using System;

    public unsafe partial class StorageObject
    {
        /// <summary>
        /// Each request casts the common pointer to the storage native type and returns the message
        /// id of the request.
        /// </summary>
        public uint GetClipList ()
        {
            return Module1.StorageGetClipList ((ms.ndcp.storage.Object*)object_impl_);
        }

        public uint GetClipInfo (string clipName)
        {
            return Module1.StorageGetClipInfo ((ms.ndcp.storage.Object*)object_impl_, clipName);
        }

        public uint Delete (string clipName)
        {
            return Module1.StorageDelete ((ms.ndcp.storage.Object*)object_impl_, clipName);
        }

        public uint Rename (string clipName, string newClipName)
        {
            return Module1.StorageRename ((ms.ndcp.storage.Object*)object_impl_, clipName, newClipName);
        }

        /// <summary>
        /// The answers to Mount, UnMount, USBFormat and NewFolder can be built from
        /// ErrorResponseReceivedEventArgs through its implicit conversions, which copy MessageId
        /// and Exception.
        /// </summary>
        public uint Mount (string deviceId)
        {
            return Module1.StorageMount ((ms.ndcp.storage.Object*)object_impl_, deviceId);
        }

        public uint UnMount (string deviceId)
        {
            return Module1.StorageUnMount ((ms.ndcp.storage.Object*)object_impl_, deviceId);
        }

        public uint USBFormat (string deviceId)
        {
            return Module1.StorageUSBFormat ((ms.ndcp.storage.Object*)object_impl_, deviceId);
        }

        public uint NewFolder (string path)
        {
            return Module1.StorageNewFolder ((ms.ndcp.storage.Object*)object_impl_, path);
        }

        internal void RaiseGetClipListResponseReceived (ms.ndcp.storage.GetClipListResponse* response)
        {
            // The handler is copied to a local before the null check, so a concurrent unsubscribe
            // cannot make the invocation fail.
            EventHandler<GetClipListResponseReceivedEventArgs> handler = GetClipListResponseReceived;
            GetClipListResponseReceivedEventArgs eventArg;
            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                // GetErrorEventArgs gives the common type. Its MessageId and Exception are copied
                // into the clip-list arguments the handler expects.
                ResponseReceivedEventArgs error = GetErrorEventArgs ((ms.ndcp.Response*)response);
                eventArg = new GetClipListResponseReceivedEventArgs (error.MessageId, error.Exception);
            }
            else
            {
                // The typed storage pointer is passed without a cast; this constructor reads the
                // clip list from it.
                eventArg = new GetClipListResponseReceivedEventArgs (response);
            }
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseGetClipInfoResponseReceived (ms.ndcp.storage.GetClipInfoResponse* response)
        {
            // Same pattern as the clip-list answer, but with the clip-info argument type.
            EventHandler<GetClipInfoResponseReceivedEventArgs> handler = GetClipInfoResponseReceived;
            GetClipInfoResponseReceivedEventArgs eventArg;
            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                ResponseReceivedEventArgs error = GetErrorEventArgs ((ms.ndcp.Response*)response);
                eventArg = new GetClipInfoResponseReceivedEventArgs (error.MessageId, error.Exception);
            }
            else
            {
                eventArg = new GetClipInfoResponseReceivedEventArgs (response);
            }
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseDeleteResponseReceived (ms.ndcp.storage.DeleteResponse* response)
        {
            // A Delete answer holds only a message id or an error, so the shared
            // GetResponseEventArgs builds its arguments.
            EventHandler<ResponseReceivedEventArgs> handler = DeleteResponseReceived;
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseRenameResponseReceived (ms.ndcp.storage.RenameResponse* response)
        {
            // Rename is handled the same way as Delete.
            EventHandler<ResponseReceivedEventArgs> handler = RenameResponseReceived;
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        private void DisposeManaged ()
        {
            // Logs, then takes the same release path as the unmanaged disposal.
            Utils.DebugLogger.WriteLine ();
            DisposeUnmanaged ();
        }

        private void DisposeUnmanaged ()
        {
            // The object is unregistered before the listener is deleted. The field is then set to
            // null, so a second call skips the block.
            if (listener != null)
            {
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }
    }
}
