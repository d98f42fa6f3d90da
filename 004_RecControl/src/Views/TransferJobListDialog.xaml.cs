/*
 * Window for the transfer job list; its code only loads the XAML-defined layout.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// TransferJobListDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TransferJobListDialog : CustomWindow
    {
        public TransferJobListDialog()
        {
            InitializeComponent();
        }
    }
}
