/*
 * Status values for a media transfer, with explicit numbers. The retrieval states 5 to 7 stand
 * next to the transfer states 1 to 4, and None, zero, is the default.
 */
namespace RecControl.ViewModels
{
    public enum TransferStatus
    {
        /// <summary>
        /// 設定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 待機中
        /// </summary>
        Waiting = 1,

        /// <summary>
        /// 転送中
        /// </summary>
        Transferring = 2,

        /// <summary>
        /// 中止中
        /// </summary>
        Cancelling = 3,

        /// <summary>
        /// 失敗
        /// </summary>
        Error = 4,

        /// <summary>
        /// 取得中
        /// </summary>
        Retrieving = 5,

        /// <summary>
        /// 取得中止中
        /// </summary>
        Cancelling_Retrieve = 6,

        /// <summary>
        /// 取得失敗
        /// </summary>
        Error_Retrieve = 7,
    }
}
