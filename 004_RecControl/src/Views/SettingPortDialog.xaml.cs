/*
 * Dialog whose only custom code changes arrow-key handling on its radio buttons. When a checked
 * RadioButton receives an arrow key, every other RadioButton that shares its direct visual parent
 * is checked and focused in child order, and the key is consumed. With two buttons, this means an
 * arrow key switches to the other one.
 */
using ProUI.Controls;
using RecControl.Views.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

namespace RecControl.Views
{
    /// <summary>
    /// SettingPortDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingPortDialog : CustomWindow
    {
        public SettingPortDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PreviewKeyDown時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton selectRdoBtn = sender as RadioButton;
            if (selectRdoBtn == null)
            {
                return;
            }

            // An unchecked button gets no special handling here, so WPF's normal arrow-key
            // handling applies.
            if (selectRdoBtn.IsChecked.Value)
            {
                if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Left)
                {
                    var parent = VisualTreeHelper.GetParent(selectRdoBtn);
                    int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
                    // Only direct visual children of the same parent count; radio buttons nested
                    // deeper are not found.
                    for (int i = 0; i < childrenCount; i++)
                    {
                        var otherRdoBtn = VisualTreeHelper.GetChild(parent, i) as RadioButton;
                        if (otherRdoBtn == null)
                        {
                            continue;
                        }

                        if (selectRdoBtn == otherRdoBtn)
                        {
                            continue;
                        }
                        else
                        {
                            // With more than two buttons, each one is checked and focused in turn,
                            // so the last one in child order ends up checked and focused.
                            otherRdoBtn.IsChecked = true;
                            otherRdoBtn.Focus();
                        }
                    }

                    // Consumes the key so WPF's default arrow navigation does not also move focus
                    // after the loop.
                    e.Handled = true;
                }
            }
        }
    }
}
