/*
 * Stand-in for the native ms::ndcp::capturer object (types, listener slots, requests; recorder
 * ports of both the Capturer and the Rp class use it) and the simulated recorder behind it: Open
 * sets the destination file, recording runs from Start (or an AUTOSTART Open) to Stop, and Stop
 * leaves the recorded clip on the destination storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ms.ndcp.sim;

namespace ms.ndcp.capturer
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnOpenResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnStartResponse = OnOpenResponse + 1,
            OnStopResponse = OnOpenResponse + 2, VtableSize = OnOpenResponse + 3;
    }

    internal struct OpenResponse { internal ms.ndcp.Response @base; }
    internal struct StartResponse { internal ms.ndcp.Response @base; }
    internal struct StopResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    internal static uint CapturerOpen(ms.ndcp.capturer.Object* o, Dictionary<string, object> filePath, string mode) => Impl<SimObject>(o).Send(ms.ndcp.capturer.ObjectListener.OnOpenResponse, d => ((CapturerSim)d).Open(filePath, mode));
    internal static uint CapturerStart(ms.ndcp.capturer.Object* o) => Impl<SimObject>(o).Send(ms.ndcp.capturer.ObjectListener.OnStartResponse, d => ((CapturerSim)d).Start());
    internal static uint CapturerStop(ms.ndcp.capturer.Object* o) => Impl<SimObject>(o).Send(ms.ndcp.capturer.ObjectListener.OnStopResponse, d => ((CapturerSim)d).Stop());
}

namespace ms.ndcp.sim
{
    public class CapturerSim : DeviceObject
    {
        DateTime recordingSince;

        public CapturerSim(string id, string port) : this("Capturer", id, port)
        {
        }

        protected CapturerSim(string className, string id, string port) : base(className, id, port)
        {
            Properties["Status"] = Wire.Status("IDLE");
            Properties["FileTimecode"] = Wire.Timecode(0);
            Properties["CurrentTimecode"] = Wire.Timecode(0);
            Properties["Destination"] = Wire.FilePath("0", "");
            Properties["FrameCount"] = 0L;
            Properties["Format"] = Wire.Transform("XAVC", 1920, 1080, "29.97");
            Properties["ProxyFileMode"] = "HD";
            Properties["GangList"] = new List<object>();
            Properties["AudioLevel"] = Wire.AudioLevel("dBFS", Enumerable.Repeat(-60.0, 8).ToArray());
            Properties["Loop"] = false;
            Writable.Add("ProxyFileMode");
            Writable.Add("GangList");
        }

        public bool Recording { get; private set; }

        internal Reply Open(Dictionary<string, object> filePath, string mode)
        {
            if (Recording)
                return Refuse(409, "recording");
            Change("Destination", filePath);
            return mode == "AUTOSTART" ? Start() : Changed("STANDBY");
        }

        internal Reply Start()
        {
            if (Recording)
                return Refuse(409, "recording");
            Recording = true;
            recordingSince = DateTime.Now;
            return Changed("REC");
        }

        /// <summary>Ends a recording and leaves its clip on the destination storage.</summary>
        internal Reply Stop()
        {
            if (!Recording)
                return Reply.Ok();
            Recording = false;
            long frames = Math.Max(1L, (long)((DateTime.Now - recordingSince).TotalSeconds * 30));
            Dictionary<string, object> dest = (Dictionary<string, object>)Properties["Destination"];
            StorageSim storage = Device.Objects.OfType<StorageSim>().FirstOrDefault(s => s.Name == (string)dest["Id"]) ?? Device.Find<StorageSim>();
            storage?.AddClip((string)dest["Name"], frames);
            Change(new Dictionary<string, object> { { "FrameCount", frames }, { "CurrentTimecode", Wire.Timecode(frames) } });
            return Changed("STANDBY");
        }

        Reply Changed(string status)
        {
            Change("Status", Wire.Status(status));
            return Reply.Ok();
        }
    }
}
