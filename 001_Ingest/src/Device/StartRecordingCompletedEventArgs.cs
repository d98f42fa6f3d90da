using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ポートごとの録画開始の結果の情報を含むイベント引数を表します。
    /// </summary>
    public class StartRecordingCompletedEventArgs : PortInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、StartRecordingCompletedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やポートID、ファイル名、などを指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="fileName">ファイル名</param>
        public StartRecordingCompletedEventArgs(int serverId, int portId, string fileName) : base(serverId, portId) {
            FileName = fileName;
        }

        /// <summary>
        /// 指定した値を使用して、StartRecordingCompletedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、録画開始しているファイル名、例外情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバId</param>
        /// <param name="portId">ポートID</param>
        /// <param name="fileName">録画開始しているファイル名。録画開始が成功している場合は、録画を開始したファイル名とは異なる場合があります。</param>
        /// <param name="exception">例外情報</param>
        public StartRecordingCompletedEventArgs(int serverId, int portId, string fileName, Exception exception) : base(serverId, portId, exception) {
            FileName = fileName;
        }

        /// <summary>
        /// 録画開始しているファイル名を取得します。
        /// </summary>
        public string FileName { get; private set; }
    }
}
