/*
 * Sorts transfer jobs by creation time through CompareCreateTime. On a tie, the base Compare runs
 * the same comparison again, gets 0 again, and then falls back to file name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// 作成時刻列用ソータ
    /// </summary>

    public class CreateTimeColumnSorter : TransferJobColumnSorterBase
    {
        public CreateTimeColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareCreateTime(x,y);
        }
    }
}
