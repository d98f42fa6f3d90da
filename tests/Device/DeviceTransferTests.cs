/*
 * Follows one transfer from an HDCU server from registration to completion, watching both sides:
 * the simulated transferer's job table, and the job as IngestManager reads it back from MWA. The
 * simulator's state is read under urm.Sync. The destination NAS1/vol1 ends up as the entry
 * vol1/clip001.mxf on the NAS1 medium.
 */
using System.Linq;
using System.Threading.Tasks;
using Ingest;
using Ingest.Device;
using Ingest.MWA;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>
    /// A transfer from an HDCU server: Ingest registers the job with MWA, has the device copy the
    /// clip (RetrievePartialFile) and writes the device's progress back to MWA.
    /// </summary>
    [Collection(IngestHarness.Collection)]
    public class DeviceTransferTests : DeviceHarness
    {
        [Fact]
        public async Task UrmTransfer_DeviceCopiesTheClip_AndMwaFollowsItToCompleted()
        {
            var (manager, server, urm) = await ConnectHdcu();
            urm.Find<StorageSim>().AddClip("clip001.mxf", 30);
            Assert.Equal(new[] { "clip001.mxf" }, await DeviceStorageTests.ClipNames(manager, server.ServerId));

            var registered = Next<RegisterTransferJobListCompletedEventArgs>(h => manager.RegisterTransferJobListCompleted += h);
            manager.RegisterTransferJobAsync(server.ServerId, "clip001.mxf", "NAS1/vol1", "");
            var id = (await registered).IdList["clip001.mxf"];

            var device = urm.Find<TransfererSim>();
            // The device's job table is keyed by the same id MWA gave the job, so the registered
            // id finds it.
            await Eventually(() => { lock (urm.Sync) return device.Jobs.ContainsKey(id); });
            await Eventually(() => manager.GetTransferJobList(server.ServerId, TransferStatus.Completed).Any(x => x.Id == id));
            var job = manager.GetTransferJobList().First(x => x.Id == id);
            Assert.Equal(100, job.Progress);
            lock (urm.Sync) Assert.Equal(device.Jobs[id].TotalSize, job.TotalBytes);
            var nas = urm.Find<StorageSim>().Media.Single(x => x.Name == "NAS1");
            lock (urm.Sync) Assert.True(nas.Entries.ContainsKey("vol1/clip001.mxf"));
        }
    }
}
