/*
 * Pane code-behind that loads its XAML layout and hooks a pane-wide key handler.
 */
using ProUI.Controls;
using System.Windows.Input;

namespace RecControl.Views.Controls
{
    public partial class UrmMediaListPane : Pane
    {
        public UrmMediaListPane()
        {
            InitializeComponent();
            // PreviewKeyDown tunnels, so keys reach this handler before child controls.
            this.PreviewKeyDown += KeyDisableDataGrid_PreviewKeyDown;
        }

        private void KeyDisableDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}//END namespace RecControl.Views.Controls
