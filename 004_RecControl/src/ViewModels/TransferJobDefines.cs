/*
 * Defines the states a transfer or retrieval job goes through and the columns of the job list.
 */
using RecControl.Models;
using System.Windows.Media.Animation;

namespace RecControl.ViewModels
{
    /// <summary>
    /// Waiting is zero and so the default value, while the unset state None has the highest value,
    /// 6, so a new or zeroed status reads as Waiting rather than None.
    /// </summary>
    public enum TransferJobStatus
    {
        /// <summary>
        /// 待機中
        /// 転送用のタスクがいまー回も実行されていない状態
        /// </summary>
        Waiting = 0,

        /// <summary>
        /// 転送中・取得中
        /// </summary>
        InProgress = 1,

        /// <summary>
        /// 転送中止中・取得中止中
        /// </summary>
        Cancelling = 2,

        /// <summary>
        /// 転送処理完了・取得処理完了
        /// </summary>
        Completed = 3,

        /// <summary>
        /// 転送中止・取得中止
        /// </summary>
        Cancelled = 4,

        /// <summary>
        /// 転送失敗・取得失敗
        /// </summary>
        Error = 5,

        /// <summary>
        /// 未設定
        /// </summary>
        None = 6,
    }

    /// <summary>
    /// Members after FileName take the implicit values 1 to 9 in declaration order, so reordering
    /// them changes any value stored or compared as a number.
    /// </summary>
    public enum TransferJobListColumns
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        FileName = 0,

        /// <summary>
        /// サーバ名
        /// </summary>
        ServerName,

        /// <summary>
        /// 転送先
        /// </summary>
        DestPath,

        /// <summary>
        /// 状態(ステータス)
        /// </summary>
        StatusString,

        /// <summary>
        /// 進捗状況
        /// </summary>
        ProgressItem,

        /// <summary>
        /// 作成時間
        /// </summary>
        CreateTime,

        /// <summary>
        /// 開始時間
        /// </summary>
        StartTime,

        /// <summary>
        /// 終了時間
        /// </summary>
        EndTime,

        /// <summary>
        /// 状態（エラーメッセージ）
        /// </summary>
        ErrorMessage,

        /// <summary>
        /// 転送モード
        /// </summary>
        Mode,
    }
}
