/*
 * Code-behind of the confirm window, which does no more than load its XAML.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// ConfirmDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmDialog : CustomWindow
    {
        public ConfirmDialog()
        {
            InitializeComponent();
        }
    }
}
