/*
 * Server text-entry dialog that selects all text when its TextBox gains focus, first filling an
 * empty box from InputText in TextInputServerDialogViewModel. A first click on an unfocused box
 * only gives it focus, so the selection is kept.
 */
using System.Windows.Controls;
using ProUI.Controls;
using System.Windows;
using System.Windows.Input;

namespace RecControl.Views
{
    /// <summary>
    /// TextInputServerDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TextInputServerDialog : CustomWindow
    {
        public TextInputServerDialog()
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
                // Non-empty text is left as it is; only empty text is taken from the view model.
                if (string.IsNullOrEmpty(textbox.Text))
                {
                    textbox.Text = (DataContext as ViewModels.TextInputServerDialogViewModel).InputText;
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
                    // Marking the press handled stops the click from placing a caret and clearing
                    // the selection made in OnGotFocus.
                    e.Handled = true;
                    textbox.Focus();
                }
            }
        }
    }
}
