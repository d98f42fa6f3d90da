/*
 * Code-behind of this error window: InitializeComponent loads its XAML and nothing more happens
 * here.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// AutoHightErrorDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoHightErrorDialog : CustomWindow
    {
        public AutoHightErrorDialog()
        {
            InitializeComponent();
        }
    }
}
