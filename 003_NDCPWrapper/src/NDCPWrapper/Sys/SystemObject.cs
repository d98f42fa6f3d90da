/*
 * Wraps a native system object, exposing shutdown and reboot response events and two methods that
 * return values read through Module1 from the native object. InitializeListener must be called
 * after construction to create and register the native listener bound to this instance. On
 * disposal, DisposeManaged simply delegates to DisposeUnmanaged, so either Dispose path ends in
 * DisposeUnmanaged and then the base Dispose.
 */
using ms.ndcp;
namespace NDCPWrapper.Sys
{
    using System;

    public unsafe partial class SystemObject : NDCPWrapper.Object
    {
        public SystemObject (ms.ndcp.system.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
        }

        private void DisposeManaged ()
        {
            DisposeUnmanaged ();
        }

        public event EventHandler<ResponseReceivedEventArgs> ShutdownResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> RebootResponseReceived;

        private SystemObjectListener* listener;

        public void InitializeListener ()
        {
            // The finally frees this 16-byte block only if SetSystemObjectListener threw; if
            // AllocateBlock returned null, a null listener reaches the base.
            SystemObjectListener* allocated = (SystemObjectListener*)Module1.AllocateBlock (16ul);
            SystemObjectListener* created = null;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetSystemObjectListener (allocated, this);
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

        /// <summary>
        /// The base Dispose sits in finally so it runs even when the subclass cleanup throws.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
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

        public uint Shutdown ()
        {
            return Module1.GetSystemCount ((ms.ndcp.system.Object*)object_impl_);
        }

        public uint Reboot ()
        {
            return Module1.GetSystemState ((ms.ndcp.system.Object*)object_impl_);
        }
    }
}
