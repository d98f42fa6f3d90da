/*
 * Event data for a finished capturer status query; unlike the two ids, StatusList has a public
 * setter, so a subscriber can replace the list after construction.
 */
using System;
using System.Collections.Generic;

namespace Ingest.Device
{
    public class GetCapturerStatusCompletedEventArgs : EventArgs
    {
        public GetCapturerStatusCompletedEventArgs(int serverId, int portId, List<StatusInfo> statusList)
        {
            this.ServerId = serverId;
            this.PortId = portId;
            this.StatusList = statusList;
        }

        public int ServerId { get; private set; }

        public int PortId { get; private set; }

        public List<StatusInfo> StatusList { get; set; }
    }
}
