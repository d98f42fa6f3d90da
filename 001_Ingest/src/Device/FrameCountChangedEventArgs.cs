/*
 * Event data for a change of a port's frame count, held as an unsigned value; the overload that
 * takes an NDCPWrapper exception passes it to the PortInfoEventArgs base.
 */
using System;

namespace Ingest.Device
{
    public class FrameCountChangedEventArgs : PortInfoEventArgs
    {
        public FrameCountChangedEventArgs(int serverId, int portId, uint frameCount) :
            base(serverId, portId)
        {
            this.FrameCount = frameCount;
        }

        public FrameCountChangedEventArgs(int serverId, int portId, uint frameCount, NDCPWrapper.Exception exception) :
            base(serverId, portId, exception)
        {
            this.FrameCount = frameCount;
        }

        public uint FrameCount { get; private set; }
    }
}
