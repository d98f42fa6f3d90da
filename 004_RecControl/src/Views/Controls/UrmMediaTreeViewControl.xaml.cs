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
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tvItem = sender as TreeViewItem;
            var model = tvItem.Header as UrmMediaTreeViewItemViewModel;
        }

        /// <summary>
        /// 展開したノードがまだダミーの子しか持たない場合、子を読み込みます。
        /// </summary>
        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = (sender as TreeViewItem)?.Header as UrmMediaTreeViewItemViewModel;
            var vm = this.DataContext as UrmMediaTreeViewControlViewModel;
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
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            (sender as UIElement).RaiseEvent(eventArg);
        }
    }
}
