/*
 * Event data for a recording-stop notice, carrying only server and port ids.
 */
namespace Ingest.Device
{
    public class RecStopNotificationEventArgs : PortInfoEventArgs
    {
        public RecStopNotificationEventArgs(int serverId, int portId)
            : base(serverId, portId)
        { }
    }
}
