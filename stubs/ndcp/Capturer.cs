/*
 * Stand-in for the native ms::ndcp::capturer object (types, listener slots, requests; recorder
 * ports of both the Capturer and the Rp class use it) and the simulated recorder behind it. Open
 * names the destination clip on a storage (mode "AUTOSTART" starts recording at once); the
 * recorder writes an MXF file, so the clip and the port's Destination are "<name>.mxf". While
 * recording, the port's frame clock counts FrameCount and FileTimecode (the position in the clip)
 * and runs CurrentTimecode (the port's timecode generator, which runs only while recording), and
 * reports each tick to subscribers; a start also reports the recording's Format (its frame rate
 * and size), which an Rp port is never asked for. Stop leaves the recorded clip on the
 * destination storage and empties the Destination's name, as the port then has no file open.
 * Status words: IDLE (nothing opened yet), STANDBY (opened), CAPTURING, READY (stopped).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
    /// <summary>
    /// A port's frame clock: while running, it calls the port's tick under the device lock every
    /// TickMilliseconds; a tick is FramesPerTick frames at 30 frames a second.
    /// </summary>
    public sealed class FrameClock
    {
        public const int TickMilliseconds = 100, FramesPerTick = 3;
        readonly DeviceObject port;
        readonly Action tick;
        Timer timer;

        public FrameClock(DeviceObject port, Action tick)
        {
            this.port = port;
            this.tick = tick;
        }

        public void Start()
        {
            if (timer != null)
                return;
            Timer t = null;
            t = timer = new Timer(_ => Tick(t));
            t.Change(TickMilliseconds, TickMilliseconds);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        void Tick(Timer t)
        {
            lock (port.Device.Sync)
            {
                if (timer == t)
                    tick();
            }
        }
    }

    public class CapturerSim : DeviceObject
    {
        protected readonly FrameClock Clock;
        long frames;
        long generator;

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
            Properties["Format"] = Wire.Transform("H264", 1920, 1080, "29.97p");
            Properties["ProxyFileMode"] = "HD";
            Properties["GangList"] = new List<object>();
            Properties["AudioLevel"] = Wire.AudioLevel("dBFS", Enumerable.Repeat(-60.0, 8).ToArray());
            Properties["Loop"] = false;
            Writable.Add("ProxyFileMode");
            Writable.Add("GangList");
            Clock = new FrameClock(this, Tick);
        }

        public bool Recording { get; private set; }

        /// <summary>The storage a file path names by its id (the storage's Name), or null.</summary>
        internal static StorageSim StorageOf(Device device, Dictionary<string, object> filePath)
        {
            return device.Objects.OfType<StorageSim>().FirstOrDefault(s => s.Name == (string)filePath["Id"]);
        }

        internal virtual Reply Open(Dictionary<string, object> filePath, string mode)
        {
            if (Recording)
                return Refuse(409, "recording");
            if (StorageOf(Device, filePath) == null)
                return Refuse(404, "no such storage: " + filePath["Id"]);
            Change("Destination", Wire.FilePath((string)filePath["Id"], filePath["Name"] + ".mxf"));
            return mode == "AUTOSTART" ? Start() : Changed("STANDBY");
        }

        internal virtual Reply Start()
        {
            if (Recording)
                return Refuse(409, "recording");
            if ((string)((Dictionary<string, object>)Properties["Destination"])["Name"] == "")
                return Refuse(409, "no destination open");
            Recording = true;
            frames = 0;
            Change(new Dictionary<string, object> { { "Format", Properties["Format"] }, { "FrameCount", 0L }, { "FileTimecode", Wire.Timecode(0) } });
            Clock.Start();
            return Changed("CAPTURING");
        }

        /// <summary>One tick of recording: the frames recorded in it.</summary>
        protected virtual void Tick()
        {
            frames += FrameClock.FramesPerTick;
            generator += FrameClock.FramesPerTick;
            Change(new Dictionary<string, object> { { "FrameCount", frames }, { "FileTimecode", Wire.Timecode(frames) }, { "CurrentTimecode", Wire.Timecode(generator) } });
        }

        /// <summary>Ends a recording, leaves its clip on the destination storage and closes the file.</summary>
        internal virtual Reply Stop()
        {
            if (!Recording)
                return Reply.Ok();
            Recording = false;
            Clock.Stop();
            Dictionary<string, object> dest = (Dictionary<string, object>)Properties["Destination"];
            StorageOf(Device, dest)?.AddClip((string)dest["Name"], frames);
            Change("Destination", Wire.FilePath((string)dest["Id"], ""));
            return Changed("READY");
        }

        protected Reply Changed(string status)
        {
            Change("Status", Wire.Status(status));
            return Reply.Ok();
        }
    }
}
