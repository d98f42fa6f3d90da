using System;
using System.Threading;
using ms.ndcp.sim;
using NDCPWrapper;
using Xunit;

namespace RecControl.Tests.NDCPWrapper
{
    /// <summary>A default simulated device on its own loopback port and a client listening for it.</summary>
    public abstract class DeviceConnectionFixture : IDisposable
    {
        // One counter for all derived classes, so classes run in parallel never share a port.
        static int nextPort = 41000;
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        protected readonly int port = Interlocked.Increment(ref nextPort);
        protected readonly Device device = Device.CreateDefault();
        protected readonly WSClient client = WSClient.CreateInstance();

        protected DeviceConnectionFixture()
        {
            Gateway.Instance.Serve("127.0.0.1", port, device);
            client.InitializeLister();
        }

        public void Dispose()
        {
            client.Dispose();
        }

        protected WSConnection Connect()
        {
            ManualResetEventSlim refreshed = new ManualResetEventSlim();
            client.Refreshed += (s, e) => refreshed.Set();
            WSConnection connection = client.CreateConnection("127.0.0.1", port, "/ndcp", "");
            connection.Connect();
            Assert.True(refreshed.Wait(Wait));
            return connection;
        }

        /// <summary>Sends the request and returns the first event that follows it.</summary>
        protected static T Await<T>(Action<EventHandler<T>> subscribe, Func<uint> request)
        {
            T received = default(T);
            ManualResetEventSlim done = new ManualResetEventSlim();
            subscribe((s, e) => { if (!done.IsSet) received = e; done.Set(); });
            Assert.NotEqual(0u, request());
            Assert.True(done.Wait(Wait));
            return received;
        }
    }
}
