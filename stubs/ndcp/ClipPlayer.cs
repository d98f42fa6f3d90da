/*
 * Stand-in for the native ms::ndcp::clipplayer object (types, listener slots, requests) and the
 * simulated player behind it. Open cues a clip of a storage at its start (a clip the device does
 * not hold is refused with 50001); Play runs the frame clock at the given speed (within the Speed
 * capability), moving CurrentFrame and CurrentTimecode; at the end of the clip, or of the loop
 * range, the player wraps when Loop is set and otherwise stops there. Stop holds the current
 * frame; Step holds it and moves the given number of frames (back when negative), staying within
 * the clip. Goto seeks to a position (SOF, EOF, CURRENT), a timecode or a frame.
 * Status words: IDLE (no clip), PAUSING (clip cued or still), PLAYING.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ms.ndcp.sim;

namespace ms.ndcp.clipplayer
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnOpenResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnCloseResponse = OnOpenResponse + 1,
            OnPlayResponse = OnOpenResponse + 2, OnStopResponse = OnOpenResponse + 3, OnGotoResponse = OnOpenResponse + 4,
            OnStepResponse = OnOpenResponse + 5, OnCheckPlayableResponse = OnOpenResponse + 6, VtableSize = OnOpenResponse + 7;
    }

    internal struct OpenResponse { internal ms.ndcp.Response @base; }
    internal struct CloseResponse { internal ms.ndcp.Response @base; }
    internal struct PlayResponse { internal ms.ndcp.Response @base; }
    internal struct StopResponse { internal ms.ndcp.Response @base; }
    internal struct GotoResponse { internal ms.ndcp.Response @base; }
    internal struct StepResponse { internal ms.ndcp.Response @base; }
    internal struct CheckPlayableResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    static uint ClipPlayerRequest(ms.ndcp.clipplayer.Object* o, int slot, Func<ClipPlayerSim, Reply> request)
    {
        return Impl<SimObject>(o).Send(slot, d => request((ClipPlayerSim)d));
    }

    internal static uint ClipPlayerOpen(ms.ndcp.clipplayer.Object* o, Dictionary<string, object> filePath) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnOpenResponse, p => p.Open(filePath));
    internal static uint ClipPlayerClose(ms.ndcp.clipplayer.Object* o) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnCloseResponse, p => p.Close());
    internal static uint ClipPlayerPlay(ms.ndcp.clipplayer.Object* o, float speed) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnPlayResponse, p => p.Play(speed));
    internal static uint ClipPlayerStop(ms.ndcp.clipplayer.Object* o) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnStopResponse, p => p.Stop());
    internal static uint ClipPlayerStep(ms.ndcp.clipplayer.Object* o, int step) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnStepResponse, p => p.Step(step));
    internal static uint ClipPlayerGotoPosition(ms.ndcp.clipplayer.Object* o, string position) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoPosition(position));
    internal static uint ClipPlayerGotoTimecode(ms.ndcp.clipplayer.Object* o, Dictionary<string, object> timecode) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoTimecode(timecode));
    internal static uint ClipPlayerGotoFrame(ms.ndcp.clipplayer.Object* o, int frame) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoFrame(frame));
}

namespace ms.ndcp.sim
{
    public class ClipPlayerSim : DeviceObject
    {
        readonly FrameClock clock;
        double position;

        public ClipPlayerSim(string id, string port) : base("ClipPlayer", id, port)
        {
            Properties["Status"] = Wire.Status("IDLE");
            Properties["Destination"] = Wire.FilePath("0", "");
            Properties["Speed"] = 0.0;
            Properties["CurrentTimecode"] = Wire.Timecode(0);
            Properties["CurrentFrame"] = 0L;
            Properties["Loop"] = false;
            Properties["LoopRange"] = null;
            Properties["Source"] = null;
            Properties["Mode"] = "POSITION";
            Properties["SOF"] = 0L;
            Properties["EOF"] = 0L;
            Properties["AudioLevel"] = Wire.AudioLevel("dBFS", Enumerable.Repeat(-60.0, 8).ToArray());
            Properties["GangList"] = new List<object>();
            Capabilities["Speed"] = Wire.Range(-4.0, 4.0, 0.25);
            Capabilities["LoopRange"] = true;
            Writable.Add("Loop");
            Writable.Add("LoopRange");
            clock = new FrameClock(this, Tick);
        }

        Dictionary<string, object> Source { get { return (Dictionary<string, object>)Properties["Source"]; } }
        long Eof { get { return (long)Properties["EOF"]; } }

        /// <summary>The clip a file path names on the device's storages, or null.</summary>
        internal static Dictionary<string, object> ClipOf(Device device, Dictionary<string, object> filePath)
        {
            StorageSim storage = CapturerSim.StorageOf(device, filePath);
            Dictionary<string, object> clip = null;
            storage?.Clips.TryGetValue((string)filePath["Name"], out clip);
            return clip;
        }

        internal Reply Open(Dictionary<string, object> filePath)
        {
            Dictionary<string, object> clip = ClipOf(Device, filePath);
            if (clip == null)
                return Refuse(50001, "cannot open clip: " + filePath["Name"]);
            clock.Stop();
            Change(new Dictionary<string, object> { { "Destination", filePath }, { "Source", clip }, { "Speed", 0.0 }, { "EOF", clip["Duration"] } });
            Seek(0);
            return Status("PAUSING");
        }

        internal Reply Close()
        {
            clock.Stop();
            Change(new Dictionary<string, object> { { "Source", null }, { "Speed", 0.0 }, { "EOF", 0L } });
            Seek(0);
            return Status("IDLE");
        }

        internal Reply Play(float speed)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            Dictionary<string, object> range = (Dictionary<string, object>)Capabilities["Speed"];
            if (speed < (double)range["MinValue"] || speed > (double)range["MaxValue"])
                return Refuse(400, "speed out of range: " + speed);
            Change("Speed", (double)speed);
            clock.Start();
            return Status("PLAYING");
        }

        internal Reply Stop()
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            Hold();
            return Reply.Ok();
        }

        /// <summary>Holds the current frame and moves by step frames, no further than the start or end of the clip.</summary>
        internal Reply Step(int step)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            Hold();
            Seek(Math.Max(0L, Math.Min(Eof, (long)position + step)));
            return Reply.Ok();
        }

        void Hold()
        {
            clock.Stop();
            Change("Speed", 0.0);
            Status("PAUSING");
        }

        internal override Reply SetProperty(Dictionary<string, object> values)
        {
            object value;
            if (values.TryGetValue("Loop", out value) && !(value is bool))
                return Refuse(400, "Loop takes a bool");
            if (values.TryGetValue("LoopRange", out value) && value != null && !IsLoopRange(value as Dictionary<string, object>))
                return Refuse(400, "LoopRange takes a start and an end position");
            return base.SetProperty(values);
        }

        /// <summary>A loop range the player takes: Start and End each a POSITION mode of SOF or EOF.</summary>
        static bool IsLoopRange(Dictionary<string, object> range)
        {
            return range != null && new[] { "Start", "End" }.All(k => range.TryGetValue(k, out object m) && m is Dictionary<string, object> mode
                && (string)mode["Type"] == "POSITION" && ((string)mode["Value"] == "SOF" || (string)mode["Value"] == "EOF"));
        }

        /// <summary>The frame of the loop range's Start or End; otherwise when no range is set.</summary>
        long Frame(string end, long otherwise)
        {
            Dictionary<string, object> range = (Dictionary<string, object>)Properties["LoopRange"];
            if (range == null)
                return otherwise;
            return (string)((Dictionary<string, object>)range[end])["Value"] == "EOF" ? Eof : 0L;
        }

        /// <summary>
        /// One tick of playback: moves by the speed; past the end (or the start, playing
        /// backwards) it wraps within the loop range when Loop is set, and otherwise holds there.
        /// </summary>
        void Tick()
        {
            bool loop = (bool)Properties["Loop"];
            long first = loop ? Frame("Start", 0L) : 0L;
            long last = loop ? Frame("End", Eof) : Eof;
            double next = position + (double)Properties["Speed"] * FrameClock.FramesPerTick;
            if (next > last || next < first)
            {
                if (!loop)
                {
                    Seek(next > last ? last : first);
                    Hold();
                    return;
                }
                next = next > last ? first : last;
            }
            long frame = (long)position;
            position = next;
            if ((long)next != frame)
                Change(new Dictionary<string, object> { { "CurrentFrame", (long)next }, { "CurrentTimecode", Wire.Timecode((long)next) } });
        }

        internal Reply GotoPosition(string position)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            switch (position)
            {
                case "SOF":
                    return GotoFrame(0);
                case "EOF":
                    return GotoFrame((int)Eof);
                case "CURRENT":
                    return Reply.Ok();
            }
            return Refuse(400, "unknown position: " + position);
        }

        internal Reply GotoTimecode(Dictionary<string, object> tc)
        {
            long frame = (((long)tc["Hour"] * 60 + (long)tc["Minute"]) * 60 + (long)tc["Second"]) * 30 + (long)tc["Frame"];
            return GotoFrame((int)frame);
        }

        internal Reply GotoFrame(int frame)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            if (frame < 0 || frame > Eof)
                return Refuse(416, "frame out of range: " + frame);
            Seek(frame);
            return Reply.Ok();
        }

        void Seek(long frame)
        {
            position = frame;
            Change(new Dictionary<string, object> { { "CurrentFrame", frame }, { "CurrentTimecode", Wire.Timecode(frame) } });
        }

        Reply Status(string status)
        {
            Change("Status", Wire.Status(status));
            return Reply.Ok();
        }
    }
}
