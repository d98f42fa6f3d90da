/*
 * Sorts transfer jobs by Status through CompareDefault in the current direction. Ties fall back to
 * creation time, then file name, through the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// ステータス列用ソータ
    /// </summary>
    public class StatusColumnSorter : TransferJobColumnSorterBase
    {
        public StatusColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareDefault(x.Status, y.Status, this.Direction);
        }
    }
}
