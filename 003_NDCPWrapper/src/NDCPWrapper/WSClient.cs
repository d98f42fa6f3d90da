/*
 * Specialises Client for web sockets, with a factory that builds the native client in a manually
 * allocated block and wraps the result. Disposal runs this class's cleanup and then always runs
 * the base Client disposal.
 */
using System.Runtime.ExceptionServices;

namespace NDCPWrapper
{
    public class WSClient : Client
    {
        public unsafe WSClient(ms.ndcp.WSClient* client)
            : base((ms.ndcp.Client*)client)
        {

        }

        private void destruct()
        {
        }

        private void release()
        {
        }

        public unsafe static WSClient CreateInstance()
        {
            unsafe
            {
                bool tofinally = false;
                // Allocates a 24-byte block. If the block comes back null, no native client is
                // built and the wrapper is created around a null pointer.
                ms.ndcp.WSClient* allocated = (ms.ndcp.WSClient*)Module1.AllocateBlock(24ul);
                ms.ndcp.WSClient* created;
                try
                {
                    if (allocated != null)
                    {
                        created = Module1.CreateWebSocketClient(allocated);
                        // Set only after CreateWebSocketClient returns, so if it throws, the flag
                        // stays false and the finally block frees the block instead of leaking it.
                        tofinally = true;
                    }
                    else
                    {
                        created = null;
                        tofinally = true;
                    }
                }
                finally
                {
                    if (tofinally == false)
                    {
                        Module1.delete((void*)allocated, 24ul);
                    }
                }

                return new WSClient(created);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The try/finally keeps base disposal running even when the local cleanup throws.
                try
                {
                    destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    release();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
