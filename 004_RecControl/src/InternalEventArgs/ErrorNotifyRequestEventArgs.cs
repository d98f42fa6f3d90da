/*
 * Adds a message text to a port request and formats all three values for display, for example
 * "ServerId: 1, PortId: 2, Message: text".
 */
namespace RecControl.InternalEventArgs
{
    public class ErrorNotifyRequestEventArgs : PortRequestEventArgs
    {
        public string Message { get; private set; }

        public ErrorNotifyRequestEventArgs(int serverId, int portId, string message)
            : base(serverId, portId)
        {
            Message = message;
        }

        public override string ToString()
        {
            return string.Format("ServerId: {0}, PortId: {1}, Message: {2}", ServerId, PortId, Message);
        }
    }
}
