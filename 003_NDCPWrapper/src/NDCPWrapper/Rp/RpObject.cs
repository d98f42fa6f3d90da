/*
 * Wraps a native capturer object so that its open, start and stop responses can surface as .NET
 * events. The constructor passes the native pointer to the base class. InitializeListener must be
 * called afterwards to create a native listener bound to this instance and register it with the
 * base. Both Dispose paths end in the base Dispose, even if the subclass step throws.
 */
using ms.ndcp;
namespace NDCPWrapper.Rp
{
    using System;

    public unsafe partial class RpObject : NDCPWrapper.Object
    {
        public RpObject (ms.ndcp.capturer.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
            Utils.DebugLogger.WriteLine ();
        }

        public event EventHandler<ResponseReceivedEventArgs> OpenResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> StartResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> StopResponseReceived;

        private RpObjectListener* listener;

        public void InitializeListener ()
        {
            RpObjectListener* allocated = (RpObjectListener*)Module1.AllocateBlock (16ul);
            RpObjectListener* created = null;
            // Set only once SetRpObjectListener returns, so the finally block frees the 16-byte
            // block only when that call threw; on success the block lives on as the listener.
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetRpObjectListener (allocated, this);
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
    }
}
