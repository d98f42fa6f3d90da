/*
 * Wraps a native storage object and exposes its responses to format, clip list, clip info, rename,
 * delete, thumbnail, mount, unmount, USB format and new-folder requests as .NET events.
 * InitializeListener must run after construction to create a native listener bound to this
 * instance and register it with the base class. Each Raise method here takes a native response
 * pointer and checks it with IsResponseSuccessful. It then builds either error arguments through
 * GetErrorEventArgs or type-specific arguments from the pointer, and invokes the matching event if
 * anyone has subscribed. Both Dispose paths finish in the base Dispose.
 */
using ms.ndcp;
namespace NDCPWrapper.Storage
{
    using System;
    using NDCPWrapper.Utils;

    public unsafe partial class StorageObject : NDCPWrapper.Object
    {
        public StorageObject (ms.ndcp.storage.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
            Utils.DebugLogger.WriteLine ();
        }

        public event EventHandler<ResponseReceivedEventArgs> FormatResponseReceived;
        public event EventHandler<GetClipListResponseReceivedEventArgs> GetClipListResponseReceived;
        public event EventHandler<GetClipInfoResponseReceivedEventArgs> GetClipInfoResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> RenameResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> DeleteResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> GetThumbnailResponseReceived;
        public event EventHandler<MountResponseReceivedEventArgs> MountResponseReceived;
        public event EventHandler<UnMountResponseReceivedEventArgs> UnMountResponseReceived;
        public event EventHandler<USBFormatResponseReceivedEventArgs> USBFormatResponseReceived;
        public event EventHandler<NewFolderResponseReceivedEventArgs> NewFolderResponseReceived;

        private StorageObjectListener* listener;

        public void InitializeListener ()
        {
            // The 16-byte block is allocated natively; if SetStorageObjectListener throws, the
            // finally below frees it, while on success it becomes the listener kept in the field.
            StorageObjectListener* allocated = (StorageObjectListener*)Module1.AllocateBlock (16ul);
            StorageObjectListener* created = null;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetStorageObjectListener (allocated, this);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    Module1.delete ((void*)allocated, 16ul);
                }
            }
            listener = created;
            base.InitializeListener ((ms.ndcp.ObjectListener*)listener);
        }	   

        internal void RaiseMountResponseReceived (ms.ndcp.storage.MountResponse* response)
        {
            // Copying the event to a local before the null check means that a handler removed on
            // another thread between the check and the call cannot cause a NullReferenceException.
            EventHandler<MountResponseReceivedEventArgs> handler = MountResponseReceived;

            MountResponseReceivedEventArgs eventArg;
            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                eventArg = GetErrorEventArgs((ms.ndcp.Response*)response);
            }
            else
            {
                eventArg = new MountResponseReceivedEventArgs (response);
            }
            // Arguments are built even when there are no subscribers; they are simply dropped when
            // handler is null.
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }
        /// <summary>
        /// Same flow as RaiseMountResponseReceived: a native unmount response becomes
        /// UnMountResponseReceivedEventArgs, or error arguments from GetErrorEventArgs, and is sent
        /// to UnMountResponseReceived subscribers.
        /// </summary>
        internal void RaiseUnMountResponseReceived (ms.ndcp.storage.UnMountResponse* response)
        {
            EventHandler<UnMountResponseReceivedEventArgs> handler = UnMountResponseReceived;
            UnMountResponseReceivedEventArgs eventArg;

            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                eventArg = GetErrorEventArgs((ms.ndcp.Response*)response);
            }
            else
            {
                eventArg = new UnMountResponseReceivedEventArgs (response);
            }

            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseUSBFormatResponseReceived (ms.ndcp.storage.USBFormatResponse* response)
        {
            EventHandler<USBFormatResponseReceivedEventArgs> handler = USBFormatResponseReceived;
            USBFormatResponseReceivedEventArgs eventArg;

            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                eventArg = GetErrorEventArgs((ms.ndcp.Response*)response);
            }
            else
            {
                eventArg = new USBFormatResponseReceivedEventArgs (response);
            }

            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        /// <summary>
        /// Follows the same flow for new-folder responses; GetErrorEventArgs must produce something
        /// assignable to each of the four argument types used by the Raise methods here.
        /// </summary>
        internal void RaiseNewFolderResponseReceived (ms.ndcp.storage.NewFolderResponse* response)
        {
            EventHandler<NewFolderResponseReceivedEventArgs> handler = NewFolderResponseReceived;
            NewFolderResponseReceivedEventArgs eventArg;

            if (Module1.IsResponseSuccessful ((ms.ndcp.Response*)response))
            {
                eventArg = GetErrorEventArgs((ms.ndcp.Response*)response);
            }
            else
            {
                eventArg = new NewFolderResponseReceivedEventArgs (response);
            }

            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        protected override void Dispose (bool disposing)
        {
            // The base Dispose sits in finally blocks, so it is reached even if DisposeManaged or
            // DisposeUnmanaged throws.
            if (disposing == true)
            {
                try
                {
                    DisposeManaged ();
                }
                finally
                {
                    base.Dispose (disposing);
                }
            }
            else
            {
                try
                {
                    DisposeUnmanaged ();
                }
                finally
                {
                    base.Dispose (disposing);
                }
            }
        }
    }
}
