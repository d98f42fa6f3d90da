/*
 * The native side of RpObject: recording requests, their answers and release of the listener.
 */
namespace NDCPWrapper.Rp
{
    using System;
    using NDCPWrapper.Type;

    public unsafe partial class RpObject
    {
        /// <summary>
        /// Opens the destination file; mode "AUTOSTART" starts recording at once.
        /// </summary>
        public uint Open (FilePath filePath, string mode)
        {
            // For a FilePath, ToWire returns a map with Id and Name, so the cast to Dictionary
            // holds. For example, FilePath("a", "b") becomes {Id: "a", Name: "b"}. A null filePath
            // stays null through ToWire and the cast. mode is passed exactly as given.
            return Module1.CapturerOpen ((ms.ndcp.capturer.Object*)object_impl_, (System.Collections.Generic.Dictionary<string, object>)PropertyConverter.ToWire (filePath), mode);
        }

        public uint Start ()
        {
            return Module1.CapturerStart ((ms.ndcp.capturer.Object*)object_impl_);
        }

        public uint Stop ()
        {
            return Module1.CapturerStop ((ms.ndcp.capturer.Object*)object_impl_);
        }

        internal void RaiseOpenResponseReceived (ms.ndcp.capturer.OpenResponse* response)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot make the call fail.
            EventHandler<ResponseReceivedEventArgs> handler = OpenResponseReceived;
            // The arguments are built before the subscriber check, so the native response is read
            // even when nobody listens.
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs ((ms.ndcp.Response*)response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        internal void RaiseStartResponseReceived (ms.ndcp.capturer.StartResponse* response)
        {
            EventHandler<ResponseReceivedEventArgs> handler = StartResponseReceived;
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

        private void DisposeManaged ()
        {
            // Logs, then releases the native listener; the managed path ends in the same release
            // as the unmanaged one.
            Utils.DebugLogger.WriteLine ();
            DisposeUnmanaged ();
        }

        private void DisposeUnmanaged ()
        {
            // Clearing the registration before DeleteListener keeps the object from pointing at a
            // deleted listener. Nulling the field makes repeated disposal a no-op.
            if (listener != null)
            {
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }
    }
}
