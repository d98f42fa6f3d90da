/*
 * Event data for a change of a server's Product value, keyed by server id.
 */
using NDCPWrapper.Type;

namespace Ingest.Device
{
    public class ProductChangedEventArgs : ServerInfoEventArgs
    {
        public ProductChangedEventArgs(int serverId, Product product) :
            base(serverId)
        {
            this.Product = product;
        }

        public Product Product { get; private set; }
    }
}
