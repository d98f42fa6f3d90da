/*
 * Server-settings dialog whose OK handler pushes the password into the view model, validates the
 * input and shows any error message. If validation fails, the Click event is marked handled; if it
 * passes, the event is left unhandled.
 */
using System.Windows.Controls;
using System.Windows;
using Utility;
using RecControl.ViewModels;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// SettingServerDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingServerDialog : CustomWindow
    {
        public SettingServerDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.WriteOperation("Clicked SettingServerDialog OK.");
            (DataContext as SettingServerDialogViewModel).FtpPassword = FtpPassField.Password;
            string error = (DataContext as SettingServerDialogViewModel).CheckInputValue();
            // A null result from CheckInputValue means the input is valid.
            if (error != null)
            {
                InputErrorMessageField.Text = error;
                e.Handled = true;
            }
        }
    }
}
