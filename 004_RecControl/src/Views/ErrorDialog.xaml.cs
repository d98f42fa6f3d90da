/*
 * Code-behind of the error window, loading its XAML and adding nothing.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// ErrorDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ErrorDialog : CustomWindow
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }
    }
}
