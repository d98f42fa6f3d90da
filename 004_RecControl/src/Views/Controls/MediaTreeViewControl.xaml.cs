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
        /// 展開したノードがまだダミーの子しか持たない場合、子を読み込みます。
        /// </summary>
        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = (sender as TreeViewItem)?.Header as MediaTreeViewItemViewModel;
            var vm = this.DataContext as MediaTreeViewControlViewModel;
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
