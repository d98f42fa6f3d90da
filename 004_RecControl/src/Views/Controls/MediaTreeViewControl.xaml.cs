using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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
