/*
 * Checks connection-level behaviour of the wrapper against the simulated device: connect and
 * disconnect events, the object list, conversion of device values into typed objects, refused
 * requests, and the handshake that builds a connection from RSA-encrypted parameters. The event
 * tests build their connection with client.CreateConnection, so handlers can be attached before it
 * connects; the others take a ready one from the fixture's Connect. Requests follow the same shape
 * as in the port tests, hooking the response event, making the call and inspecting Exception or
 * Result on the args.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ms.ndcp.sim;
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.Storage;
using NDCPWrapper.Type;
using Xunit;

namespace RecControl.Tests.NDCPWrapper
{
    /// <summary>
    /// Each test gets a fresh fixture and so a fresh simulated device.
    /// </summary>
    public class WrapperTests : DeviceConnectionFixture
    {
        [Fact]
        public void ConnectReportsConnectedThenRefreshedAndListsTheDeviceObjects()
        {
            List<string> events = new List<string>();
            List<object> senders = new List<object>();
            ManualResetEventSlim refreshed = new ManualResetEventSlim();
            // Handlers go on before Connect so that both events are recorded; Refreshed sets the
            // signal last, so once the wait succeeds both entries are in the lists.
            client.Connected += (s, e) => { events.Add("Connected"); senders.Add(s); };
            client.Refreshed += (s, e) => { events.Add("Refreshed"); senders.Add(s); refreshed.Set(); };

            WSConnection connection = client.CreateConnection("127.0.0.1", port, "/ndcp", "");
            connection.Connect();

            Assert.True(refreshed.Wait(Wait));
            // Connected must come before Refreshed.
            Assert.Equal(new[] { "Connected", "Refreshed" }, events);
            // The sender of both events is the connection, not the client that raised them.
            Assert.All(senders, s => Assert.Same(connection, s));
            List<ObjectInfo> objects = connection.ObjectIds;
            // Sequence equality also checks order: ObjectIds lists the device's objects in the
            // device's own order.
            Assert.Equal(device.Objects.Select(o => o.Id), objects.Select(o => o.Id));
            // ClassName is an array; its first entry identifies the capturer.
            ObjectInfo capturer = objects.Single(o => o.ClassName[0] == "Capturer");
            Assert.Equal("1", capturer.Name);
            Assert.True(capturer.IsDisplay);
        }

        [Fact]
        public void DisconnectReportsDisconnectedAndEmptiesTheObjectList()
        {
            WSConnection connection = Connect();
            ManualResetEventSlim disconnected = new ManualResetEventSlim();
            object sender = null;
            // Attached after Connect, so only the disconnect is observed.
            client.Disconnected += (s, e) => { sender = s; disconnected.Set(); };

            connection.Disconnect();

            Assert.True(disconnected.Wait(Wait));
            Assert.Same(connection, sender);
            // Disconnecting clears the object list rather than keeping the last refresh.
            Assert.Empty(connection.ObjectIds);
        }

        [Fact]
        public void GetPropertyAnswersTheDeviceValuesAsTypedObjects()
        {
            WSConnection connection = Connect();
            CapturerSim sim = device.Find<CapturerSim>();
            // The simulator holds FrameCount as a long, but the wrapper answers it as a uint, as
            // asserted below.
            sim.Change("FrameCount", 1234L);
            sim.Change("CurrentTimecode", Wire.Timecode("DF", 1, 2, 3, 4, true));
            CapturerObject capturer = connection.CreateCapturerObject(sim.Id);
            capturer.InitializeListener();

            GetPropertyResponseReceivedEventArgs e = Await<GetPropertyResponseReceivedEventArgs>(h => capturer.GetPropertyResponseReceived += h,
                () => capturer.GetProperty(new List<string> { "Status", "FrameCount", "CurrentTimecode", "Destination", "Format", "ProxyFileMode", "GangList", "AudioLevel", "Loop" }));

            Assert.Null(e.Exception);
            // The answer is keyed by object id; each requested name maps to a value typed by
            // property: Status, uint, Timecode, FilePath, Transform, string, string[], AudioLevel
            // and bool.
            Dictionary<string, object> values = e.Result[sim.Id];
            Assert.Equal("IDLE", Assert.IsType<Status>(values["Status"]).StatusInfo);
            Assert.Equal(1234u, Assert.IsType<uint>(values["FrameCount"]));
            Timecode timecode = Assert.IsType<Timecode>(values["CurrentTimecode"]);
            Assert.Equal((1, 2, 3, 4, true), (timecode.Hour, timecode.Minute, timecode.Second, timecode.Frame, timecode.Field));
            Assert.Equal("0", Assert.IsType<FilePath>(values["Destination"]).Id);
            Assert.Equal(1920, Assert.IsType<Transform>(values["Format"]).VideoInfo.Width);
            Assert.Equal("HD", Assert.IsType<string>(values["ProxyFileMode"]));
            Assert.IsType<string[]>(values["GangList"]);
            Assert.Equal("dBFS", Assert.IsType<AudioLevel>(values["AudioLevel"]).Unit);
            Assert.False(Assert.IsType<bool>(values["Loop"]));
        }

        [Fact]
        public void StorageSizesAndPlayerPositionGetTheWidthsTheCallersRead()
        {
            WSConnection connection = Connect();
            StorageObject storage = connection.CreateStorageObject(device.Find<StorageSim>().Id);
            storage.InitializeListener();
            var player = connection.CreateClipPlayerObject(device.Find<ClipPlayerSim>().Id);
            player.InitializeListener();

            var sizes = Await<GetPropertyResponseReceivedEventArgs>(h => storage.GetPropertyResponseReceived += h,
                () => storage.GetProperty(new List<string> { "Capacity", "AvailableSize" })).Result[storage.Id];
            var position = Await<GetPropertyResponseReceivedEventArgs>(h => player.GetPropertyResponseReceived += h,
                () => player.GetProperty(new List<string> { "CurrentFrame", "Speed" })).Result[player.Id];
            var capability = Await<GetCapabilityResponseReceivedEventArgs>(h => player.GetCapabilityResponseReceived += h,
                () => player.GetCapability(new List<string> { "Speed", "LoopRange" })).Result[player.Id];

            // 1L << 30 is 1073741824; sizes come back as long, so they can hold values past the
            // int range.
            Assert.Equal(1L << 30, Assert.IsType<long>(sizes["Capacity"]));
            Assert.IsType<long>(sizes["AvailableSize"]);
            // The player's CurrentFrame is an int while the capturer's FrameCount is a uint;
            // callers cast to these exact types.
            Assert.IsType<int>(position["CurrentFrame"]);
            Assert.IsType<float>(position["Speed"]);
            // Capabilities come back typed as well: Speed as a float range with its maximum,
            // LoopRange as a flag.
            Assert.Equal(4f, Assert.IsType<global::NDCPWrapper.Capability.Range<float>>(capability["Speed"]).MaxValue);
            Assert.True(Assert.IsType<bool>(capability["LoopRange"]));
        }

        [Fact]
        public void SubscribedObjectGetsChangesAsTypedProperties()
        {
            WSConnection connection = Connect();
            CapturerSim sim = device.Find<CapturerSim>();
            CapturerObject capturer = connection.CreateCapturerObject(sim.Id);
            capturer.InitializeListener();
            // The subscribe answer is awaited, so Open is sent only after the subscription is in
            // place.
            Await<ResponseReceivedEventArgs>(h => capturer.SubscribeResponseReceived += h, () => capturer.Subscribe());

            PropertyChangedNotifyReceivedEventArgs e = Await<PropertyChangedNotifyReceivedEventArgs>(h => capturer.PropertyChangedNotifyReceived += h,
                () => capturer.Open(new FilePath("0", "CLIP01"), "AUTOSTART"));

            // The change that Open triggers carries the new destination with ".mxf" added.
            Assert.Equal("CLIP01.mxf", Assert.IsType<FilePath>(e.Property["Destination"]).Name);
        }

        [Fact]
        public void RefusedRequestReachesTheHandlerAsAnException()
        {
            WSConnection connection = Connect();
            StorageObject storage = connection.CreateStorageObject(device.Find<StorageSim>().Id);
            storage.InitializeListener();

            // An unknown device is refused with 404, the message names it and DeviceId stays null.
            MountResponseReceivedEventArgs refused = Await<MountResponseReceivedEventArgs>(h => storage.MountResponseReceived += h, () => storage.Mount("no-such-device"));
            // A second request on the same event gets its own answer: mounting "0" succeeds and
            // echoes the id.
            MountResponseReceivedEventArgs mounted = Await<MountResponseReceivedEventArgs>(h => storage.MountResponseReceived += h, () => storage.Mount("0"));

            global::NDCPWrapper.Exception exception = Assert.IsType<global::NDCPWrapper.Exception>(refused.Exception);
            Assert.Equal(404, exception.Code);
            Assert.Contains("no-such-device", exception.Message);
            Assert.Null(refused.DeviceId);
            Assert.Null(mounted.Exception);
            Assert.Equal("0", mounted.DeviceId);
        }

        [Fact]
        public void GetPropertyOfAnUnknownNameIsRefused()
        {
            WSConnection connection = Connect();
            CapturerObject capturer = connection.CreateCapturerObject(device.Find<CapturerSim>().Id);
            capturer.InitializeListener();

            GetPropertyResponseReceivedEventArgs e = Await<GetPropertyResponseReceivedEventArgs>(h => capturer.GetPropertyResponseReceived += h,
                () => capturer.GetProperty(new List<string> { "Status", "NoSuchProperty" }));

            // One unknown name refuses the whole request; even the valid "Status" comes back with
            // no result.
            Assert.NotNull(e.Exception);
            Assert.Null(e.Result);
        }

        // The handshake as the HDCU connection makes it: every value RSA-encrypted (PKCS#1 v1.5)
        // and sent as Base64; the answer is the request id under the client's AES key.
        static string[] UrmRequest(RSA rsa, int port, string rId, byte[] key, byte[] iv)
        {
            // Each value is encrypted on its own, padded with PKCS#1 v1.5 and Base64-encoded.
            Func<byte[], string> enc = b => Convert.ToBase64String(rsa.Encrypt(b, RSAEncryptionPadding.Pkcs1));
            // The array order matches the argument order of CreateUrmConnection. The port is the
            // four bytes of BitConverter.GetBytes in the machine's byte order.
            return new[] { enc(Encoding.UTF8.GetBytes("127.0.0.1")), enc(BitConverter.GetBytes(port)), enc(Encoding.UTF8.GetBytes("/ndcp")),
                enc(Encoding.UTF8.GetBytes("")), enc(Encoding.UTF8.GetBytes(rId)), enc(key), enc(iv) };
        }

        [Fact]
        public void UrmHandshakeAnswersTheRequestIdUnderTheClientKey()
        {
            RSA rsa = RSA.Create();
            // The gateway's public key is read as PEM from the test output directory.
            rsa.ImportFromPem(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ndcp-gateway-public.pem")));
            // Aes.Create supplies a random key and IV, which the test keeps in order to decrypt
            // the answer.
            Aes aes = Aes.Create();
            string rId = Guid.NewGuid().ToString();
            string[] r = UrmRequest(rsa, port, rId, aes.Key, aes.IV);

            WSConnection connection = client.CreateUrmConnection(r[0], r[1], r[2], r[3], r[4], r[5], r[6]);

            Assert.NotNull(connection);
            // EId decrypted with AES-CBC under the same key and IV, with PKCS7 padding, must give
            // back the request id.
            Assert.Equal(rId, Encoding.UTF8.GetString(aes.DecryptCbc(connection.EId, aes.IV, PaddingMode.PKCS7)));
            ManualResetEventSlim refreshed = new ManualResetEventSlim();
            // The handler goes on before the connection is inserted and connected, so the refresh
            // cannot be missed.
            client.Refreshed += (s, e) => refreshed.Set();
            client.InsertConnection(connection);
            connection.Connect();
            Assert.True(refreshed.Wait(Wait));
            Assert.NotEmpty(connection.ObjectIds);
        }

        [Fact]
        public void UrmRequestUnderAnotherKeyGetsNoConnection()
        {
            Aes aes = Aes.Create();
            // A fresh 2048-bit key the gateway does not hold, so it cannot decrypt the parameters.
            string[] r = UrmRequest(RSA.Create(2048), port, Guid.NewGuid().ToString(), aes.Key, aes.IV);

            // The handshake ends in null rather than an exception.
            Assert.Null(client.CreateUrmConnection(r[0], r[1], r[2], r[3], r[4], r[5], r[6]));
        }
    }
}
