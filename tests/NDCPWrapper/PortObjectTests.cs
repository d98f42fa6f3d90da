/*
 * Exercises the capturer, clip player, Rp and SDI port objects against the simulated device, each
 * over the connection this test instance opens. Subscribe turns an object's property-change
 * notifications into a blocking queue. Each test then issues requests through the fixture's Await
 * helper, handing it the response event to hook and the call that triggers it. Until reads the
 * queue in arrival order, so the checks follow the order in which the device reports changes.
 * Results are judged by the Exception on the response args, and some are compared with the
 * simulator's own state, such as the storage clip list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ms.ndcp.sim;
using NDCPWrapper;
using NDCPWrapper.Capturer;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Rp;
using NDCPWrapper.Sdi;
using NDCPWrapper.Type;
using Xunit;

namespace RecControl.Tests.NDCPWrapper
{
    /// <summary>The recorder, player, Rp and SDI port objects against the simulated device.</summary>
    public class PortObjectTests : DeviceConnectionFixture
    {
        /// <summary>
        /// Set once in the constructor; xUnit builds a new instance for every test, so each test
        /// starts with its own connected session.
        /// </summary>
        readonly WSConnection connection;

        public PortObjectTests()
        {
            connection = Connect();
        }

        /// <summary>Subscribes the object; its change notifications arrive in the returned queue.</summary>
        static BlockingCollection<Dictionary<string, object>> Subscribe(global::NDCPWrapper.Object o)
        {
            // A blocking queue lets the test thread wait in Until until a handler adds a change.
            BlockingCollection<Dictionary<string, object>> changes = new BlockingCollection<Dictionary<string, object>>();
            // The handler goes on before Subscribe is sent, so a notification that follows
            // straight after the subscribe answer still lands in the queue.
            o.PropertyChangedNotifyReceived += (s, e) => changes.Add(e.Property);
            // A failed subscription fails the test here rather than later as a missing change.
            Assert.Null(Await<ResponseReceivedEventArgs>(h => o.SubscribeResponseReceived += h, () => o.Subscribe()).Exception);
            return changes;
        }

        /// <summary>
        /// The next notification whose property, of the type Ingest reads, matches; the ones
        /// before it go to passed.
        /// </summary>
        static Dictionary<string, object> Until<T>(BlockingCollection<Dictionary<string, object>> changes, string name, Func<T, bool> match, List<Dictionary<string, object>> passed = null)
        {
            Dictionary<string, object> change;
            // TryTake waits up to Wait for each item and returns false when nothing comes in time,
            // which ends the loop and throws below. A matching change is taken off the queue, so a
            // later Until starts after it.
            while (changes.TryTake(out change, Wait))
            {
                // Assert.IsType fails the test if the property holds another CLR type than T, so
                // every Until also checks the wrapper's typing. Changes without the name, or that
                // do not match, go to passed when one is given and are otherwise dropped.
                if (change.ContainsKey(name) && match(Assert.IsType<T>(change[name])))
                    return change;
                passed?.Add(change);
            }
            throw new Xunit.Sdk.XunitException("no " + name + " change came");
        }

        static bool Is(string status, Status s)
        {
            return s.StatusInfo == status;
        }

        ClipPlayerObject Player()
        {
            // Every object in these tests gets InitializeListener before its first request.
            ClipPlayerObject player = connection.CreateClipPlayerObject(device.Find<ClipPlayerSim>().Id);
            player.InitializeListener();
            return player;
        }

        static ResponseReceivedEventArgs Open(ClipPlayerObject player, string clipName)
        {
            // The clip is named without an extension on storage "0"; the response args are
            // returned so callers can check Exception.
            return Await<ResponseReceivedEventArgs>(h => player.OpenResponseReceived += h, () => player.Open(new FilePath("0", clipName)));
        }

        static ResponseReceivedEventArgs Goto(ClipPlayerObject player, Func<uint> request)
        {
            // The request is passed as a delegate, so one helper serves GotoTimecode, GotoPosition
            // and GotoFrame, which all answer on GotoResponseReceived.
            return Await<ResponseReceivedEventArgs>(h => player.GotoResponseReceived += h, request);
        }

        [Fact]
        public void RecordingCountsFramesUntilStopAndLeavesAClipOfThatLength()
        {
            CapturerObject capturer = connection.CreateCapturerObject(device.Find<CapturerSim>().Id);
            capturer.InitializeListener();
            var changes = Subscribe(capturer);

            ResponseReceivedEventArgs opened = Await<ResponseReceivedEventArgs>(h => capturer.OpenResponseReceived += h,
                () => capturer.Open(new FilePath("0", "REC01"), "AUTOSTART"));
            // The destination is reported with ".mxf" added: "REC01" becomes "REC01.mxf".
            Until<FilePath>(changes, "Destination", f => f.Name == "REC01.mxf");
            Until<Status>(changes, "Status", s => Is("CAPTURING", s));
            // Waits for at least 6 frames so that the clip has a length before Stop.
            Dictionary<string, object> tick = Until<uint>(changes, "FrameCount", n => n >= 6);
            ResponseReceivedEventArgs stopped = Await<ResponseReceivedEventArgs>(h => capturer.StopResponseReceived += h, () => capturer.Stop());
            // The matching tick is seeded into the list, so if no further FrameCount change
            // arrives before READY, FindLast still has a count to read.
            List<Dictionary<string, object>> ticks = new List<Dictionary<string, object>> { tick };
            Until<Status>(changes, "Status", s => Is("READY", s), ticks);

            Assert.Null(opened.Exception);
            Assert.Null(stopped.Exception);
            // The last frame count reported before READY is taken as the final length of the
            // recording.
            Dictionary<string, object> last = ticks.FindLast(t => t.ContainsKey("FrameCount"));
            uint frames = (uint)last["FrameCount"];
            Timecode file = Assert.IsType<Timecode>(last["FileTimecode"]);
            // At 30 frames per second, 7 frames gives second 0 frame 7, and 45 frames gives second
            // 1 frame 15.
            Assert.Equal(frames, (uint)(file.Second * 30 + file.Frame));
            Assert.IsType<Timecode>(last["CurrentTimecode"]);
            // frames is widened to long because the storage simulator holds Duration as a boxed
            // long, and a boxed uint would not compare equal to it.
            Assert.Equal((long)frames, device.Find<StorageSim>().Clips["REC01.mxf"]["Duration"]);
        }

        [Fact]
        public void PlayMovesTheFrameAtItsSpeedAndHoldsAtTheEnd()
        {
            // A 12-frame clip, so playback reaches its end within a few changes.
            device.Find<StorageSim>().AddClip("CLIP01", 12);
            ClipPlayerObject player = Player();
            var changes = Subscribe(player);
            Assert.Null(Open(player, "CLIP01").Exception);

            ResponseReceivedEventArgs played = Await<ResponseReceivedEventArgs>(h => player.PlayResponseReceived += h, () => player.Play(2f));
            // The first nonzero Speed change must carry exactly the requested 2.
            Assert.Equal(2f, Assert.IsType<float>(Until<float>(changes, "Speed", v => v != 0f)["Speed"]));
            Dictionary<string, object> moved = Until<int>(changes, "CurrentFrame", f => f > 0);
            Until<int>(changes, "CurrentFrame", f => f == 12);
            List<Dictionary<string, object>> held = new List<Dictionary<string, object>>();
            Until<Status>(changes, "Status", s => Is("PAUSING", s), held);

            Assert.Null(played.Exception);
            // From frame 0 at speed 2, the first reported move is to frame 6, and the timecode's
            // Frame agrees with it.
            Assert.Equal(6, moved["CurrentFrame"]);
            Assert.Equal(6, Assert.IsType<Timecode>(moved["CurrentTimecode"]).Frame);
            // Among the changes before PAUSING, one sets Speed to 0: at frame 12 the player stops
            // moving instead of running past the end.
            Assert.Contains(held, c => c.ContainsKey("Speed") && (float)c["Speed"] == 0f);
        }

        [Fact]
        public void LoopSetThroughSetPropertyWrapsPlaybackToTheStartOfTheRange()
        {
            device.Find<StorageSim>().AddClip("CLIP01", 12);
            ClipPlayerObject player = Player();
            var changes = Subscribe(player);
            Assert.Null(Open(player, "CLIP01").Exception);

            ResponseReceivedEventArgs set = Await<ResponseReceivedEventArgs>(h => player.SetPropertyResponseReceived += h,
                () => player.SetProperty(new Dictionary<string, object> { { "Loop", true }, { "LoopRange", new LoopRange(new Mode("POSITION", "SOF"), new Mode("POSITION", "EOF")) } }));
            // The Loop change also carries LoopRange, which is read from the same notification
            // below.
            Dictionary<string, object> loop = Until<bool>(changes, "Loop", v => v);
            Await<ResponseReceivedEventArgs>(h => player.PlayResponseReceived += h, () => player.Play(4f));
            Until<int>(changes, "CurrentFrame", f => f == 12);
            // After frame 12, frame 0 follows, so playback wrapped to the start of the range.
            Until<int>(changes, "CurrentFrame", f => f == 0);
            // Stops the looping playback, which would otherwise keep running.
            Await<ResponseReceivedEventArgs>(h => player.StopResponseReceived += h, () => player.Stop());

            Assert.Null(set.Exception);
            LoopRange range = Assert.IsType<LoopRange>(loop["LoopRange"]);
            Assert.Equal(("POSITION", "SOF", "EOF"), (range.Start.Type, range.Start.Value, range.End.Value));
        }

        [Fact]
        public void GotoMovesToTheTimecodeFrameOrPositionAndRefusesAFrameOutsideTheClip()
        {
            device.Find<StorageSim>().AddClip("CLIP01", 60);
            ClipPlayerObject player = Player();
            var changes = Subscribe(player);
            Assert.Null(Open(player, "CLIP01").Exception);
            // Waits for PAUSING after Open before moving the position.
            Until<Status>(changes, "Status", s => Is("PAUSING", s));

            ResponseReceivedEventArgs toTimecode = Goto(player, () => player.GotoTimecode(new Timecode("NDF", 0, 0, 1, 5, false)));
            // Takes whatever CurrentFrame comes next, since the expected value is asserted
            // afterwards.
            Dictionary<string, object> atTimecode = Until<int>(changes, "CurrentFrame", f => true);
            ResponseReceivedEventArgs toEnd = Goto(player, () => player.GotoPosition("EOF"));
            Dictionary<string, object> atEnd = Until<int>(changes, "CurrentFrame", f => true);
            ResponseReceivedEventArgs beyond = Goto(player, () => player.GotoFrame(61));

            Assert.Null(toTimecode.Exception);
            // Timecode 0:0:1:5 at 30 frames per second is 1 × 30 + 5 = 35.
            Assert.Equal(35, atTimecode["CurrentFrame"]);
            Assert.Equal((1, 5), (((Timecode)atTimecode["CurrentTimecode"]).Second, ((Timecode)atTimecode["CurrentTimecode"]).Frame));
            Assert.Null(toEnd.Exception);
            // EOF on a 60-frame clip is frame 60, so the clip length itself is a valid position,
            // while 61 is refused with 416.
            Assert.Equal(60, atEnd["CurrentFrame"]);
            Assert.Equal(416, beyond.Exception.Code);
        }

        [Fact]
        public void OpenOfAClipTheDeviceDoesNotHoldIsRefused()
        {
            ClipPlayerObject player = Player();
            RpObject rp = connection.CreateRpObject(device.Find<RpSim>().Id);
            rp.InitializeListener();

            ResponseReceivedEventArgs played = Open(player, "NOCLIP");
            ResponseReceivedEventArgs changed = Await<ResponseReceivedEventArgs>(h => rp.OpenResponseReceived += h,
                () => rp.Open(new FilePath("0", "NOCLIP"), "CHANGEPLAYBACK"));

            // The clip player and the Rp refuse a missing clip with the same code, 50001, and the
            // player's message names the clip.
            Assert.Equal(50001, played.Exception.Code);
            Assert.Contains("NOCLIP", played.Exception.Message);
            Assert.Equal(50001, changed.Exception.Code);
        }

        [Fact]
        public void RpChangedToPlaybackRunsTheClipToItsEnd()
        {
            device.Find<StorageSim>().AddClip("CLIP01", 6);
            RpObject rp = connection.CreateRpObject(device.Find<RpSim>().Id);
            rp.InitializeListener();
            var changes = Subscribe(rp);

            ResponseReceivedEventArgs opened = Await<ResponseReceivedEventArgs>(h => rp.OpenResponseReceived += h,
                () => rp.Open(new FilePath("0", "CLIP01"), "CHANGEPLAYBACK"));
            // In CHANGEPLAYBACK mode the Rp starts playing on its own, reaches frame 6 of the
            // 6-frame clip and returns to READY.
            Until<Status>(changes, "Status", s => Is("PLAYING", s));
            Until<Timecode>(changes, "CurrentTimecode", t => t.Frame == 6);
            Until<Status>(changes, "Status", s => Is("READY", s));

            Assert.Null(opened.Exception);
        }

        [Fact]
        public void SdiReportsTheStatusOfItsSignal()
        {
            SdiSim sim = device.Find<SdiSim>();
            SdiObject sdi = connection.CreateSdiObject(sim.Id);
            sdi.InitializeListener();
            var changes = Subscribe(sdi);

            // GetProperty results are keyed by object id, so the SDI's own entry is taken.
            Dictionary<string, object> held = Await<GetPropertyResponseReceivedEventArgs>(h => sdi.GetPropertyResponseReceived += h,
                () => sdi.GetProperty(new List<string> { "Status" })).Result[sdi.Id];
            // The value is read before the simulator changes it, so held still shows LOCKED and
            // the UNLOCK arrives only as a notification.
            sim.Change("Status", Wire.Status("UNLOCK"));

            Assert.Equal("SDI-1", sdi.Name);
            Assert.Equal("LOCKED", Assert.IsType<Status>(held["Status"]).StatusInfo);
            Until<Status>(changes, "Status", s => Is("UNLOCK", s));
        }
    }
}
