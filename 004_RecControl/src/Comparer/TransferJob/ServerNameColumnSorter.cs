/*
 * Sorts transfer jobs by server name through CompareDefault in the current direction. Equal names
 * fall back to creation time, then file name, through the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.TransferJob
{
    /// <summary>
    /// サーバ名列用ソータ
    /// </summary>
    public class ServerNameColumnSorter : TransferJobColumnSorterBase
    {
        public ServerNameColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int CompareColumn(TransferJobListItemViewModel x, TransferJobListItemViewModel y)
        {
            return CompareDefault(x.ServerName, y.ServerName, this.Direction);
        }
    }
}
