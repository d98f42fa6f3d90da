/*
 * Connects and disconnects servers through IngestManager against the in-process gateway, and
 * checks the outcome only through the manager's events and port dictionaries. Each test starts a
 * manager from the harness, registers a server and connects it. It then arms Next for an event
 * before calling the matching Async method, so an event raised at once is not missed. A missing
 * event fails as a timeout after ten seconds. The HDCU cases depend on the key setting, which
 * DeviceHarness clears in its constructor and UseStandInGatewayKey sets.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ingest.Data;
using Ingest.Device;
using ms.ndcp.sim;
using MwaStandIn;
using Xunit;
using ServerInfoEventArgs = Ingest.Device.ServerInfoEventArgs;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>
    /// Connecting and disconnecting servers through IngestManager, as ServerConnectionManager
    /// does, against the in-process gateway.
    /// </summary>
    [Collection(IngestHarness.Collection)]
    public class DeviceConnectionTests : DeviceHarness
    {
        [Fact]
        public async Task Pws_ConnectsWithThePasswordOfTheModelItsPageNames_RefreshesAndDisconnects()
        {
            // The device page answers as a PWS-4500, while the server is registered as a PWS-4400
            // at this page's address. The page is disposed with the rest of owned after the test.
            int pagePort = FreePort();
            owned.Add(DevicePage.Start(pagePort, "PWS-4500"));
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400, "127.0.0.1:" + pagePort);

            await Connect(manager, server);
            var device = GatewayDevice(GatewayPort);
            Assert.Equal(new[] { 1 }, manager.GetCapturerPortInfoDictionary(server.ServerId).Keys);

            // This is armed before the capturer is added. The match ignores the event and reads
            // the manager's dictionary, so only a refresh that has taken in port 2 completes it.
            var refreshed = Next<ServerInfoEventArgs>(h => manager.RefreshCompleted += h,
                e => manager.GetCapturerPortInfoDictionary(server.ServerId).ContainsKey(2));
            device.Add(new CapturerSim("capturer-2", "2"));
            Assert.Equal(server.ServerId, (await refreshed).ServerId);

            var disconnected = Next<ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            // The test does not wait on DisconnectAsync itself. Its end is observed through
            // DisconnectCompleted, after which the port dictionary is expected to be empty.
            manager.DisconnectAsync(server.ServerId);
            Assert.Equal(server.ServerId, (await disconnected).ServerId);
            Assert.Empty(manager.GetCapturerPortInfoDictionary(server.ServerId));

            // The device's login now takes only the PWS-4500 password; the server is registered as a PWS-4400.
            device.Password = new PWS4500ServerDefine().Pw;
            // This completes only if the manager logs in with the PWS-4500 password, that is, by
            // the model the page names rather than the registered one.
            await Connect(manager, server);
        }

        [Fact]
        public async Task Hdcu_ConnectsThroughTheEncryptedHandshake_AndDisconnects()
        {
            UseStandInGatewayKey();
            var manager = await StartManager();
            var server = await Register(manager, "CCU-1", ServerModel.HDCU5000);

            await Connect(manager, server);
            Assert.Equal(new[] { 1 }, manager.GetCapturerPortInfoDictionary(server.ServerId).Keys);

            var disconnected = Next<ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            manager.DisconnectAsync(server.ServerId);
            Assert.Equal(server.ServerId, (await disconnected).ServerId);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task DisconnectedAndConnectedAgain_AnswersRemainingTime(bool hdcu)
        {
            Ingest.IngestManager manager;
            ServerInfo server;
            if (hdcu)
                (manager, server, _) = await ConnectHdcu();
            else
                (manager, server, _) = await ConnectPws();
            var disconnected = Next<ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            manager.DisconnectAsync(server.ServerId);
            await disconnected;
            // The same registered server connects again, and for both models the remaining-time
            // request must still be answered with a time above zero.
            await Connect(manager, server);

            var remaining = Next<GetRemainingTimeCompletedEventArgs>(h => manager.GetRemainingTimeCompleted += h);
            Assert.NotEqual(0u, manager.GetRemainingTimeAsync(server.ServerId, new System.Collections.Generic.List<int> { 1 }));
            Assert.True((await remaining).RemaingTime > 0);
        }

        [Fact]
        public async Task Hdcu_WithoutTheKeySetting_EncryptsWithTheEmbeddedKey_WhichTheStandInGatewayCannotRead()
        {
            // The constructor cleared the key setting and nothing sets it here, so the connection
            // fails. It ends in DisconnectCompleted, and the ConnectCompleted handler never runs.
            var manager = await StartManager();
            var server = await Register(manager, "CCU-1", ServerModel.HDCU5000);
            bool connected = false;
            manager.ConnectCompleted += (s, e) => connected = true;

            var disconnected = Next<ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            manager.ConnectAsync(server.ServerId);
            await disconnected;
            Assert.False(connected);
        }

        [Fact]
        public async Task Commands_ToAPortThatIsNotConnected_AreDroppedWithoutThrowing()
        {
            var (manager, server, device) = await ConnectPws();
            var disconnected = Next<ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            manager.DisconnectAsync(server.ServerId);
            await disconnected;

            manager.StartRecordingAsync(server.ServerId, 1, "clip010");
            manager.StartPlaybackAsync(server.ServerId, 1, 1f);
            // ServerId + 1 names a server that was never registered. None of these three calls may
            // throw, and the delay gives any command that did go out time to reach the device
            // before the checks.
            manager.StartRecordingAsync(server.ServerId + 1, 1, "clip010");
            await Task.Delay(300);

            Assert.False(device.Find<CapturerSim>().Recording);
            Assert.Empty(device.Find<StorageSim>().Clips);
        }
    }
}
