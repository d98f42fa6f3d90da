/*
 * Starts drag and drop from a server list, media list or recording pane while keeping DataGrid
 * multi-selection intact. A left-button press records in isMouseDown that a drag may begin. The
 * next mouse move builds a DataObject from the DataContext, runs DoDragDrop and clears the flag.
 * In the list panes, a press on an already selected row is handled early so the grid keeps its
 * selection. That row is then clicked, or toggled off with Ctrl, only when the button is released
 * over it. The element refuses drops onto itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using RecControl.Utilitys;
using RecControl.ViewModels;
using System;
using Ingest.Device;
using RecControl.Models;

namespace RecControl.Behaviors
{
    public class FrameworkElementDragBehavior : Behavior<FrameworkElement>
    {
        public FrameworkElementDragBehavior()
        {
            this.isMouseDown = false;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseLeftButtonDown += OnAssociatedObjectPreviewMouseLeftButtonDown;
            this.AssociatedObject.MouseLeftButtonDown += OnAssociatedObjectMouseLeftButtonDown;
            this.AssociatedObject.PreviewMouseLeftButtonUp += OnAssociatedObjectPreviewMouseLeftButtonUp;
            this.AssociatedObject.PreviewMouseMove += OnAssociatedObjectPreviewMouseMove;
            this.AssociatedObject.PreviewDragEnter += OnAssociatedObjectPreviewDragEnter;
            this.AssociatedObject.PreviewDragOver += OnAssociatedObjectPreviewDragOver;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewMouseLeftButtonDown -= OnAssociatedObjectPreviewMouseLeftButtonDown;
            this.AssociatedObject.MouseLeftButtonDown -= OnAssociatedObjectMouseLeftButtonDown;
            this.AssociatedObject.PreviewMouseLeftButtonUp -= OnAssociatedObjectPreviewMouseLeftButtonUp;
            this.AssociatedObject.PreviewMouseMove -= OnAssociatedObjectPreviewMouseMove;
            this.AssociatedObject.PreviewDragEnter -= OnAssociatedObjectPreviewDragEnter;
            this.AssociatedObject.PreviewDragOver -= OnAssociatedObjectPreviewDragOver;
        }

        // Description: ListのドラッグでListアイテムの選択が正しい動作: PreviewMouseLeftButtonDownからドラッグを開始する
        private void OnAssociatedObjectPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With two or more clicks in the media list, no drag state is recorded and the grid
            // receives the double click untouched.
            var obj = this.AssociatedObject.DataContext;
            if (e.ClickCount >= 2 && obj is MediaListControlViewModel) // プレビューボタンダブルクリックでリスト再生
                return;
            // Only the list panes start tracking here; the recording pane uses the bubbling
            // MouseLeftButtonDown handler below instead.
            if (obj is ServerListControlViewModel || obj is MediaListControlViewModel)
            {
                // Walks from the clicked element up to the root. It uses the visual tree for
                // visuals and the logical tree for content elements that have no visual parent.
                var dep = e.OriginalSource as DependencyObject;
                while (dep != null)
                {
                    // A press on a scroll bar or column header returns before isMouseDown is set,
                    // so scrolling or sorting never starts a drag.
                    if (dep is ScrollBar || dep is DataGridColumnHeader)
                        return;
                    if (dep is DataGridRow)
                    {
                        var row = dep as DataGridRow;
                        // In these contexts the associated element must be a DataGrid, since
                        // sender is used as one.
                        var dataGrid = sender as DataGrid;
                        // Only a row that is already selected is intercepted. Marking the press
                        // handled stops the grid from replacing a multi-selection with this one
                        // row, which would shrink the drag payload to a single item.
                        if (dataGrid.SelectedItems.Contains(row.Item))
                        {
                            e.Handled = true;

                            //アイテムが選択されている時は、ドラッグ開始。
                            this.selectItemOnMouseLeftButtonDown = row.Item;

                            // ここでフォーカスを設定
                            DataGridCell cell =
                                UIHelper.GetFromPoint<DataGridCell>(dataGrid, e.GetPosition(dataGrid));

                            // When no cell lies under the pointer, the first column of the row is
                            // used instead.
                            if (cell == null)
                            {
                                cell = dataGrid.GetCell(row.GetIndex(), 0);
                            }

                            if (cell != null)
                            {
                                cell.Focus();
                            }
                        }
                    }
                    if ((dep is Visual) || (dep is Visual3D))
                    {
                        dep = VisualTreeHelper.GetParent(dep);
                    }
                    else
                    {
                        dep = LogicalTreeHelper.GetParent(dep);
                    }
                }

                // Reached for every list-pane press except the early returns. This includes a
                // press on an unselected row, which the grid selects in the normal way.
                this.isMouseDown = true;
            }
        }

        /// <summary>
        /// The recording pane can be dragged only while IsRecording is true.
        /// </summary>
        private void OnAssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataContext = this.AssociatedObject.DataContext;
            if (dataContext is RecordingControlViewModel)
            {
                if (!(dataContext as RecordingControlViewModel).IsRecording)
                    return;
                this.isMouseDown = true;
            }
        }

        /// <summary>
        /// Finishes a press that was intercepted above. If the button is released over the
        /// remembered row, Ctrl removes that item from the selection; otherwise the cell click
        /// action runs, applying the selection the grid skipped on press. A release over a
        /// different row changes nothing and keeps the remembered item.
        /// </summary>
        private void OnAssociatedObjectPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dep = e.OriginalSource as DependencyObject;
            while (dep != null)
            {
                if (dep is ScrollBar || dep is DataGridColumnHeader)
                    return;
                if (dep is DataGridRow)
                {
                    var row = dep as DataGridRow;
                    var dataGrid = sender as DataGrid;
                    if (row.Item == this.selectItemOnMouseLeftButtonDown)
                    {
                        if (UIHelper.HasCtrlKeyDown())
                        {
                            dataGrid.SelectedItems.Remove(this.selectItemOnMouseLeftButtonDown);
                        }
                        else
                        {
                            //今、該当した場所にフォーカスを設定する
                            DataGridCell cell =
                                UIHelper.GetFromPoint<DataGridCell>(dataGrid, e.GetPosition(dataGrid));

                            if (cell == null)
                            {
                                cell = dataGrid.GetCell(row.GetIndex(), 0);
                            }

                            if (cell != null)
                            {
                                UIHelper.ExecuteDataGridCellClickAction(dataGrid, cell);
                            }
                        }
                        this.selectItemOnMouseLeftButtonDown = null;
                    }
                }
                if ((dep is Visual) || (dep is Visual3D))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }
                else
                {
                    dep = LogicalTreeHelper.GetParent(dep);
                }
                // The flag is cleared inside the walk, so it is reset once any element is visited.
                // A release whose original source is itself a scroll bar or header returns before
                // this point and leaves the flag unchanged.
                this.isMouseDown = false;
            }
        }

        private void OnAssociatedObjectPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Any move while the flag is set starts the drag; no distance threshold is applied.
            if (this.isMouseDown)
            {
                var data = new DataObject();
                var dataContext = this.AssociatedObject.DataContext;

                if (dataContext != null)
                {
                    if (dataContext is ServerListControlViewModel)
                    {
                        var dragTarget = dataContext as ServerListControlViewModel;
                        // A single selected file is stored as the item itself, and several are
                        // stored as the whole collection, so drop targets see a different data
                        // type in each case. With nothing selected, an empty DataObject is still
                        // dragged.
                        if (dragTarget.SelectedFileInfoCollection != null && dragTarget.SelectedFileInfoCollection.Count == 1)
                        {
                            // 複数検索サーバードラッグアンドドロップ
                            data.SetData(dragTarget.SelectedFileInfoCollection[0]);
                        }
                        else if (dragTarget.SelectedFileInfoCollection != null && dragTarget.SelectedFileInfoCollection.Count > 1)
                        {
                            data.SetData(dragTarget.SelectedFileInfoCollection);
                        }
                    }
                    else if (dataContext is RecordingControlViewModel)
                    {
                        var dragTarget = dataContext as RecordingControlViewModel;
                        // The recording and media list panes drag their whole view model.
                        data.SetData(dragTarget);
                    }
                    else if (dataContext is MediaListControlViewModel)
                    {
                        var dragTarget = dataContext as MediaListControlViewModel;
                        data.SetData(dragTarget);
                    }
                    // DoDragDrop blocks until the drag ends. Clearing the flag afterwards means
                    // each press starts at most one drag, and a null DataContext just clears the
                    // flag.
                    DragDrop.DoDragDrop(this.AssociatedObject, data, DragDropEffects.Copy);
                }
                this.isMouseDown = false;
            }
        }

        private void OnAssociatedObjectPreviewDragOver(object sender, DragEventArgs e)
        {
            // Drags over the source element are refused without marking the event handled, so a
            // later handler on the route can still set another effect.
            e.Effects = DragDropEffects.None;
        }

        private void OnAssociatedObjectPreviewDragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Set by a press that may begin a drag; cleared by a release or once the drag has run.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// The selected row item whose press was swallowed, kept until the button is released over
        /// that same row.
        /// </summary>
        private object selectItemOnMouseLeftButtonDown = null;
    }
}
