using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// 処理が完了したストレージ情報を含むイベント引数を表します。
    /// </summary>
    public class StorageInfoEventArgs : ServerInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、StorageInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        public StorageInfoEventArgs(int serverId, int storageId) : base(serverId) {
            StorageId = storageId;
        }

        /// <summary>
        /// 指定した値を使用して、StorageInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="storageId">ストレージID</param>
        /// <param name="exception">例外情報</param>
        public StorageInfoEventArgs(int serverId, int storageId, Exception exception) : base(serverId, exception) {
            StorageId = storageId;
        }

        /// <summary>
        /// ストレージIDを取得します。
        /// </summary>
        public int StorageId { get; private set; }
    }
}
