/*
 * Event data for a change of a port's loop flag. The first constructor records a ClassType
 * together with the flag. The overload that takes an NDCPWrapper exception sets no ClassType, so
 * that property keeps the enum's default value.
 */
using System;

namespace Ingest.Device
{
    public class LoopChangedEventArgs : PortInfoEventArgs
    {
        public LoopChangedEventArgs(int serverId, int portId, ClassType classType, bool isLoop) :
            base(serverId, portId)
        {
            this.ClassType = classType;
            this.IsLoop = isLoop;
        }

        public LoopChangedEventArgs(int serverId, int portId, bool isLoop, NDCPWrapper.Exception exception) :
            base(serverId, portId, exception)
        {
            this.IsLoop = isLoop;
        }

        public ClassType ClassType { get; private set; }

        public bool IsLoop { get; private set; }
    }
}
