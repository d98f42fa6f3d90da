using System;
using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// 処理が完了したサーバ情報を含むイベント引数を表します。
    /// </summary>
    public class ServerInfoEventArgs : EventArgs {
        /// <summary>
        /// 指定した値を使用して、ServerInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        public ServerInfoEventArgs(int serverId) {
            ServerId = serverId;
        }

        /// <summary>
        /// 指定した値を使用して、ServerInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="messageId">メッセージID</param>
        /// <param name="serverId">サーバID</param>
        public ServerInfoEventArgs(uint messageId, int serverId) {
            MessageId = messageId;
            ServerId = serverId;
        }

        /// <summary>
        /// 指定した値を使用して、ServerInfoEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報、例外情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバId</param>
        /// <param name="exception">例外情報</param>
        public ServerInfoEventArgs(int serverId, NDCPWrapper.Exception exception) {
            ServerId = serverId;
            Exception = new ServerException(exception);
        }

        /// <summary>
        /// メッセージID
        /// </summary>
        public uint MessageId { get; private set; }

        /// <summary>
        /// サーバIdを取得します。
        /// </summary>
        public int ServerId { get; private set; }

        /// <summary>
        /// ServerExceptionを取得します。これはサーバとやり取りした時にサーバが返すステータス情報です。
        /// 詳細は"Ingest ビデオプロセッシングコントローラー Ingest RESTful API Reference"の"5. ステータス情報"を
        /// ご参照ください。
        /// </summary>
        public ServerException Exception { get; private set; }
    }
}
