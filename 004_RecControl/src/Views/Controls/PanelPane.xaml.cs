/*
 * Code-behind for a Pane that does nothing beyond loading its XAML layout.
 */
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// PanelPane.xaml の相互作用ロジック
    /// </summary>
    public partial class PanelPane : Pane
    {
        public PanelPane()
        {
            InitializeComponent();
        }
    }
}
