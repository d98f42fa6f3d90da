/*
 * Makes an element take focus when pressed. For a DataGrid entered with Tab, it also moves focus
 * onto a real cell instead of leaving it on the grid. The keyboard handler acts only while Tab is
 * held and no mouse button is down. It picks the first cell of the first row when nothing is
 * selected, skipping a header row; otherwise it picks the first cell of the row holding the first
 * selected cell. GetVisualChild finds the cells presenter inside a row so that cell can be fetched
 * by index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace RecControl.Behaviors
{
    public class FrameworkElementFocusBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Focus() in the mouse handler has no effect on an element that is not focusable, so
            // focusability is forced on attach.
            this.AssociatedObject.Focusable = true;
            this.AssociatedObject.PreviewMouseDown += OnAssociatedObjectPreviewMouseDown;
            // Description: DataGridにTabキーでフォーカス
            this.AssociatedObject.GotKeyboardFocus += OnAssociatedObjectGotKeyboardFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewMouseDown -= OnAssociatedObjectPreviewMouseDown;
            this.AssociatedObject.GotKeyboardFocus -= OnAssociatedObjectGotKeyboardFocus;
        }

        private void OnAssociatedObjectPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels, so a press on any child reaches this handler first and
            // moves focus to the associated element before the child reacts.
            if (sender != null && this.AssociatedObject.Equals(sender))
                this.AssociatedObject.Focus();
        }

        private void OnAssociatedObjectGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //Description: Tabが押されているときだけDataGridFocusが起こった場合
            if (sender is DataGrid && Keyboard.IsKeyDown(Key.Tab) && !IsMouseDown())
            {
                var dataGrid = sender as DataGrid;
                // Acts when focus lands on the grid itself, or on a cell coming from something
                // that was not a cell. Moving between cells inside the grid is left alone.
                if
                (
                    (e.NewFocus is DataGrid)
                    ||
                    (e.NewFocus is DataGridCell && !(e.OldFocus is DataGridCell))
                )
                {
                    DataGridCell cell = null;
                    if (dataGrid.SelectedCells.Count == 0) //セルが未選択の場合は先頭のセルにフォーカス。
                    {
                        // ContainerFromIndex returns null when row 0 has not been generated; then
                        // no cell is chosen and focus stays where it landed.
                        var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(0);
                        if (row != null)
                        {
                            var fileInfoModel = row.Item as ViewModels.FileInfoViewModel;
                            var viewPort = row.Item as ViewModels.PortsPaneViewModel.ViewPort;
                            // A first row whose FileInfoViewModel or ViewPort has the Header type
                            // is not used, so tabbing into a list that starts with a header leaves
                            // focus unchanged.
                            if ((fileInfoModel == null || fileInfoModel.Type != ViewModels.FileSystemType.Header) &&
                                (viewPort == null || viewPort.Type != ViewModels.MediaListDataType.Header))
                            {
                                var cellsPresenter = GetVisualChild<DataGridCellsPresenter>(row);
                                cell = (DataGridCell)cellsPresenter.ItemContainerGenerator.ContainerFromIndex(0);
                                // The first cell goes through the same click action that mouse
                                // clicks use before it is given focus.
                                Utilitys.UIHelper.ExecuteDataGridCellClickAction(dataGrid,cell);
                            }
                        }
                    }
                    else
                    {
                        // Only the row of the first selected cell is used, and column 0 of that
                        // row is chosen whatever column was selected.
                        var cellInfo = dataGrid.SelectedCells[0];
                        var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(cellInfo.Item);
                        if (row != null)
                        {
                            DataGridCellsPresenter cellsPresenter = GetVisualChild<DataGridCellsPresenter>(row);
                            cell = (DataGridCell)cellsPresenter.ItemContainerGenerator.ContainerFromIndex(0);
                        }
                    }
                    if (cell != null)
                    {
                        // The grid is passed to FocusManager as the scope in which the chosen cell
                        // becomes the focused element.
                        FocusManager.SetFocusedElement(dataGrid, cell);
                    }
                }
            }
        }

        //"子"ビジュアルを見つけるジェネリックメソッド
        private T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search: each child is tested, then its own subtree, before the next
            // sibling, and the first match in that order wins. When nothing matches, default(T) is
            // returned, which is null.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        // DataGridのレイアウトの更新を抑制するためにマウスの状態をチェックする。
        private bool IsMouseDown()
        {
            // Any of the five buttons counts, so a Tab focus change that happens during a press or
            // a drag is ignored.
            bool isMouseDown = false;
            if (Mouse.LeftButton == MouseButtonState.Pressed
            || Mouse.MiddleButton == MouseButtonState.Pressed
            || Mouse.RightButton == MouseButtonState.Pressed
            || Mouse.XButton1 == MouseButtonState.Pressed
            || Mouse.XButton2 == MouseButtonState.Pressed)
            {
                isMouseDown = true;
            }
            return isMouseDown;
        }
    }
}
