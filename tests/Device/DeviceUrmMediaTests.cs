/*
 * Exercises the external media and CCU settings of an HDCU server through IngestManager and the
 * simulated URM device. Warning and ExternalList each wrap one request, and ExternalList matches
 * on the directory path so it takes the answer to its own listing. The media test runs in order,
 * each step relying on the one before: it mounts the medium with id "0", lists it, adds a folder,
 * formats it and unmounts it. The CCU test changes the simulated device and reconnects with a
 * fresh manager. It then checks what that manager caches and what a later Initialize loads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>The external media of an HDCU server (USB slots, NAS shares) and its CCU configuration.</summary>
    [Collection(IngestHarness.Collection)]
    public class DeviceUrmMediaTests : DeviceHarness
    {
        [Fact]
        public async Task ExternalMedia_WarningMountListNewFolderFormatUnMount()
        {
            var (manager, server, _) = await ConnectHdcu();
            int id = server.ServerId;

            var warning = await Warning(manager, id);
            // Before anything is mounted, only the NAS share is present, under the alias NAS1.
            Assert.Equal((false, false, true, "NAS1"), (warning.ExternalStorage1, warning.ExternalStorage2, warning.NasStorage1, warning.NasAliasName1));

            var mounted = Next<MountCompletedEventArgs>(h => manager.MountCompleted += h);
            manager.MountAsync(id, "0");
            Assert.Equal("0", (await mounted).DeviceId);
            Assert.True((await Warning(manager, id)).ExternalStorage1);
            // Listing the root, given as an empty path, shows the mounted medium next to the NAS
            // share.
            Assert.Equal(new[] { "ExternalStorage1", "NAS1" }, await ExternalList(manager, id, ""));

            var created = Next<NewFolderCompletedEventArgs>(h => manager.NewFolderCompleted += h);
            manager.NewFolderAsync(id, "ExternalStorage1/day1");
            Assert.Null((await created).Exception);
            Assert.Equal(new[] { "day1" }, await ExternalList(manager, id, "ExternalStorage1"));

            var formatted = Next<FormatCompletedEventArgs>(h => manager.FormatCompleted += h);
            manager.FormatAsync(id, "0");
            Assert.Null((await formatted).Exception);
            Assert.Empty(await ExternalList(manager, id, "ExternalStorage1"));

            var unmounted = Next<UnMountCompletedEventArgs>(h => manager.UnMountCompleted += h);
            manager.UnMountAsync(id, "0");
            Assert.Null((await unmounted).Exception);
            Assert.False((await Warning(manager, id)).ExternalStorage1);
        }

        [Fact]
        public async Task NasTransferDestPathConfig_ListsTheShares()
        {
            var (manager, server, _) = await ConnectHdcu();

            var read = Next<GetNasTransferDestPathConfigCompletedEventArgs>(h => manager.GetNasTransferDestPathConfigCompleted += h);
            manager.GetNasTransferDestPathConfigAsync(server.ServerId);
            var nas = (await read).ConfigList.Single();

            Assert.Equal((0, true, "NAS1", "vol1"), (nas.NasNo, nas.PathConfigEnable, nas.NasAliasName, nas.RootDirectoryPath));
        }

        [Theory]
        [InlineData("HDCU3500", ServerModel.HDCU3500)]
        [InlineData("HDCU5000", ServerModel.HDCU5000)]
        public async Task CcuBasicConfig_ReadAtConnect_UpdatesModelAndCcuNumber(string modelName, ServerModel model)
        {
            var (manager, server, urm) = await ConnectHdcu();
            // These device values are changed while connected, so they can only show up once the
            // next connection reads the basic configuration.
            urm.Find<SystemSim>().Properties["Product"] = new Dictionary<string, object> { { "Manufacturer", "Simulated" }, { "ModelName", modelName }, { "SerialNumber", "1234567" } };
            urm.Find<UrmSeriesSim>().CcuNumber = "7";
            var disconnected = Next<Ingest.Device.ServerInfoEventArgs>(h => manager.DisconnectCompleted += h);
            manager.DisconnectAsync(server.ServerId);
            await disconnected;

            // A new manager replaces the old one, which stays in owned and is disposed after the
            // test.
            manager = await StartManager();
            await Connect(manager, server);

            await Eventually(() => manager.GetCachedServerInfoList().Any(x => x.ServerId == server.ServerId && x.CCUNo == "7"));
            Assert.Equal(model, manager.GetCachedServerInfoList().Single(x => x.ServerId == server.ServerId).ServerModel);
            // Initialize on yet another manager returns the servers it loads, one here. The new
            // CCU number and model were therefore stored, not only cached.
            var stored = (await Initialize(NewManager())).Single();
            Assert.Equal(("7", model), (stored.CCUNo, stored.ServerModel));
        }

        static async Task<GetWarningCompletedEventArgs> Warning(IngestManager manager, int serverId)
        {
            var read = Next<GetWarningCompletedEventArgs>(h => manager.GetWarningCompleted += h);
            manager.GetWarningAsync(serverId);
            return await read;
        }

        static async Task<IEnumerable<string>> ExternalList(IngestManager manager, int serverId, string path)
        {
            var listed = Next<GetExternalClipListCompletedEventArgs>(h => manager.GetExternalClipListCompleted += h, e => e.DirectoryPath == path);
            manager.GetExternalClipListAsync(serverId, path);
            return (await listed).ClipList.Select(x => x.Name).OrderBy(x => x).ToList();
        }
    }
}
