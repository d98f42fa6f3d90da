/*
 * Code-behind for a tree bound to UrmMediaTreeViewControlViewModel. Right-clicking a node selects
 * it. Expanding a node that still holds a dummy child sets it expanded and asks the view model to
 * refresh it. Wheel input is taken in the preview phase and re-raised as a bubbling MouseWheel
 * event.
 */
using RecControl.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// UrmMediaTreeViewControl.xaml の相互作用ロジック
    /// </summary>
    public partial class UrmMediaTreeViewControl : UserControl
    {
        public UrmMediaTreeViewControl()
        {
            InitializeComponent();
        }

        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tvItem = sender as TreeViewItem;
            var model = tvItem.Header as UrmMediaTreeViewItemViewModel;
            // 右クリックしたノードを選択し、メニューの対象と一覧・選択表示をそろえます。
            tvItem.IsSelected = true;
            // Handled stops this click from bubbling up to ancestor tree items.
            e.Handled = true;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tvItem = sender as TreeViewItem;
            var model = tvItem.Header as UrmMediaTreeViewItemViewModel;
        }

        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            LoadDummyChildren(sender, e, this.DataContext as UrmMediaTreeViewControlViewModel);
        }

        /// <summary>
        /// 展開したノードがまだダミーの子しか持たない場合、子を読み込みます（フォルダ選択ダイアログと共用）。
        /// </summary>
        internal static void LoadDummyChildren(object sender, RoutedEventArgs e, UrmMediaTreeViewControlViewModel vm)
        {
            var item = (sender as TreeViewItem)?.Header as UrmMediaTreeViewItemViewModel;
            // Only the node that raised Expanded gets loaded. The method returns at once for
            // expansions bubbling up from descendants, a header that is not an item view model, a
            // missing view model, or a node with no dummy child.
            if (e.OriginalSource != sender || item == null || vm == null || !item.HasDummy)
            {
                return;
            }
            item.IsExpanded = true;
            vm.Refresh(item);
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            // Reusing the device, timestamp and delta keeps the scroll amount identical while the
            // event continues up the tree.
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            (sender as UIElement).RaiseEvent(eventArg);
        }
    }
}
