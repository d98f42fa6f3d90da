/*
 * When the DataGrid itself has keyboard focus, an arrow key moves focus into the first cell of the
 * selected row, so further arrow keys move between cells as usual. If that cell is not realized
 * yet, the grid scrolls toward the row instead and swallows the key. It relies on the GetCell
 * extension to find the cell and on UIHelper to find the grid's ScrollViewer.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

using RecControl.Utilitys;

namespace RecControl.Behaviors
{
    /// <summary>
    /// DataGrid上で矢印キーを押したときに、選択行のセルへフォーカスを移す添付動作
    /// </summary>
    public class DataGridCrossKeyBehavior : Behavior<DataGrid>
    {
        #region コンストラクタ

        public DataGridCrossKeyBehavior() { }

        #endregion

        #region メソッド

        protected override void OnAttached()
        {
            base.OnAttached();

            // The grid must be focusable to hold focus itself, and the key handler acts only in
            // that state.
            this.AssociatedObject.Focusable = true;
            this.AssociatedObject.PreviewKeyDown += new KeyEventHandler(OnAssociatedObjectPreviewKeyDown);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.PreviewKeyDown -= new KeyEventHandler(OnAssociatedObjectPreviewKeyDown);
        }

        /// <summary>
        /// 指定した行が見えるようにスクロールする
        /// </summary>
        /// <param name="index">行番号</param>
        private void ShowRow(int index)
        {
            if (index < 0)
            {
                return;
            }

            ScrollViewer scrollViewer = UIHelper.GetChild<ScrollViewer>(this.AssociatedObject);
            if (scrollViewer != null)
            {
                // The row index is passed straight as the vertical offset, which lines up with
                // rows when the viewer scrolls by item.
                scrollViewer.ScrollToVerticalOffset(index);
            }
        }

        #endregion

        #region イベント

        private void OnAssociatedObjectPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // DataGrid自身にフォーカスがある場合のみ
            if (sender == null || !this.AssociatedObject.Equals(sender) || !this.AssociatedObject.IsFocused)
            {
                // Once a cell or other child has focus, IsFocused on the grid is false, and arrow
                // keys keep their normal DataGrid behaviour.
                return;
            }

            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Left)
            {
                // 未選択ならば先頭行を選択する
                if (this.AssociatedObject.SelectedItem == null)
                {
                    // On an empty grid the selection stays -1. GetCell then returns null and
                    // ShowRow ignores the negative index, so the key is simply swallowed.
                    this.AssociatedObject.SelectedIndex = 0;
                }

                int index = this.AssociatedObject.SelectedIndex;

                // 複数選択時は、最後に選択した行を対象とする
                if (this.AssociatedObject.SelectedItems.Count > 1)
                {
                    object lastItem = this.AssociatedObject.SelectedItems[this.AssociatedObject.SelectedItems.Count - 1];
                    if (lastItem != null)
                    {
                        // With several rows selected, the last entry of SelectedItems wins; for
                        // example, rows 2 and 5 listed in that order target row 5.
                        index = this.AssociatedObject.Items.IndexOf(lastItem);
                    }
                }

                DataGridCell cell = this.AssociatedObject.GetCell(index, 0);
                if (cell == null)
                {
                    // セルが生成されていない場合は、行までスクロールする
                    ShowRow(index);
                    // Handled stops the arrow key from acting further this time; a later press can
                    // find the cell once the row has been realized.
                    e.Handled = true;
                    return;
                }

                cell.Focus();
            }
        }

        #endregion
    }
}
