/*
 * Event data for a change of a port's file path; the path is kept in Name, and ToString prints it
 * as "Name: " followed by the path.
 */
namespace Ingest.Device
{
    public class FilePathChangedEventArgs : PortInfoEventArgs
    {
        public FilePathChangedEventArgs(int serverId, int portId, string filePath) :
            base(serverId, portId)
        {
            this.Name = filePath;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return string.Format("Name: {0}", Name);
        }
    }
}
