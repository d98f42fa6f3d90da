/*
 * Wraps a native connection pointer and frees it through release() on disposal. Dispose(true)
 * reaches release() via destruct(), and Dispose(false) calls it directly, so both paths free the
 * same native resource.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NDCPWrapper
{
    public partial class Connection : IDisposable
    {
        internal unsafe ms.ndcp.Connection* connection_impl_;

        public unsafe Connection(ms.ndcp.Connection* connection_impl)
        {
            Utils.DebugLogger.WriteLine();
            connection_impl_ = connection_impl;
        }

        private void destruct()
        {
            release();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                destruct();
            }
            else
            {
                release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the GC not to finalize this object, because release() has already run.
            GC.SuppressFinalize(this);
        }
    }
}
