/*
 * Text-entry dialog that selects the whole text when its TextBox gains focus, so typing replaces
 * it. An empty box is first filled from the view model's InputText. A click on an unfocused box
 * only moves focus, so that selection survives the click.
 */
using System.Windows.Controls;
using ProUI.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RecControl.Views
{
    /// <summary>
    /// TextInputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TextInputDialog : CustomWindow
    {
        public TextInputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GetFocus時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // Text the user has already typed is kept; only an empty box is refilled from
                // InputText.
                if (string.IsNullOrEmpty(textbox.Text))
                {
                    textbox.Text = (DataContext as RecControl.ViewModels.TextInputDialogViewModel).InputText;
                }
                textbox.SelectAll();
            }
        }

        /// <summary>
        /// マウスプレス時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                if (!textbox.IsFocused)
                {
                    // Swallows the first click so the mouse does not put a caret at the click
                    // point and undo the SelectAll run by OnGotFocus; later clicks on the focused
                    // box behave normally.
                    e.Handled = true;
                    textbox.Focus();
                }
            }
        }
    }
}
