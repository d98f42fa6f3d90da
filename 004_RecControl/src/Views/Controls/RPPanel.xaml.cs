/*
 * Code-behind for a WPF panel whose check boxes toggle on Enter. The key-down handler consumes
 * Enter, then the key-up handler inverts the box's IsChecked value.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
namespace RecControl.Views.Controls
{
    /// <summary>
    /// RPPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class RPPanel : UserControl
    {
        public RPPanel()
        {
            InitializeComponent();
        }

        //CheckBoxのEnterキー押下時の処理
        private void OnCheckBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Handling the tunnelling press stops later key handlers from responding to Enter,
                // leaving key-up as the only place it acts.
                e.Handled = true;
            }
        }
        private void OnCheckBoxPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var cb = sender as CheckBox;
                // Negating the nullable IsChecked swaps true and false, and leaves a null
                // (indeterminate) state unchanged.
                cb.IsChecked = !cb.IsChecked;
            }
        }
    }
}
