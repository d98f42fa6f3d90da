/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content when
 * constructed.
 */
using System.Windows.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// WarningListControl.xaml の相互作用ロジック
    /// </summary>
    public partial class WarningListControl : UserControl
    {
        public WarningListControl()
        {
            InitializeComponent();
        }
    }
}
