/*
 * Finds the DataGridCell shown for a given row and column of a DataGrid. When no cell can be found
 * it returns null, which lets callers such as the arrow-key behaviour fall back to scrolling.
 */
using System.Windows.Controls;

namespace RecControl.Behaviors
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// 現在のDataGridcellを取得する.
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static DataGridCell GetCurrentCell(this DataGrid grid)
        {
            DataGridCell cell = null;
            if (grid.SelectedIndex == -1)
            {
                return cell;
            }

            // Uses the selected row and always its first column; with nothing selected the result
            // is null.
            return grid.GetCell(grid.SelectedIndex);
        }

        /// <summary>
        /// DataGridcellを取得する.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowIndex">Row index</param>
        /// <param name="columnIndex">Column index</param>
        /// <returns>DataGridCell。<br/>rowIndex または　columnIndex が範囲外の場合はnullを返す。</returns>
        public static DataGridCell GetCell(this DataGrid grid, int rowIndex = 0, int columnIndex = 0)
        {
            DataGridCell cell = null;
            if (rowIndex < 0 || grid.Items.Count <= rowIndex || columnIndex < 0 || grid.Columns.Count <= columnIndex)
            {
                return cell;
            }

            try
            {
                var _cellInfo = new DataGridCellInfo(grid.Items[rowIndex], grid.Columns[columnIndex]);
                // GetCellContent yields null when the row's container has not been generated, for
                // example a row scrolled out of a virtualized grid, which leaves the cell null.
                var content = _cellInfo.Column.GetCellContent(_cellInfo.Item);
                if (content != null && content.Parent is DataGridCell)
                {
                    cell = (content.Parent as DataGridCell);
                }
            }
            catch (System.Exception err)
            {
                // An exception thrown above becomes a null result and a logged warning instead of
                // reaching the caller.
                cell = null;

                Utility.Logger.WriteWarn("Not Found cell. {0}", err.Message);
            }

            return cell;
        }
    }
}
