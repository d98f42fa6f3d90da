/*
 * Dialog listing warnings; its code-behind does nothing beyond loading the XAML-defined content.
 */
using RecControl.ViewModels;
using ProUI.Controls;
using System.Windows;

namespace RecControl.Views
{
    /// <summary>
    /// WarningListDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class WarningListDialog : CustomWindow
    {

        public WarningListDialog()
        {
            InitializeComponent();
        }
    }
}
