/*
 * Media list window whose only extra behaviour is suppressing context menus.
 */
using ProUI.Controls;
using System.Windows.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// MediaListDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class MediaListDialog : CustomWindow
    {
        public MediaListDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ContextMenuOpeningイベントをキャンセルします。<br/>
        /// （再生一覧ビューで右クリックを押下した際の空のコンテキストメニューを表示させないようにするため）
        /// </summary>
        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the opening event handled keeps any context menu routed through this handler
            // from appearing.
            e.Handled = true;
        }
    }
}
