/*
 * Event data for a transfer request from one port: the file name, a proxy flag, and four
 * destination paths, made up of a main path and a sub path, each with a backup.
 */
namespace Ingest.Device
{
    public class TransferRequestEventArgs : PortInfoEventArgs
    {
        public TransferRequestEventArgs(int serverId, int portId, string filePath, bool proxy, string mainPath, string mainBackupPath, string subPath, string subBackupPath)
            : base(serverId, portId)
        {
            this.Name = filePath;
            this.Proxy = proxy;
            this.MainPath = mainPath;
            this.MainBackupPath = mainBackupPath;
            this.SubPath = subPath;
            this.SubBackupPath = subBackupPath;
        }

        public string Name { get; private set; }

        public bool Proxy { get; private set; }

        public string MainPath { get; private set; }

        public string MainBackupPath { get; private set; }

        public string SubPath { get; private set; }

        public string SubBackupPath { get; private set; }

        /// <summary>
        /// Only the file name is printed; the proxy flag and the four paths are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name: {0}", Name);
        }
    }
}
