/*
 * Identifies a selected server by ID, optionally with a name and an IP address. The shorter
 * constructors chain to the full one and fill the missing text with string.Empty rather than null,
 * so handlers can read ServerName and IpAddress without null checks.
 */
using System;

namespace RecControl.InternalEventArgs
{
    public class ServerSelectedEventArgs : EventArgs
    {
        public ServerSelectedEventArgs(int serverId)
            : this(serverId, string.Empty, string.Empty)
        {
        }

        public ServerSelectedEventArgs(int serverId, string serverName)
            : this(serverId, serverName, string.Empty)
        {
        }

        public ServerSelectedEventArgs(int serverId, string serverName, string ipAddress)
        {
            ServerId = serverId;
            ServerName = serverName;
            IpAddress = ipAddress;
        }

        public int ServerId { get; private set; }

        public string ServerName { get; private set; }

        public string IpAddress { get; private set; }
    }
}
