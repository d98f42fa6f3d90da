using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ストレージごとの空き容量の情報を含むイベント引数を表します。
    /// </summary>
    public class AvailableSizeChangedEventArgs : StorageInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、AvailableSizeChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        /// <param name="availableSize">空き容量</param>
        public AvailableSizeChangedEventArgs(int serverId, int storageId, long availableSize) : base(serverId, storageId) {
            AvailableSize = availableSize;
        }

        /// <summary>
        /// 指定した値を使用して、AvailableSizeChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        /// <param name="availableSize">空き容量</param>
        /// <param name="exception">例外情報</param>
        public AvailableSizeChangedEventArgs(int serverId, int storageId, long availableSize, Exception exception) : base(serverId, storageId, exception) {
            AvailableSize = availableSize;
        }

        /// <summary>
        /// 空き容量を取得します。
        /// </summary>
        public long AvailableSize { get; private set; }
    }
}
