/*
 * Event data that tells whether loop range is available on a server, keyed by server id alone.
 */
namespace Ingest.Device
{
    public class GetLoopRangeAvailableEventArgs : ServerInfoEventArgs
    {
        public GetLoopRangeAvailableEventArgs(int serverId, bool available) :
            base(serverId)
        {
            this.Available = available;
        }

        public bool Available { get; private set; }
    }
}
