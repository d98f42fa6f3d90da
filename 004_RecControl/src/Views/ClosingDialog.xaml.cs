/*
 * Code-behind for a closing dialog window; it only builds the XAML-defined content.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// ClosingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ClosingDialog : CustomWindow
    {
        public ClosingDialog()
        {
            InitializeComponent();
        }
    }
}
