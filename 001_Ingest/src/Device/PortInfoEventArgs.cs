using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// 処理が完了したポート情報を含むイベント引数を表します。
    /// </summary>
    public class PortInfoEventArgs : ServerInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、PortInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">プレビュー用のポートID</param>
        public PortInfoEventArgs(int serverId, int portId) : base(serverId) {
            PortId = portId;
        }

        /// <summary>
        /// 指定した値を使用して、PortInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、例外情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバId</param>
        /// <param name="portId">プレビュー用のポートID</param>
        /// <param name="exception">例外情報</param>
        public PortInfoEventArgs(int serverId, int portId, Exception exception) : base(serverId, exception) {
            PortId = portId;
        }

        /// <summary>
        /// プレビュー時のポートIDを取得します。
        /// </summary>
        public int PortId { get; private set; }
    }
}
