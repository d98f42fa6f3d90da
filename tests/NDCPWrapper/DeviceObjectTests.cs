/*
 * Exercises the storage, transferer, recorder-series and PWS4000-series wrapper objects over one
 * connection to the device the fixture serves. xUnit builds a new instance per test, so each test
 * gets its own device, port and connection. Clips are added on the device side through StorageSim
 * before the wrapper object is created. Each call goes through Await, which subscribes to the
 * response event, sends the request, requires a nonzero message id and returns the first response.
 * Errors arrive as an Exception with a code on the event args rather than as a thrown exception,
 * and refused responses still echo the job id or path they concern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ms.ndcp.sim;
using NDCPWrapper;
using NDCPWrapper.PWS4000Series;
using NDCPWrapper.Storage;
using NDCPWrapper.Transferer;
using NDCPWrapper.UrmSeries;
using Xunit;

namespace RecControl.Tests.NDCPWrapper
{
    /// <summary>The storage, transferer and recorder-block objects against the simulated device.</summary>
    public class DeviceObjectTests : DeviceConnectionFixture
    {
        /// <summary>
        /// Opened once per test in the constructor; Connect returns only after the client reports a
        /// refresh.
        /// </summary>
        readonly WSConnection connection;

        public DeviceObjectTests()
        {
            connection = Connect();
        }

        StorageObject Storage()
        {
            StorageObject storage = connection.CreateStorageObject(device.Find<StorageSim>().Id);
            storage.InitializeListener();
            return storage;
        }

        UrmSeriesObject Urm()
        {
            UrmSeriesObject urm = connection.CreateUrmSeriesObject(device.Find<UrmSeriesSim>().Id);
            urm.InitializeListener();
            return urm;
        }

        static List<string> ClipList(StorageObject storage)
        {
            // global:: is needed because inside RecControl.Tests.NDCPWrapper the name NDCPWrapper
            // would resolve to this test namespace, and both the Storage and the PWS4000Series
            // namespaces have a GetClipListResponseReceivedEventArgs.
            return Await<global::NDCPWrapper.Storage.GetClipListResponseReceivedEventArgs>(h => storage.GetClipListResponseReceived += h,
                () => storage.GetClipList()).ClipList;
        }

        static ResponseReceivedEventArgs Rename(StorageObject storage, string clipName, string newClipName)
        {
            return Await<ResponseReceivedEventArgs>(h => storage.RenameResponseReceived += h, () => storage.Rename(clipName, newClipName));
        }

        static GetExternalClipListResponseReceivedEventArgs ExternalClipList(UrmSeriesObject urm, string path)
        {
            return Await<GetExternalClipListResponseReceivedEventArgs>(h => urm.GetExternalClipListResponseReceived += h, () => urm.GetExternalClipList(path));
        }

        [Fact]
        public void RenameAndDeleteChangeTheClipListAndTheClipInfo()
        {
            // The duration 300 is checked again on the renamed clip, showing that the rename keeps
            // the clip's data.
            device.Find<StorageSim>().AddClip("C0001", 300);
            device.Find<StorageSim>().AddClip("C0002", 60);
            StorageObject storage = Storage();

            // A null Exception is the success result.
            Assert.Null(Rename(storage, "C0001", "C0003").Exception);
            Assert.Null(Await<ResponseReceivedEventArgs>(h => storage.DeleteResponseReceived += h, () => storage.Delete("C0002")).Exception);
            List<string> clips = ClipList(storage);
            var info = Await<GetClipInfoResponseReceivedEventArgs>(h => storage.GetClipInfoResponseReceived += h, () => storage.GetClipInfo("C0003"));

            // After C0001 is renamed and C0002 is deleted, only the new name is listed.
            Assert.Equal(new[] { "C0003" }, clips);
            Assert.Equal("C0003", info.ClipInfo.ClipName);
            Assert.Equal(300, info.ClipInfo.Duration);
        }

        [Fact]
        public void RenameToAnExistingNameIsRefusedAndKeepsBothClips()
        {
            device.Find<StorageSim>().AddClip("C0001", 30);
            device.Find<StorageSim>().AddClip("C0002", 30);
            StorageObject storage = Storage();

            ResponseReceivedEventArgs e = Rename(storage, "C0001", "C0002");

            // 409 is the code for the clashing name, and the response still carries the request's
            // message id.
            Assert.Equal(409, e.Exception.Code);
            Assert.NotEqual(0u, e.MessageId);
            // Both clips are still listed under their old names.
            Assert.Equal(new[] { "C0001", "C0002" }, ClipList(storage));
        }

        [Fact]
        public void UsbMediumMountsGetsFoldersAndFormatEmptiesIt()
        {
            StorageObject storage = Storage();
            UrmSeriesObject urm = Urm();

            // The steps depend on one another: medium 0 shows as ExternalStorage1, the folder is
            // made on it, the listing is read before and after formatting, and the medium is
            // unmounted last.
            var mounted = Await<MountResponseReceivedEventArgs>(h => storage.MountResponseReceived += h, () => storage.Mount("0"));
            var folder = Await<NewFolderResponseReceivedEventArgs>(h => storage.NewFolderResponseReceived += h,
                () => storage.NewFolder("ExternalStorage1/CLIPS"));
            var root = ExternalClipList(urm, "");
            var filled = ExternalClipList(urm, "ExternalStorage1");
            var formatted = Await<USBFormatResponseReceivedEventArgs>(h => storage.USBFormatResponseReceived += h, () => storage.USBFormat("0"));
            var emptied = ExternalClipList(urm, "ExternalStorage1");
            var unmounted = Await<UnMountResponseReceivedEventArgs>(h => storage.UnMountResponseReceived += h, () => storage.UnMount("0"));

            Assert.Equal(("0", "ExternalStorage1/CLIPS", "0", "0"), (mounted.DeviceId, folder.Path, formatted.DeviceId, unmounted.DeviceId));
            // Each listing line ends with the entry name, so the last space-separated field is
            // compared; the root lists ExternalStorage1 and NAS1.
            Assert.Equal(new[] { "ExternalStorage1", "NAS1" }, root.ClipList.Select(l => l.Split(' ').Last()));
            Assert.Equal("ExternalStorage1", filled.DirectoryPath);
            string line = Assert.Single(filled.ClipList);
            // The line of the new folder starts with 'd', marking a directory.
            Assert.Equal(('d', "CLIPS"), (line[0], line.Split(' ').Last()));
            // Formatting removes the folder, leaving the medium empty.
            Assert.Empty(emptied.ClipList);
        }

        [Fact]
        public void ExternalClipListOfAPathOnNoMountedMediumIsRefusedWithThePath()
        {
            UrmSeriesObject urm = Urm();

            // No medium has been mounted as ExternalStorage2 in this test.
            var e = ExternalClipList(urm, "ExternalStorage2/CLIPS");

            // The refusal carries code 550 and the path asked for, and no clip list.
            Assert.Equal(550, e.Exception.Code);
            Assert.Equal("ExternalStorage2/CLIPS", e.DirectoryPath);
            Assert.Null(e.ClipList);
        }

        [Fact]
        public void WarningsFollowTheMountStateOfTheMedia()
        {
            StorageObject storage = Storage();
            UrmSeriesObject urm = Urm();
            Func<GetWarningResponseReceivedEventArgs> warning = () => Await<GetWarningResponseReceivedEventArgs>(h => urm.GetWarningResponseReceived += h,
                () => urm.GetWarning());

            var before = warning();
            // Medium 1 shows as ExternalStorage2 in the warnings.
            Await<MountResponseReceivedEventArgs>(h => storage.MountResponseReceived += h, () => storage.Mount("1"));
            var after = warning();

            // Before any mount only the first NAS is reported, under the alias NAS1, with no alias
            // for the second.
            Assert.Equal((false, false, true, false, "NAS1", ""), (before.ExternalStorage1, before.ExternalStorage2, before.NasStorage1, before.NasStorage2, before.NasAliasName1, before.NasAliasName2));
            Assert.Equal((false, true), (after.ExternalStorage1, after.ExternalStorage2));
        }

        [Fact]
        public void UrmConfigurationAndRemainingTimeReachTheirEventArgs()
        {
            UrmSeriesObject urm = Urm();
            // The available size is read from the device's own properties, so the expected
            // remaining time follows whatever size it holds.
            long available = (long)device.Find<StorageSim>().Properties["AvailableSize"];

            var nas = Await<GetNasTransferDestPathConfigReceivedEventArgs>(h => urm.GetNasTransferDestPathConfigResponseReceived += h,
                () => urm.GetNasTransferDestPathConfig());
            var ccu = Await<GetCcuBasicConfigReceivedEventArgs>(h => urm.GetCcuBasicConfigResponseReceived += h, () => urm.GetCcuBasicConfig());
            var time = Await<GetRemainingTimeReceivedEventArgs>(h => urm.GetRemainingTimeResponseReceived += h,
                () => urm.GetRemainingTime(new List<string> { "capturer-1", "rp-1" }));

            // The NAS setting is compared with a record built the same way, with entry 0 enabled
            // as NAS1 at /vol1/.
            Assert.Equal(UrmSeriesSim.NasConfigRecord(0, true, "NAS1", "/vol1/"), Assert.Single(nas.ConfigList));
            Assert.Equal(UrmSeriesSim.CcuBasicConfigRecord("SIM-1000", "0000001", "1"), ccu.CcuBasicConfigData);
            // The expected time uses integer division at each step. The divisor is 200000 × 30 × 2
            // = 12000000, so an available size of 12000000 gives 12288000000 / 12000000 = 1024,
            // then 1024 / 60 = 17.
            Assert.Equal(available * 1024 / (200000L * 30 * 2) / 60, time.RemainingTime);
        }

        [Fact]
        public void Pws4000SeriesListsTheStorageClipsAsListingLines()
        {
            device.Find<StorageSim>().AddClip("C0001", 30);
            PWS4000SeriesObject pws = connection.CreatePWS4000SeriesObject(device.Find<Pws4000SeriesSim>().Id);
            pws.InitializeListener();

            var e = Await<global::NDCPWrapper.PWS4000Series.GetClipListResponseReceivedEventArgs>(h => pws.GetClipListResponseReceived += h, () => pws.GetClipList());

            // Splitting with RemoveEmptyEntries makes runs of spaces in the listing line count as
            // one separator.
            string[] fields = Assert.Single(e.ClipList).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(9, fields.Length);
            // For the clip added with 30, field 4 holds 6000000 (30 × 200000) and field 8 holds
            // the clip name.
            Assert.Equal(("6000000", "C0001"), (fields[4], fields[8]));
        }

        [Fact]
        public void TransferJobRunsOnTheDeviceUntilCancelled()
        {
            // A long clip keeps the transfer running, so the job still exists when it is queried
            // and cancelled.
            device.Find<StorageSim>().AddClip("C0001", 3000);
            TransfererObject transferer = connection.CreateTransfererObject(device.Find<TransfererSim>().Id);
            transferer.InitializeListener();
            Func<CancelTransferJobResponseReceivedEventArgs> cancel = () => Await<CancelTransferJobResponseReceivedEventArgs>(h => transferer.CancelTransferJobResponseReceived += h,
                () => transferer.CancelTransferJob("job-1"));

            var started = Await<RetrievePartialFileResponseReceivedEventArgs>(h => transferer.RetrievePartialFileResponseReceived += h,
                () => transferer.RetrievePartialFile("job-1", "C0001", "NAS1/vol1", false));
            var job = Await<GetTransferJobResponseReceivedEventArgs>(h => transferer.GetTransferJobResponseReceived += h,
                () => transferer.GetTransferJob("job-1"));
            var cancelled = cancel();
            // Cancelling the same job a second time is refused with 409, but the response still
            // names the job.
            var again = cancel();

            // The physical path is the destination folder joined with the clip name; the logical
            // path is the clip name alone.
            Assert.Equal(("job-1", "NAS1/vol1/C0001", "C0001"), (started.JobId, started.PhysicalFilePath, started.LogicalFilePath));
            Assert.Equal("job-1", job.JobId);
            Assert.Single(job.JobDatas);
            Assert.Null(cancelled.Exception);
            Assert.Equal("job-1", cancelled.JobId);
            Assert.Equal(409, again.Exception.Code);
            Assert.Equal("job-1", again.JobId);
        }

        [Fact]
        public void TransferJobQueryOfAnUnknownJobIsRefusedWithItsId()
        {
            TransfererObject transferer = connection.CreateTransfererObject(device.Find<TransfererSim>().Id);
            transferer.InitializeListener();

            var e = Await<GetTransferJobResponseReceivedEventArgs>(h => transferer.GetTransferJobResponseReceived += h,
                () => transferer.GetTransferJob("no-such-job"));

            // An unknown job gives code 404, echoes the id asked for and carries no job data.
            Assert.Equal(404, e.Exception.Code);
            Assert.Equal("no-such-job", e.JobId);
            Assert.Null(e.JobDatas);
        }
    }
}
