/*
 * Pane code-behind for the ports list; only its XAML is loaded.
 */
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// PortsPane.xaml の相互作用ロジック (複数サーバ制御モードのポート一覧)
    /// </summary>
    public partial class PortsPane : Pane
    {
        public PortsPane()
        {
            InitializeComponent();
        }
    }
}
