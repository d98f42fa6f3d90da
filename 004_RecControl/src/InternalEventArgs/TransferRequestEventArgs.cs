/*
 * Describes moving one source file from a port to a destination path. It also carries an optional
 * backup destination and a flag for the sub cable case.
 */
namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// 転送要求引数クラス
    /// </summary>
    public class TransferRequestEventArgs : PortRequestEventArgs
    {
        /// <summary>
        /// 転送元
        /// </summary>
        public string SrcFile { get; private set; }

        /// <summary>
        /// 転送先パス
        /// </summary>
        public string DstPath { get; private set; }

        /// <summary>
        /// バックアップ転送先パス
        /// </summary>
        public string BackupDstPath { get; private set; }

        /// <summary>
        /// 副ケーブル使用時、クリップマークとBinファイルの転送先を、[srcFile]とは別にするため仕様変更
        /// </summary>
        public bool IsSub { get; private set; }

        public TransferRequestEventArgs(int serverId, int portId, string srcFile, string dstPath, string backupDstPath, bool isSub)
            : base(serverId, portId)
        {
            SrcFile = srcFile;
            DstPath = dstPath;
            BackupDstPath = backupDstPath;
            IsSub = isSub;
        }

        /// <summary>
        /// Formats only the server, port, source and destination, for example "ServerId: 1, PortId:
        /// 0, SrcFile: a.mxf, DstPath: D:\Rec". BackupDstPath and IsSub are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ServerId: {0}, PortId: {1}, SrcFile: {2}, DstPath: {3}", ServerId, PortId, SrcFile, DstPath);
        }
    }
}
