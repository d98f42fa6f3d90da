/*
 * Wraps a native client and reports its state changes through the Connected, Disconnected and
 * Refreshed events. Each event is fired by a protected raise_ method that this class and derived
 * types can call. Disposal with either flag calls release() to free the native objects held in the
 * pointer fields.
 */
using System;
using System.Runtime.ExceptionServices;


namespace NDCPWrapper
{
    public partial class Client : IDisposable
    {
        public event EventHandler Connected;
        protected void raise_Connected(object value0, EventArgs value1)
        {
            // Copying the delegate to a local first means that a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler handler = Connected;
            if (handler != null)
                handler(value0, value1);
        }

        public event EventHandler Disconnected;
        protected void raise_Disconnected(object value0, EventArgs value1)
        {
            EventHandler handler = Disconnected;
            if (handler != null)
                handler(value0, value1);
        }

        public event EventHandler Refreshed;
        protected void raise_Refreshed(object value0, EventArgs value1)
        {
            EventHandler handler = Refreshed;
            if (handler != null)
                handler(value0, value1);
        }

        internal unsafe StdLib.md* table_;
        internal unsafe ConnectionListener* connection_listener_impl_;
        internal unsafe ms.ndcp.Client* client_impl_;
        internal object lock_obj_;
        
        private void destruct()
        {
            release();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches call release(), so disposal does the same work whatever the flag.
            if (disposing)
            {
                release();
            }
            else
            {
                release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
