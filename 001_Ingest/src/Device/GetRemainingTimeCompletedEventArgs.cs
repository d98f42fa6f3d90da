/*
 * Event data for a remaining-time reply; the message id and server id go to the base, and the
 * value goes to RemaingTime.
 */
namespace Ingest.Device
{
    public class GetRemainingTimeCompletedEventArgs : ServerInfoEventArgs
    {
        public GetRemainingTimeCompletedEventArgs(uint messageId, int serverId, int remaingTime) :
            base(messageId, serverId)
        {
            this.RemaingTime = remaingTime;
        }

        public int RemaingTime { get; private set; }
    }
}
