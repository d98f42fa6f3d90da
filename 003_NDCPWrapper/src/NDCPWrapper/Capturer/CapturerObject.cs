/*
 * Wraps a native capturer (recorder port) object: opening the destination file (mode "AUTOSTART"
 * starts recording at once) and stopping, with one event for each answer, plus the common Object
 * members. Disposal releases the listener and then the native object.
 */
using ms.ndcp;
namespace NDCPWrapper.Capturer
{
    using System;
    using System.Collections.Generic;
    using NDCPWrapper.Type;

    public unsafe partial class CapturerObject : NDCPWrapper.Object
    {
        /// <summary>
        /// Hands the native capturer pointer to the base Object, which keeps it as object_impl_. No
        /// listener exists until InitializeListener is called, so OpenResponseReceived and
        /// StopResponseReceived stay silent until then.
        /// </summary>
        public CapturerObject (ms.ndcp.capturer.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
            Utils.DebugLogger.WriteLine ();
        }

        public event EventHandler<ResponseReceivedEventArgs> OpenResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> StopResponseReceived;

        /// <summary>
        /// The 16-byte native listener block that routes this wrapper's answers. It is null before
        /// InitializeListener, after DisposeUnmanaged, and also when AllocateBlock returned null.
        /// </summary>
        private CapturerObjectListener* listener;

        public void InitializeListener ()
        {
            CapturerObjectListener* allocated = (CapturerObjectListener*)Module1.AllocateBlock (16ul);
            CapturerObjectListener* created = null;
            bool completed = false;
            // completed becomes true only after SetCapturerObjectListener returns. If that call
            // throws, the finally frees the raw block. On success the block belongs to listener
            // and is later freed by DeleteListener in DisposeUnmanaged.
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetCapturerObjectListener (allocated, this);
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
            // The base registers the block with the native object. When allocation failed,
            // listener is null and is passed on as null.
            base.InitializeListener ((ms.ndcp.ObjectListener*)listener);
        }

        /// <summary>
        /// The path is turned into its wire dictionary by PropertyConverter. The uint is the native
        /// call's immediate return; the device's answer comes later through OpenResponseReceived.
        /// </summary>
        public uint Open (FilePath filePath, string mode)
        {
            return Module1.CapturerOpen ((ms.ndcp.capturer.Object*)object_impl_, (Dictionary<string, object>)PropertyConverter.ToWire (filePath), mode);
        }

        public uint Stop ()
        {
            return Module1.CapturerStop ((ms.ndcp.capturer.Object*)object_impl_);
        }

        internal void RaiseOpenResponseReceived (ms.ndcp.capturer.OpenResponse* response)
        {
            EventHandler<ResponseReceivedEventArgs> handler = OpenResponseReceived;
            // The event args are built before the handler check, so the response is converted even
            // when nobody subscribes. Copying the field into handler first keeps a concurrent
            // unsubscribe from nulling it between the check and the call.
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseStopResponseReceived (ms.ndcp.capturer.StopResponse* response)
        {
            EventHandler<ResponseReceivedEventArgs> handler = StopResponseReceived;
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        private void DisposeUnmanaged ()
        {
            if (listener != null)
            {
                // The listener is unregistered before its block is deleted, so the native object
                // no longer calls through memory that is being freed. Setting listener to null
                // makes a second disposal skip this block.
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }

        protected override void Dispose (bool disposing)
        {
            try
            {
                // The finally makes base disposal, which releases the native object, run even if
                // releasing the listener throws. The listener is always dropped before the object
                // it listens to.
                DisposeUnmanaged ();
            }
            finally
            {
                base.Dispose (disposing);
            }
        }
    }
}
