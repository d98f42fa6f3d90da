/*
 * Sorts transfer jobs by destination path through CompareDefault in the current direction. Ties
 * fall to the base class chain: creation time, then file name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// 転送先パス列用のソータ
    /// </summary>
    public class DestPathColumnSorter : TransferJobColumnSorterBase
    {
        public DestPathColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareDefault(x.DestPath, y.DestPath, this.Direction);
        }
    }
}
