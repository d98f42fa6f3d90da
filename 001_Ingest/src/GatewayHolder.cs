/*
 * Keeps one process-wide pool of gateways and lends each server at most one of them, with a
 * gateway counting as free while its UsedServer is null. Initialize must run once before
 * GetInstance returns anything but null. ReserveGateway and the refund methods run under the same
 * static lock, so a gateway is never claimed and released at once.
 */
using Ingest.Data;
using Ingest.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace Ingest
{
    public class GatewayHolder
    {
        static readonly object LookGatewayObj = new object();
        private static GatewayHolder instance = null;
        private List<GatewayInfo> gatewayList;

        private GatewayHolder(List<GatewayInfo> gatewayList)
        {
            this.gatewayList = gatewayList;
        }

        /// <summary>
        /// Only the first call stores the list; any later call throws rather than replacing it.
        /// </summary>
        public static void Initialize(List<GatewayInfo> gatewayList)
        {
            if (instance == null)
            {
                instance = new GatewayHolder(gatewayList);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        public static GatewayHolder GetInstance()
        {
            return instance;
        }

        public static bool IsInitialized()
        {
            return instance != null;
        }

        public GatewayInfo ReserveGateway(ServerInfo serverInfo)
        {
            GatewayInfo gateway = null;
            if (serverInfo == null) return gateway;

            lock (LookGatewayObj)
            {
                // A server that already holds a gateway gets that same gateway back, so calling
                // twice never takes a second one.
                if (IsUsingServer(serverInfo.ServerId))
                {
                    gateway = gatewayList.Where(x => x.UsedServer != null).FirstOrDefault(x => x.UsedServer.ServerId == serverInfo.ServerId);
                    return gateway;
                }
                // PWS4400, PWS4500 and BPU4800 take the first free "PWS-4400Gateway" entry, while
                // HDCU3500, HDCU5500 and HDCU5000 take the first free "URMGateway" entry. Any
                // other model, or no free entry of the type, leaves the result null and claims
                // nothing.
                switch (serverInfo.ServerModel)
                {
                    case ServerModel.PWS4400:
                    case ServerModel.PWS4500:
                    case ServerModel.BPU4800:
                        gateway = gatewayList.Where(x => x.UsedServer == null).FirstOrDefault(x => x.TypeName.Equals("PWS-4400Gateway"));
                        break;
                    case ServerModel.HDCU3500:
                    case ServerModel.HDCU5500:
                    case ServerModel.HDCU5000:
                        gateway = gatewayList.Where(x => x.UsedServer == null).FirstOrDefault(x => x.TypeName.Equals("URMGateway"));
                        break;
                }
                if (gateway != null)
                {
                    // Setting UsedServer is what claims the gateway, so IsUsingServer finds it on
                    // later calls.
                    gateway.UsedServer = serverInfo;
                    Logger.WriteInfo("Used Gateway host: {0}, port: {1}, ServerName: {2}, ServerId: {3}", gateway.Host, gateway.Port, serverInfo.Name, serverInfo.ServerId);
                }
            }
            return gateway;
        }

        public void RefundGateway(ServerInfo serverInfo)
        {
            if (serverInfo != null)
            {
                this.RefundGatewayByRemove(serverInfo.ServerId);
            }
        }

        /// <summary>
        /// Matching is by ServerId alone, and nothing changes if that server holds no gateway.
        /// </summary>
        public void RefundGatewayByRemove(int serverId)
        {
            lock (LookGatewayObj)
            {
                if (IsUsingServer(serverId))
                {
                    GatewayInfo gatewayInfo = gatewayList.Where(x => x.UsedServer != null).FirstOrDefault(x => x.UsedServer.ServerId == serverId);
                    // The server is kept before UsedServer is cleared so the log line can still
                    // name it.
                    var tempSrv = gatewayInfo.UsedServer;
                    gatewayInfo.UsedServer = null;
                    Logger.WriteInfo("Refunded Gateway host: {0}, port: {1}, ServerName: {2}, ServerId: {3}", gatewayInfo.Host, gatewayInfo.Port, tempSrv.Name, tempSrv.ServerId);
                }
            }
        }

        public override string ToString()
        {
            return String.Format("GatewayHolder: {0}", gatewayList.Select(x => x.ToString()).SumString("\r\n", "\r\n", string.Empty));
        }

        /// <summary>
        /// Entries without a server are filtered out first, so UsedServer.ServerId is only read
        /// where UsedServer is set.
        /// </summary>
        private bool IsUsingServer(int serverId)
        {
            return gatewayList.Where(x => x.UsedServer != null).Any(x => x.UsedServer.ServerId == serverId);
        }
    }
}
