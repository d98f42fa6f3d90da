/*
 * Event data for a change of a port's gang, carrying the same List instance of ganged port numbers
 * that was passed in.
 */
using System.Collections.Generic;

namespace Ingest.Device
{
    public class GangListChangedEventArgs : PortInfoEventArgs
    {
        public GangListChangedEventArgs(int serverId, int portId, List<int> portList) :
            base(serverId, portId)
        {
            this.GangPortList = portList;
        }

        public List<int> GangPortList { get; private set; }
    }
}
