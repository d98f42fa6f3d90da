/*
 * Port-setting window whose radio buttons switch on arrow keys instead of moving focus, and which
 * shows a wait cursor until its first render.
 */
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace RecControl.Views
{
    /// <summary>
    /// CCUSettingPortDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CCUSettingPortDialog : ProUI.Controls.CustomWindow
    {
        public CCUSettingPortDialog()
        {
            // ウィンドウ表示を加速させるために先にマウスカーソルを変える
            Mouse.OverrideCursor = Cursors.Wait;
            // The cursor override is application-wide, so the ContentRendered handler below is the
            // only place it is cleared.
            InitializeComponent();
            // Windows描画完了時にマウスカーソルを戻す
            this.ContentRendered += (s, e) => { Mouse.OverrideCursor = null; };
        }

        /// <summary>
        /// RadioButtonのキーダウンイベント処理
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton button = sender as RadioButton;
            // Only a checked button reacts, so arrow keys on an unchecked one keep their default
            // handling.
            if (button != null && button.IsChecked.Value)
            {
                if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Left)
                {
                    DependencyObject parent = VisualTreeHelper.GetParent(button);
                    int count = VisualTreeHelper.GetChildrenCount(parent);
                    // Every other RadioButton under the same visual parent is checked and focused
                    // in turn; with two buttons this flips the choice, and with more the last
                    // sibling ends up focused.
                    for (int i = 0; i < count; i++)
                    {
                        RadioButton child = VisualTreeHelper.GetChild(parent, i) as RadioButton;
                        if (child != null && button != child)
                        {
                            child.IsChecked = true;
                            child.Focus();
                        }
                    }
                    // Marking the key handled stops WPF's own arrow-key focus navigation from
                    // running after the switch.
                    e.Handled = true;
                }
            }
        }
    }
}
