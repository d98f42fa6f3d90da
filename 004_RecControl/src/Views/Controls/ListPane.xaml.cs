/*
 * Code-behind for a user control that only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// ListPane.xaml の相互作用ロジック
    /// </summary>
    public partial class ListPane : UserControl
    {
        public ListPane()
        {
            InitializeComponent();
        }
    }
}
