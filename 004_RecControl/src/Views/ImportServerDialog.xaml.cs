/*
 * Code-behind for the server import dialog; its constructor only loads the XAML-defined layout.
 */
using ProUI.Controls;
using System.Windows;

namespace RecControl.Views
{
    /// <summary>
    /// ImportServerDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ImportServerDialog : CustomWindow
    {
        public ImportServerDialog()
        {
            InitializeComponent();
        }
    }
}
