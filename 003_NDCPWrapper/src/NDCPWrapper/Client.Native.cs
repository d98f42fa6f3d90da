/*
 * The native side of Client: construction around the native client, the connection listener that
 * reports Connected, Disconnected and Refreshed (sent by the managed connection they concern),
 * connection creation, and release of the native objects.
 */
using System;
using System.Collections.Generic;

namespace NDCPWrapper
{
    public partial class Client
    {
        /// <summary>
        /// Managed connections by their native pointer, so that listener callbacks can name the
        /// connection they concern.
        /// </summary>
        private readonly Dictionary<IntPtr, Connection> connections_ = new Dictionary<IntPtr, Connection>();

        public unsafe Client(ms.ndcp.Client* client)
        {
            Utils.DebugLogger.WriteLine();
            client_impl_ = client;
            lock_obj_ = new object();
        }

        public unsafe void InitializeLister()
        {
            ConnectionListener* allocated = (ConnectionListener*)Module1.AllocateBlock(16ul);
            ConnectionListener* created = null;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    created = Module1.ConstructConnectionListener(allocated, this);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    Module1.delete((void*)allocated, 16ul);
                }
            }
            connection_listener_impl_ = created;
            Module1.RegisterConnectionListener(client_impl_, (ms.ndcp.ClientListener*)connection_listener_impl_);
        }

        /// <summary>
        /// Creates a connection to the device and puts it in this client, which then reports its
        /// events.
        /// </summary>
        public unsafe WSConnection CreateConnection(string address, int port, string path, string query)
        {
            Utils.DebugLogger.WriteLine("address: {0}, port: {1}, path: {2}, query: {3}", address, port, path, query);
            return Register(new WSConnection(Module1.CreateConnection((ms.ndcp.WSClient*)client_impl_, address, port, path, query)));
        }

        /// <summary>
        /// Sends an encrypted connection request (each value RSA-encrypted, in Base64) through the
        /// gateway. The connection comes back with the gateway's answer in EId and is not put in
        /// this client until InsertConnection; null when the gateway refuses the request.
        /// </summary>
        public unsafe WSConnection CreateUrmConnection(string address, string port, string path, string query, string rId, string key, string iv)
        {
            byte[] eId;
            ms.ndcp.WSConnection* connection = Module1.CreateUrmConnection((ms.ndcp.WSClient*)client_impl_, address, port, path, query, rId, key, iv, out eId);
            if (connection == null)
            {
                return null;
            }
            WSConnection created = Register(new WSConnection(connection));
            created.EId = eId;
            return created;
        }

        public unsafe void InsertConnection(WSConnection connection)
        {
            Module1.InsertConnection((ms.ndcp.WSClient*)client_impl_, (ms.ndcp.WSConnection*)connection.connection_impl_);
        }

        private unsafe WSConnection Register(WSConnection connection)
        {
            lock (lock_obj_)
            {
                connections_[(IntPtr)connection.connection_impl_] = connection;
            }
            connection.owner_ = this;
            return connection;
        }

        internal unsafe void Forget(Connection connection)
        {
            lock (lock_obj_)
            {
                connections_.Remove((IntPtr)connection.connection_impl_);
            }
        }

        private unsafe object SenderOf(ms.ndcp.Connection* connection)
        {
            Connection managed;
            lock (lock_obj_)
            {
                connections_.TryGetValue((IntPtr)connection, out managed);
            }
            return managed;
        }

        internal unsafe void RaiseConnected(ms.ndcp.Connection* connection)
        {
            raise_Connected(SenderOf(connection), EventArgs.Empty);
        }

        internal unsafe void RaiseDisconnected(ms.ndcp.Connection* connection)
        {
            raise_Disconnected(SenderOf(connection), EventArgs.Empty);
        }

        internal unsafe void RaiseRefreshed(ms.ndcp.Connection* connection)
        {
            raise_Refreshed(SenderOf(connection), EventArgs.Empty);
        }

        private unsafe void release()
        {
            if (client_impl_ != null)
            {
                Module1.RegisterConnectionListener(client_impl_, null);
                Module1.ReleaseClient(client_impl_);
                client_impl_ = null;
            }
            if (connection_listener_impl_ != null)
            {
                Module1.DeleteListener(connection_listener_impl_);
                connection_listener_impl_ = null;
            }
        }
    }
}
