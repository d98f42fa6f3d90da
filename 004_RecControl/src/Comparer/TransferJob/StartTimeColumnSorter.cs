/*
 * Sorts transfer jobs by start time, turning each time into text before passing it to
 * CompareDefault. Ties fall back to creation time, then file name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// 開始時刻列用ソータ
    /// </summary>
    public class StartTimeColumnSorter : TransferJobColumnSorterBase
    {
        public StartTimeColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            // A missing StartTime becomes an empty string. The zero-padded, largest-unit-first
            // format keeps text order equal to time order, and times that differ only below one
            // second compare equal.
            string inputX = x.StartTime.HasValue ? x.StartTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
            string inputY = y.StartTime.HasValue ? y.StartTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
            return CompareDefault(inputX, inputY, Direction);
        }
    }
}
