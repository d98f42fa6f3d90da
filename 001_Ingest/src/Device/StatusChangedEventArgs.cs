using System.Collections.Generic;
using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ポートごとのステータスの情報を含むイベント引数を表します。
    /// </summary>
    public class StatusChangedEventArgs : PortInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、StatusChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、ステータスなどを指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="classType">ステータスのタイプ</param>
        /// <param name="statusType">ステータス</param>
        /// <param name="messageList">ステータスインフォメーション</param>
        public StatusChangedEventArgs(int serverId, int portId, ClassType classType, StatusType statusType, List<StatusInfo> messageList) : base(serverId, portId) {
            ClassType = classType;
            Status = statusType;
            MessageList = messageList;
        }

        /// <summary>
        /// 指定した値を使用して、StatusChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// サーバの情報やプレビュー用ポートの情報、ステータスの情報、例外情報を指定して初期化したあと、イベントを発生させます。
        /// </summary>
        /// <param name="serverId">サーバId</param>
        /// <param name="portId">ポートID</param>
        /// <param name="classType">ステータスのタイプ</param>
        /// <param name="statusType">ステータス</param>
        /// <param name="messageList">ステータスインフォメーション</param>
        /// <param name="exception">例外情報</param>
        public StatusChangedEventArgs(int serverId, int portId, ClassType classType, StatusType statusType, List<StatusInfo> messageList, Exception exception) : base(serverId, portId, exception) {
            ClassType = classType;
            Status = statusType;
            MessageList = messageList;
        }

        /// <summary>
        /// 現在のクラス情報を取得します。
        /// </summary>
        public ClassType ClassType { get; private set; }

        /// <summary>
        /// 現在のステータス情報を取得します。
        /// </summary>
        public StatusType Status { get; private set; }

        /// <summary>
        /// ステータスインフォメーションを取得します。
        /// </summary>
        public List<StatusInfo> MessageList { get; private set; }
    }
}
