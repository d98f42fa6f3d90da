/*
 * Sorts transfer jobs by file name through CompareFileName. On a tie, the base Compare checks
 * creation time and then repeats the file-name comparison.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// ファイル名列用ソータ
    /// </summary>
    public class FileNameColumnSorter : TransferJobColumnSorterBase
    {
        public FileNameColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareFileName(x, y);
        }
    }
}
