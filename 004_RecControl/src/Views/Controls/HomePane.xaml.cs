/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content when
 * constructed.
 */
using System.Windows.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// HomePane.xaml の相互作用ロジック
    /// </summary>
    public partial class HomePane : UserControl
    {
        public HomePane()
        {
            InitializeComponent();
        }
    }
}
