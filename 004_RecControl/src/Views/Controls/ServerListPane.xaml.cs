/*
 * Code-behind for a pane that only loads its XAML markup on construction.
 */
using System.Windows.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>ServerListPane.xaml の相互作用ロジック</summary>
    public partial class ServerListPane : ProUI.Controls.Pane
    {
        public ServerListPane()
        {
            this.InitializeComponent();
        }
    }
}
