/*
 * Sorts transfer jobs by ProgressItem through CompareDefault in the current direction. Equal
 * values fall back to creation time, then file name, through the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// 進捗列用ソータ
    /// </summary>
    public class ProgressColumnSorter : TransferJobColumnSorterBase
    {
        public ProgressColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {

            return CompareDefault(x.ProgressItem,y.ProgressItem,Direction);
        }
    }
}
