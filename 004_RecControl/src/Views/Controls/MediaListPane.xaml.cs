/*
 * Code-behind for a Pane; construction just loads the layout defined in XAML.
 */
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// MediaListPane.xaml の相互作用ロジック
    /// </summary>
    public partial class MediaListPane : Pane
    {
        public MediaListPane()
        {
            InitializeComponent();
        }
    }
}
