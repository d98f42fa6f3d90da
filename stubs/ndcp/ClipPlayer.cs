/*
 * Stand-in for the native ms::ndcp::clipplayer object (types, listener slots, requests) and the
 * simulated player behind it: it opens a clip of a storage, plays, stops and seeks within it.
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
    internal static uint ClipPlayerGotoPosition(ms.ndcp.clipplayer.Object* o, string position) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoPosition(position));
    internal static uint ClipPlayerGotoTimecode(ms.ndcp.clipplayer.Object* o, Dictionary<string, object> timecode) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoTimecode(timecode));
    internal static uint ClipPlayerGotoFrame(ms.ndcp.clipplayer.Object* o, int frame) => ClipPlayerRequest(o, ms.ndcp.clipplayer.ObjectListener.OnGotoResponse, p => p.GotoFrame(frame));
}

namespace ms.ndcp.sim
{
    public class ClipPlayerSim : DeviceObject
    {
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
        }

        Dictionary<string, object> Source { get { return (Dictionary<string, object>)Properties["Source"]; } }

        internal Reply Open(Dictionary<string, object> filePath)
        {
            StorageSim storage = Device.Objects.OfType<StorageSim>().FirstOrDefault(s => s.Name == (string)filePath["Id"]) ?? Device.Find<StorageSim>();
            Dictionary<string, object> clip;
            if (storage == null || !storage.Clips.TryGetValue((string)filePath["Name"], out clip))
                return Refuse(404, "no such clip: " + filePath["Name"]);
            Change(new Dictionary<string, object> { { "Destination", filePath }, { "Source", clip }, { "EOF", clip["Duration"] } });
            Seek(0);
            return Status("PAUSE");
        }

        internal Reply Close()
        {
            Change(new Dictionary<string, object> { { "Source", null }, { "Speed", 0.0 }, { "EOF", 0L } });
            Seek(0);
            return Status("IDLE");
        }

        internal Reply Play(float speed)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            Change("Speed", (double)speed);
            return Status("PLAY");
        }

        internal Reply Stop()
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            Change("Speed", 0.0);
            return Status("PAUSE");
        }

        internal Reply GotoPosition(string position)
        {
            if (Source == null)
                return Refuse(409, "no clip open");
            if (position == "SOF")
                return GotoFrame(0);
            if (position == "EOF")
                return GotoFrame(Convert.ToInt32(Properties["EOF"]));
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
            if (frame < 0 || frame > Convert.ToInt64(Properties["EOF"]))
                return Refuse(416, "frame out of range: " + frame);
            Seek(frame);
            return Reply.Ok();
        }

        void Seek(long frame)
        {
            Change(new Dictionary<string, object> { { "CurrentFrame", frame }, { "CurrentTimecode", Wire.Timecode(frame) } });
        }

        Reply Status(string status)
        {
            Change("Status", Wire.Status(status));
            return Reply.Ok();
        }
    }
}
