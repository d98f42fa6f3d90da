/*
 * Sorts transfer jobs by end time, turning each time into text before passing it to
 * CompareDefault. Ties fall back to creation time, then file name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// エンドタイム用のソータ
    /// </summary>
    public class EndTimeColumnSorter : TransferJobColumnSorterBase
    {
        public EndTimeColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            // A missing EndTime becomes an empty string. The zero-padded, largest-unit-first
            // format makes text order follow time order, for example 09:05:00 before 10:00:00.
            // Differences below one second compare equal.
            string inputX = x.EndTime.HasValue ? x.EndTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
            string inputY = y.EndTime.HasValue ? y.EndTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
            return CompareDefault(inputX, inputY, Direction);
        }
    }
}
