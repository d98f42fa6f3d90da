using System;

namespace Ingest.MWA
{
    /// <summary>
    /// TransferStatus のフラグを組み合わせます。
    /// </summary>
    public static class TransferStatusUtil
    {
        /// <summary>
        /// 指定したもの以外のすべての TransferStatus を返します。
        /// </summary>
        /// <param name="status">除く TransferStatus</param>
        /// <returns>それ以外のすべてのフラグ</returns>
        public static TransferStatus OtherAll(TransferStatus status)
        {
            TransferStatus all = 0;
            foreach (TransferStatus value in Enum.GetValues(typeof(TransferStatus)))
            {
                all |= value;
            }
            return all & ~status;
        }
    }
}
