/*
 * Code-behind for a tree that loads lazily: expanding a node whose children are still a dummy
 * placeholder asks the MediaTreeViewControlViewModel to refresh that node. Right-clicking selects
 * the node under the pointer, and wheel input is re-raised as a bubbling MouseWheel event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RecControl.ViewModels;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// MediaTreeViewControl.xaml の相互作用ロジック
    /// </summary>
    public partial class MediaTreeViewControl : UserControl
    {
        public MediaTreeViewControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 右クリックしたノードを選択し、更新メニューの対象と一覧・選択表示をそろえます。
        /// </summary>
        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((TreeViewItem)sender).IsSelected = true;
            e.Handled = true;
        }

        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            LoadDummyChildren(sender, e, this.DataContext as MediaTreeViewControlViewModel);
        }

        /// <summary>
        /// 展開したノードがまだダミーの子しか持たない場合、子を読み込みます（フォルダ選択ダイアログと共用）。
        /// </summary>
        internal static void LoadDummyChildren(object sender, RoutedEventArgs e, MediaTreeViewControlViewModel vm)
        {
            var item = (sender as TreeViewItem)?.Header as MediaTreeViewItemViewModel;
            // Expanded bubbles, so ancestors also see a child's expansion; comparing
            // OriginalSource with sender limits loading to the node actually expanded. A node
            // without a dummy child is treated as already loaded.
            if (e.OriginalSource != sender || item == null || vm == null || !item.HasDummy)
            {
                return;
            }
            item.IsExpanded = true;
            vm.Refresh(item);
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The same device, timestamp and delta keep the scroll amount unchanged while the
            // plain MouseWheel event continues up the tree.
            e.Handled = true;
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            (sender as UIElement).RaiseEvent(eventArg);
        }
    }
}
