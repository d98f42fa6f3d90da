/*
 * Records on the capturer port of a PWS server and on the Rp port of an HDCU server, and reads and
 * pushes the SDI input status. Each test arms every event it expects with Next before sending the
 * command, because the device may report status, file path, timecode and frame count in any order.
 * The first test carries one clip through recording, the clip list and an MWA transfer job to
 * completion. It then checks that the remaining-time request and its answer share a message id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ingest;
using Ingest.Device;
using Ingest.MWA;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>Recording on capturer and Rp ports, and the SDI inputs, as the recording panels use them.</summary>
    [Collection(IngestHarness.Collection)]
    public class DeviceRecordingTests : DeviceHarness
    {
        [Fact]
        public async Task Capturer_RecordsAnMxfClip_ClosesItsFileAtStop_ThenTheClipIsListedAndTransferred_AndTimeRemains()
        {
            var (manager, server, _) = await ConnectPws();
            int id = server.ServerId;
            var capturing = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h,
                e => e.ClassType == ClassType.Capturer && e.PortId == 1 && e.Status == StatusType.Capturing);
            // The port reports the recording name with the .mxf extension added.
            var path = Next<FilePathChangedEventArgs>(h => manager.FilePathChanged += h, e => e.PortId == 1 && e.Name == "Interview_01.mxf");
            var timecode = Next<TimecodeChangedEventArgs>(h => manager.CurrentTimecodeChanged += h,
                e => e.ClassType == ClassType.Capturer && e.PortId == 1 && (e.Second > 0 || e.Frame > 0));
            var frames = Next<FrameCountChangedEventArgs>(h => manager.FrameCountChanged += h, e => e.PortId == 1 && e.FrameCount > 0);

            manager.StartRecordingAsync(id, 1, "Interview_01");
            await capturing;
            await path;
            await timecode;
            await frames;

            var stopped = Next<PortInfoEventArgs>(h => manager.StopRecordingCompleted += h);
            // An empty file path is what resets the port's transfer flags in the recording panel.
            var closed = Next<FilePathChangedEventArgs>(h => manager.FilePathChanged += h, e => e.PortId == 1 && e.Name == "");
            manager.StopRecordingAsync(id, 1);
            Assert.Equal(1, (await stopped).PortId);
            await closed;
            Assert.Equal(new[] { "Interview_01.mxf" }, await DeviceStorageTests.ClipNames(manager, id));

            // The recording panel's auto-transfer registers the file path the port reported.
            var registered = Next<RegisterTransferJobListCompletedEventArgs>(h => manager.RegisterTransferJobListCompleted += h);
            // The path task has already completed, so awaiting it again gives the same
            // Interview_01.mxf name. IdList maps that name to the job id MWA assigned.
            manager.RegisterTransferJobAsync(id, (await path).Name, "/dst", "", false);
            var job = (await registered).IdList["Interview_01.mxf"];
            await Eventually(() => manager.GetTransferJobList(id, TransferStatus.Completed).Any(x => x.Id == job));

            var remaining = Next<GetRemainingTimeCompletedEventArgs>(h => manager.GetRemainingTimeCompleted += h);
            uint messageId = manager.GetRemainingTimeAsync(id, new List<int> { 1 });
            Assert.NotEqual(0u, messageId);
            var time = await remaining;
            // The id returned by the call comes back in the event, which ties the answer to this
            // request.
            Assert.Equal(messageId, time.MessageId);
            Assert.True(time.RemaingTime > 0);
        }

        [Fact]
        public async Task Rp_RecordsAClip()
        {
            var (manager, server, _) = await ConnectHdcu();
            int id = server.ServerId;
            Assert.Contains(1, manager.GetRpPortInfoDictionary(id).Keys);

            var capturing = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h,
                e => e.ClassType == ClassType.Rp && e.PortId == 1 && e.Status == StatusType.Capturing);
            // The RP panel's elapsed timecode needs the port's frame rate, which only this event gives, and its frame count.
            var video = Next<VideoChangedEventArgs>(h => manager.VideoChanged += h, e => e.PortId == 1);
            var frames = Next<FrameCountChangedEventArgs>(h => manager.FrameCountChanged += h, e => e.PortId == 1 && e.FrameCount > 0);
            manager.StartRpRecordingAsync(id, 1, "rp001");
            await capturing;
            Assert.Equal("29.97p", (await video).Framerate);
            await frames;

            var stopped = Next<PortInfoEventArgs>(h => manager.StopRecordingCompleted += h);
            // A second start on the same Rp port ends the first recording: StopRecordingCompleted
            // arrives and rp001.mxf is then listed.
            manager.StartRpRecordingAsync(id, 1, "rp002");
            await stopped;
            Assert.Contains("rp001.mxf", await DeviceStorageTests.ClipNames(manager, id));
        }

        [Fact]
        public async Task Rp_StopEndsTheRecording_AndTheCapturerKeepsRecording()
        {
            var (manager, server, _) = await ConnectHdcu();
            int id = server.ServerId;
            var rpCapturing = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h,
                e => e.ClassType == ClassType.Rp && e.PortId == 1 && e.Status == StatusType.Capturing);
            var capturing = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h,
                e => e.ClassType == ClassType.Capturer && e.PortId == 1 && e.Status == StatusType.Capturing);
            manager.StartRpRecordingAsync(id, 1, "rp010");
            manager.StartRecordingAsync(id, 1, "rec010");
            await rpCapturing;
            await capturing;

            var rpReady = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h,
                e => e.ClassType == ClassType.Rp && e.PortId == 1 && e.Status != StatusType.Capturing);
            manager.StopRpRecordingAsync(id, 1);
            Assert.Equal(StatusType.Ready, (await rpReady).Status);
            Assert.Contains("rp010.mxf", await DeviceStorageTests.ClipNames(manager, id));
            // The capturer is still recording, so its clip is not in the list yet.
            Assert.DoesNotContain("rec010.mxf", await DeviceStorageTests.ClipNames(manager, id));
        }

        [Fact]
        public async Task Sdi_StatusReadAndPushed()
        {
            var (manager, server, device) = await ConnectPws();

            var locked = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h, e => e.ClassType == ClassType.Sdi && e.PortId == 1);
            // The answer to this read arrives as a StatusChanged event of class Sdi, not as a
            // completion event of its own.
            manager.GetSdiStatusAsync(server.ServerId);
            Assert.Equal(StatusType.Locked, (await locked).Status);

            var unlocked = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h, e => e.ClassType == ClassType.Sdi && e.PortId == 1);
            // Change pushes a new Status property from the device. Wire.Status builds it with an
            // empty message list.
            device.Find<SdiSim>().Change("Status", Wire.Status("UNLOCK"));
            Assert.Equal(StatusType.Unlock, (await unlocked).Status);
        }
    }
}
