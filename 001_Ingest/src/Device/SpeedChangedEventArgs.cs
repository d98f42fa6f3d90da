using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ポートごとのスピードの情報を含むイベント引数を表します。
    /// </summary>
    public class SpeedChangedEventArgs : PortInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、SpeedChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、スピードの情報などを指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="speed">スピードの現在値</param>
        public SpeedChangedEventArgs(int serverId, int portId, float speed) : base(serverId, portId) {
            Speed = speed;
        }

        /// <summary>
        /// 指定した値を使用して、SpeedChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、スピードの現在値、例外情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバId</param>
        /// <param name="portId">ポートID</param>
        /// <param name="speed">スピードの現在値</param>
        /// <param name="exception">例外情報</param>
        public SpeedChangedEventArgs(int serverId, int portId, float speed, Exception exception) : base(serverId, portId, exception) {
            Speed = speed;
        }

        /// <summary>
        /// 現在のスピード値を取得します
        /// </summary>
        public float Speed { get; private set; }
    }
}
