/*
 * Checks the internal storage of a PWS server against the simulated StorageSim: sizes before and
 * after a clip is removed, the clip list, clip info, renaming and deleting. ClipNames is shared
 * with the other device tests. It sorts the names, so the comparisons do not depend on the order
 * in which the device lists them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ingest;
using Ingest.Device;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>The internal storage of a server: its sizes and clips, as the media list uses them.</summary>
    [Collection(IngestHarness.Collection)]
    public class DeviceStorageTests : DeviceHarness
    {
        /// <summary>1 TiB in KB, the unit the device reports sizes in.</summary>
        const long Terabyte = 1L << 30;

        [Fact]
        public async Task Storage_SizesClipListClipInfoRenameAndDelete()
        {
            var (manager, server, device) = await ConnectPws();
            int id = server.ServerId;
            var storage = device.Find<StorageSim>();
            storage.AddClip("clip001.mxf", 300);
            storage.AddClip("clip002.mxf", 30);

            var property = Next<GetStoragePropertyCompletedEventArgs>(h => manager.GetStoragePropertyCompleted += h);
            manager.GetStorageInfoAsync(id);
            var sizes = await property;
            Assert.Equal(Terabyte, sizes.Capacity);
            // Each clip is expected to take its frames times 200000, divided by 1024 and truncated
            // per clip. That is 58593 for 300 frames and 5859 for 30, leaving 1073677372 of
            // 1073741824.
            Assert.Equal(Terabyte - 300 * 200000 / 1024 - 30 * 200000 / 1024, sizes.AvailableSize);

            Assert.Equal(new[] { "clip001.mxf", "clip002.mxf" }, await ClipNames(manager, id));

            var info = Next<GetClipInfoCompletedEventArgs>(h => manager.GetClipInfoCompleted += h);
            manager.GetClipInfoAsync(id, "clip001.mxf");
            // Single fails unless the info answer holds exactly one clip.
            var clip = (await info).ClipList.Single();
            Assert.Equal(("clip001.mxf", 300), (clip.Name, clip.Duration));

            var renamed = Next<StorageInfoEventArgs>(h => manager.RenameCompleted += h);
            manager.RenameAsync(id, "clip001.mxf", "clip003.mxf");
            Assert.Null((await renamed).Exception);
            Assert.Equal(new[] { "clip002.mxf", "clip003.mxf" }, await ClipNames(manager, id));

            var deleted = Next<StorageInfoEventArgs>(h => manager.DeleteCompleted += h);
            manager.DeleteAsync(id, "clip003.mxf");
            Assert.Null((await deleted).Exception);
            Assert.Equal(new[] { "clip002.mxf" }, await ClipNames(manager, id));
            var available = Next<AvailableSizeChangedEventArgs>(h => manager.AvailableSizeChanged += h);
            manager.GetStorageInfoAsync(id);
            // This second read is checked through AvailableSizeChanged. Only clip002 remains, so
            // only its 5859 is taken off.
            Assert.Equal(Terabyte - 30 * 200000 / 1024, (await available).AvailableSize);
        }

        [Fact]
        public async Task Rename_RefusedByTheDevice_ReportsItsError()
        {
            var (manager, server, device) = await ConnectPws();
            var storage = device.Find<StorageSim>();
            storage.AddClip("clip001.mxf", 30);
            storage.AddClip("clip002.mxf", 30);

            var renamed = Next<StorageInfoEventArgs>(h => manager.RenameCompleted += h);
            // The new name is already taken, so the device refuses with code 409 and both clips
            // keep their names.
            manager.RenameAsync(server.ServerId, "clip001.mxf", "clip002.mxf");
            var error = (await renamed).Exception;

            Assert.NotNull(error);
            Assert.Equal(409, error.Code);
            Assert.Equal(new[] { "clip001.mxf", "clip002.mxf" }, await ClipNames(manager, server.ServerId));
        }

        /// <summary>The clip names exactly as the server's clip list shows them.</summary>
        internal static async Task<IEnumerable<string>> ClipNames(IngestManager manager, int serverId)
        {
            // Armed before the request, this is completed by the first clip list answer for any
            // server.
            var listed = Next<GetClipListCompletedEventArgs>(h => manager.GetClipListCompleted += h);
            manager.GetClipListAsync(serverId);
            return (await listed).ClipList.Select(x => x.Name).OrderBy(x => x).ToList();
        }
    }
}
