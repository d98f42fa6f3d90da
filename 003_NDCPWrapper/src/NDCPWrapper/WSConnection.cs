/*
 * Specialises Connection for web-socket connections, adding an EId byte array and chaining
 * disposal to the base class.
 */
using System.Runtime.ExceptionServices;

namespace NDCPWrapper
{
    public class WSConnection : Connection
    {
        private byte[] eId;

        /// <summary>
        /// The web-socket pointer is cast to the base connection pointer, so the base class stores
        /// it in connection_impl_.
        /// </summary>
        public unsafe WSConnection(ms.ndcp.WSConnection* connection)
            : base((ms.ndcp.Connection*)connection)
        {

        }

        private void destruct()
        {

        }

        private void release()
        {

        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block makes base disposal run even if this class's own cleanup
                // throws.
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

        public byte[] EId
        {
            get
            {
                return eId;
            }

            // Stores the caller's array reference as is, so later changes to that array show
            // through EId.
            set
            {
                eId = value;
            }
        }
    }
}
