/*
 * Event data for a change of a port's proxy flag; ToString prints it as "Proxy: True" or "Proxy:
 * False".
 */
namespace Ingest.Device
{
    public class HasProxyChangedEventArgs : PortInfoEventArgs
    {
        public HasProxyChangedEventArgs(int serverId, int portId, bool proxy) :
            base(serverId, portId)
        {
            this.Proxy = proxy;
        }

        public bool Proxy { get; private set; }

        public override string ToString()
        {
            return string.Format("Proxy: {0}", Proxy);
        }
    }
}
