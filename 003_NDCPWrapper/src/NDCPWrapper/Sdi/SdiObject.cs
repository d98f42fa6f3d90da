/*
 * Wraps a native sdi object and attaches a native listener bound to this instance. After
 * construction, InitializeListener allocates a 16-byte block, has SetSdiObjectListener bind it to
 * this object and hands the result to the base class. On disposal, DisposeManaged logs and then
 * calls DisposeUnmanaged, so both Dispose paths reach DisposeUnmanaged before the base Dispose
 * runs.
 */
using ms.ndcp;
namespace NDCPWrapper.Sdi
{
    using System;

    public unsafe partial class SdiObject : NDCPWrapper.Object
    {
        public SdiObject (ms.ndcp.sdi.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
            Utils.DebugLogger.WriteLine ();
        }

        private SdiObjectListener* listener;

        private void DisposeManaged ()
        {
            Utils.DebugLogger.WriteLine ();
            DisposeUnmanaged ();
        }

        public void InitializeListener ()
        {
            SdiObjectListener* allocated = (SdiObjectListener*)Module1.AllocateBlock (16ul);
            SdiObjectListener* created = null;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetSdiObjectListener (allocated, this);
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
            // If AllocateBlock returned null, created is still null here and a null listener is
            // passed to the base.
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
