/*
 * Dialog for retrying transfers; its code-behind does nothing beyond loading the XAML-defined
 * content.
 */
using ProUI.Controls;
using System.Windows;
using System.Windows.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// TransferRetryDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TransferRetryDialog : CustomWindow
    {
        public TransferRetryDialog()
        {
            InitializeComponent();
        }
    }
}
