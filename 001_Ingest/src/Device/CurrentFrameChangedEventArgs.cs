/*
 * Event data for a change of a port's current frame, carried in CurrenFrame; the second
 * constructor also hands an NDCPWrapper exception to the PortInfoEventArgs base.
 */
using System;

namespace Ingest.Device
{
    public class CurrentFrameChangedEventArgs : PortInfoEventArgs
    {
        public CurrentFrameChangedEventArgs(int serverId, int portId, int currentFrame) :
            base(serverId, portId)
        {
            this.CurrenFrame = currentFrame;
        }

        public CurrentFrameChangedEventArgs(int serverId, int portId, int currentFrame, NDCPWrapper.Exception exception) :
            base(serverId, portId, exception)
        {
            this.CurrenFrame = currentFrame;
        }

        public int CurrenFrame { get; private set; }
    }
}
