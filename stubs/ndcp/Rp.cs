/*
 * Stand-in for the simulated Rp port: a recorder reached through the native capturer object
 * (Capturer.cs), listed under the class name Rp. Besides recording, Open with mode
 * "CHANGEPLAYBACK" switches the port to playing a stored clip from its start, ending a recording
 * under way as Stop does (an unknown clip is refused with 50001); the frame clock moves
 * CurrentTimecode and FileTimecode through the clip, and the port is READY again at its end or
 * on Stop.
 */
using System.Collections.Generic;

namespace ms.ndcp.sim
{
    public class RpSim : CapturerSim
    {
        long length = -1;
        long position;

        public RpSim(string id, string port) : base("Rp", id, port)
        {
        }

        bool Playing { get { return length >= 0; } }

        internal override Reply Open(Dictionary<string, object> filePath, string mode)
        {
            if (mode != "CHANGEPLAYBACK")
                return Playing ? Refuse(409, "playing") : base.Open(filePath, mode);
            Dictionary<string, object> clip = ClipPlayerSim.ClipOf(Device, filePath);
            if (clip == null)
                return Refuse(50001, "cannot open clip: " + filePath["Name"]);
            base.Stop();
            length = (long)clip["Duration"];
            position = 0;
            Change(new Dictionary<string, object> { { "Destination", filePath }, { "FileTimecode", Wire.Timecode(0) }, { "CurrentTimecode", Wire.Timecode(0) } });
            Clock.Start();
            return Changed("PLAYING");
        }

        internal override Reply Start()
        {
            return Playing ? Refuse(409, "playing") : base.Start();
        }

        protected override void Tick()
        {
            if (!Playing)
            {
                base.Tick();
                return;
            }
            position = System.Math.Min(length, position + FrameClock.FramesPerTick);
            Change(new Dictionary<string, object> { { "FileTimecode", Wire.Timecode(position) }, { "CurrentTimecode", Wire.Timecode(position) } });
            if (position == length)
            {
                EndPlayback();
                Changed("READY");
            }
        }

        internal override Reply Stop()
        {
            if (!Playing)
                return base.Stop();
            EndPlayback();
            return Changed("READY");
        }

        void EndPlayback()
        {
            if (!Playing)
                return;
            length = -1;
            Clock.Stop();
        }
    }
}
