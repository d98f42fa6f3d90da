using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using MwaStandIn;
using Xunit;

namespace RecControl.Tests
{
    /// <summary>
    /// The tests that drive IngestManager share process-wide state (MWA_BASE_URI, the gateway
    /// holder, the in-process gateway), so they run one class at a time.
    /// </summary>
    [CollectionDefinition(IngestHarness.Collection, DisableParallelization = true)]
    public class IngestCollection
    {
    }

    /// <summary>
    /// Starts the MWA stand-in and IngestManager as RecControl does, registers servers and waits
    /// for the manager's events; what it starts is disposed after each test.
    /// </summary>
    public abstract class IngestHarness : IDisposable
    {
        public const string Collection = "Ingest";

        /// <summary>The MWA stand-in's gateway providers: PWS-4400Gateway at this port, URMGateway at the next.</summary>
        protected const int GatewayPort = 9000;

        protected static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        protected readonly List<IDisposable> owned = new List<IDisposable>();

        public virtual void Dispose()
        {
            // Last started first: the managers go before the MWA stand-in they talk to.
            Enumerable.Reverse(owned).ToList().ForEach(x => x.Dispose());
        }

        protected MwaServer StartMwa(int stepMilliseconds = 1000)
        {
            int port = FreePort();
            var mwa = MwaServer.Start(port, GatewayPort, 1, stepMilliseconds);
            owned.Add(mwa);
            Environment.SetEnvironmentVariable("MWA_BASE_URI", string.Format("http://127.0.0.1:{0}/", port));
            return mwa;
        }

        protected IngestManager NewManager()
        {
            var manager = new IngestManager();
            owned.Add(manager);
            return manager;
        }

        protected async Task<IngestManager> StartManager()
        {
            var manager = NewManager();
            await Initialize(manager);
            return manager;
        }

        protected static async Task<List<ServerInfo>> Initialize(IngestManager manager)
        {
            var completed = Next<ServerInfoListEventArgs>(h => manager.InitlizeCompleted += h);
            manager.Initialize(1000);
            return (await completed).ServerInfoList;
        }

        /// <summary>Registers a server as the settings dialog does; HDCU models carry their login.</summary>
        protected static async Task<ServerInfo> Register(IngestManager manager, string name, ServerModel model, string controlHost = "127.0.0.1", string transferHost = "127.0.0.1")
        {
            var server = ServerInfo.Create();
            server.Name = name;
            server.ServerModel = model;
            server.ControlConnectionInfo.Host = controlHost;
            server.TransferConnectionInfo.Host = transferHost;
            if (ServerModelUtil.IsUrm(model))
            {
                server.ControlConnectionInfo.User = "admin";
                server.ControlConnectionInfo.Pw = "secret";
            }
            var registered = Next<Ingest.MWA.ServerInfoEventArgs>(h => manager.RegisterServerInfoCompleted += h);
            manager.RegisterServerInfoAsync(server);
            return (await registered).TargetServerInfo;
        }

        /// <summary>Connects a registered server and waits for ConnectCompleted.</summary>
        protected static async Task Connect(IngestManager manager, ServerInfo server)
        {
            var connected = Next<Ingest.Device.ServerInfoEventArgs>(h => manager.ConnectCompleted += h);
            manager.ConnectAsync(server.ServerId);
            await connected;
        }

        /// <summary>The next event that subscribe's handler sees, or a timeout.</summary>
        protected static Task<T> Next<T>(Action<EventHandler<T>> subscribe)
        {
            return Next(subscribe, e => true);
        }

        /// <summary>The next event that subscribe's handler sees and that matches, or a timeout.</summary>
        protected static Task<T> Next<T>(Action<EventHandler<T>> subscribe, Func<T, bool> match)
        {
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            subscribe((s, e) => { if (match(e)) source.TrySetResult(e); });
            return source.Task.WaitAsync(Timeout);
        }

        protected static async Task Eventually(Func<bool> condition)
        {
            var end = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "condition not met in time");
                await Task.Delay(100);
            }
        }

        protected static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// For the device jobs: the MWA stand-in, and its two gateways with no device behind them yet, so
    /// each test meets the devices the gateway makes on first use; servers are registered under
    /// their own loopback addresses. The HDCU handshake uses the public key of the key setting only
    /// where a test asks.
    /// </summary>
    public abstract class DeviceHarness : IngestHarness
    {
        const string KeyFileVariable = "GATEWAY_PUBLIC_KEY_FILE";

        protected readonly MwaServer Mwa;

        protected DeviceHarness()
        {
            ms.ndcp.sim.Gateway.Instance.Forget("127.0.0.1", GatewayPort);
            ms.ndcp.sim.Gateway.Instance.Forget("127.0.0.1", GatewayPort + 1);
            Environment.SetEnvironmentVariable(KeyFileVariable, null);
            Mwa = StartMwa(stepMilliseconds: 300);
        }

        /// <summary>Points the key setting at the stand-in gateway's public key (copied beside the assembly).</summary>
        protected static void UseStandInGatewayKey()
        {
            Environment.SetEnvironmentVariable(KeyFileVariable, "ndcp-gateway-public.pem");
        }

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable(KeyFileVariable, null);
        }

        /// <summary>The device the gateway at this port made when a server connected through it.</summary>
        protected static ms.ndcp.sim.Device GatewayDevice(int port)
        {
            return ms.ndcp.sim.Gateway.Instance.Find("127.0.0.1", port);
        }

        /// <summary>A PWS server connected through its gateway, and the device the gateway made for it.</summary>
        protected async Task<(IngestManager, ServerInfo, ms.ndcp.sim.Device)> ConnectPws()
        {
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400, "127.0.0.2");
            await Connect(manager, server);
            return (manager, server, GatewayDevice(GatewayPort));
        }

        /// <summary>An HDCU server connected through the encrypted handshake, and the device the gateway made for it.</summary>
        protected async Task<(IngestManager, ServerInfo, ms.ndcp.sim.Device)> ConnectHdcu()
        {
            UseStandInGatewayKey();
            var manager = await StartManager();
            var server = await Register(manager, "CCU-1", ServerModel.HDCU5000, "127.0.0.3");
            await Connect(manager, server);
            return (manager, server, GatewayDevice(GatewayPort + 1));
        }
    }
}
