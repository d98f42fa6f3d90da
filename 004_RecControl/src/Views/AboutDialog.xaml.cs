/*
 * Code-behind of the about window; it only loads its XAML layout.
 */
using System.Windows;
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// AboutDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutDialog : CustomWindow
    {
        public AboutDialog()
        {
            InitializeComponent();
        }
    }
}
