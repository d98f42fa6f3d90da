/*
 * The native side of SystemObject: the shutdown and reboot answers and release of the listener.
 */
namespace NDCPWrapper.Sys
{
    using System;

    public unsafe partial class SystemObject
    {
        /// <summary>
        /// Shutdown and reboot answers hold only a message id or an error, so the shared
        /// GetResponseEventArgs builds both.
        /// </summary>
        internal void RaiseShutdownResponseReceived (ms.ndcp.system.ShutdownResponse* response)
        {
            // The handler is copied to a local before the null check, so an unsubscribe in between
            // cannot make the call fail.
            EventHandler<ResponseReceivedEventArgs> handler = ShutdownResponseReceived;
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseRebootResponseReceived (ms.ndcp.system.RebootResponse* response)
        {
            EventHandler<ResponseReceivedEventArgs> handler = RebootResponseReceived;
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        private void DisposeUnmanaged ()
        {
            // Unregisters from the object, then deletes the listener. Clearing the field makes
            // repeated calls do nothing.
            if (listener != null)
            {
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }
    }
}
