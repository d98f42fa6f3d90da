/*
 * Walks clip player port 1 of a PWS server through a whole playback session: open, play at double
 * speed, stop, cue, step, loop and close. Each step is checked through the events IngestManager
 * raises, armed before the call. FrameAfter does this for every command that moves the play
 * position, so each of those checks waits for port 1 to report exactly the expected frame.
 */
using System.Threading.Tasks;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.DeviceJobs
{
    /// <summary>Playing a stored clip on a clip player port, as the playback panel does.</summary>
    [Collection(IngestHarness.Collection)]
    public class DevicePlaybackTests : DeviceHarness
    {
        [Fact]
        public async Task ClipPlayer_OpenPlayCueStepLoopStopClose()
        {
            var (manager, server, device) = await ConnectPws();
            int id = server.ServerId;
            device.Find<StorageSim>().AddClip("clip001.mxf", 300);
            Assert.Equal(new[] { "clip001.mxf" }, await DeviceStorageTests.ClipNames(manager, id));

            var opened = Next<PortInfoEventArgs>(h => manager.OpenClipCompleted += h);
            var clip = Next<ClipInfoChangedEventArgs>(h => manager.ClipInfoChanged += h, e => e.PortId == 1);
            manager.OpenClipAsync(id, 1, "0", "clip001.mxf");
            Assert.Null((await opened).Exception);
            // The clip task is awaited twice and gives the same event both times. 300 is the frame
            // count AddClip was given.
            Assert.Equal(("clip001.mxf", 300), ((await clip).ClipName, (await clip).Duration));

            var started = Next<PortInfoEventArgs>(h => manager.StartPlaybackCompleted += h);
            // All four events are armed before playback starts, since the device may report speed,
            // status and position in any order.
            var speed = Next<SpeedChangedEventArgs>(h => manager.SpeedChanged += h, e => e.Speed == 2f);
            var playing = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h, e => e.ClassType == ClassType.ClipPlayer && e.Status == StatusType.Playing);
            var moving = Next<CurrentFrameChangedEventArgs>(h => manager.CurrentFrameChanged += h, e => e.CurrenFrame > 0);
            manager.StartPlaybackAsync(id, 1, 2f);
            await started;
            await speed;
            await playing;
            await moving;

            var stopped = Next<PortInfoEventArgs>(h => manager.StopPlaybackCompleted += h);
            var still = Next<SpeedChangedEventArgs>(h => manager.SpeedChanged += h, e => e.Speed == 0f);
            manager.StopPlaybackAsync(id, 1);
            await stopped;
            await still;

            Assert.Equal(0, await FrameAfter(manager, () => manager.CueupPositionAsync(id, 1, Position.Sof), 0));
            Assert.Equal(300, await FrameAfter(manager, () => manager.CueupPositionAsync(id, 1, Position.Eof), 300));
            // Timecode 0:00:01:15 non-drop is 1 second at 30 frames plus 15 frames, which is frame
            // 45.
            Assert.Equal(45, await FrameAfter(manager, () => manager.CueupTimecodeAsync(id, 1, new Timecode(FrameMode.NDF, 0, 0, 1, 15, false)), 45));
            Assert.Equal(100, await FrameAfter(manager, () => manager.GotoFrameAsync(id, 1, 100), 100));

            Assert.Equal(101, await FrameAfter(manager, () => manager.StepNextFrameAsync(id, 1), 101));
            Assert.Equal(100, await FrameAfter(manager, () => manager.StepPreviousFrameAsync(id, 1), 100));

            var loop = Next<LoopChangedEventArgs>(h => manager.LoopChanged += h, e => e.PortId == 1 && e.ClassType == ClassType.ClipPlayer);
            manager.SetLoopAsync(id, 1, true);
            Assert.True((await loop).IsLoop);
            // The loop range is sent only after the manager says this server allows it. No manager
            // event follows, so the check polls the simulated player's LoopRange property.
            Assert.True(manager.EnableLoopRange(id));
            manager.SetLoopRangeAsync(id, 1, true);
            await Eventually(() => device.Find<ClipPlayerSim>().Properties["LoopRange"] != null);

            var closed = Next<PortInfoEventArgs>(h => manager.CloseClipCompleted += h);
            var idle = Next<StatusChangedEventArgs>(h => manager.StatusChanged += h, e => e.ClassType == ClassType.ClipPlayer && e.Status == StatusType.Idle);
            manager.CloseClipAsync(id, 1);
            await closed;
            await idle;
        }

        /// <summary>
        /// The match already requires CurrenFrame to equal frame, so the value returned always
        /// equals frame. A wrong position therefore shows as a timeout, not as a failed
        /// Assert.Equal.
        /// </summary>
        static async Task<int> FrameAfter(IngestManager manager, System.Action cue, int frame)
        {
            var moved = Next<CurrentFrameChangedEventArgs>(h => manager.CurrentFrameChanged += h, e => e.PortId == 1 && e.CurrenFrame == frame);
            cue();
            return (await moved).CurrenFrame;
        }
    }
}
