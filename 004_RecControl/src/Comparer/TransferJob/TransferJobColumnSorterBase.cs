/*
 * Shared base for the transfer-job column sorters. Each subclass supplies CompareColumn. Compare
 * then breaks ties with creation time and file name, and both tiebreaks use the same Direction as
 * the column.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// 転送ジョブ用のソータで共通の部分
    /// </summary>
    public abstract class TransferJobColumnSorterBase : ColumnSorterBase<TransferJobListItemViewModel>
    {
        protected abstract int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y);

        public TransferJobColumnSorterBase(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int Compare(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            // The column result is used as is; the tiebreaks run only while the result stays 0.
            int ret = CompareColumn(x, y);

            if (ret == 0)
            {
                ret = CompareCreateTime(x, y);
            }

            if (ret == 0)
            {
                ret = CompareFileName(x, y);
            }

            return ret;
        }

        protected int CompareCreateTime(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            // Creation times compare as text at one-second precision, so two jobs created within
            // the same second count as equal here.
            string inputX = x.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            string inputY = y.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            return CompareDefault(inputX, inputY, Direction);
        }

        protected int CompareFileName(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareDefault(x.FileName, y.FileName, Direction);
        }
    }
}
