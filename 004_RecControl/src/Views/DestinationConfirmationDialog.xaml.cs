/*
 * Code-behind for a destination confirmation window; construction just loads its XAML layout, with
 * no extra logic.
 */
using ProUI.Controls;
using System.Windows;

namespace RecControl.Views
{
    /// <summary>
    /// DestinationConfirmationDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class DestinationConfirmationDialog : CustomWindow
    {
        public DestinationConfirmationDialog()
        {
            InitializeComponent();
        }

    }
}
