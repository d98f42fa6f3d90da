/*
 * Drives the server tree: holds its top-level items, starting with a single root item, and handles
 * the tree's selection-change command. Selecting the root tells the connection manager to select
 * the undefined server without connecting. Selecting any other item does nothing here; that item's
 * own select command handles it.
 */
using Ingest;
using Ingest.Data;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using RecControl.InternalEventArgs;
using RecControl.Utilitys;
using System.Collections.ObjectModel;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバコントロール用のビューモデルクラスです。
    /// </summary>
    public class ServerTreeViewControlViewModel : ViewModelBase
    {
        #region 変数
        /// <summary>選択アイテム変更時に呼ばれるコマンド</summary>
        private Command<ServerTreeViewItemViewModel> selectedItemChangedCommand;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ServerTreeViewControlViewModel()
        {
            // The parameterless item constructor makes the root node, so the tree always begins
            // with the root and no server entries.
            this.Collection = new ObservableCollection<ServerTreeViewItemViewModel>();
            this.Collection.Add(new ServerTreeViewItemViewModel());
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// コレクションプロパティです。
        /// </summary>
        public ObservableCollection<ServerTreeViewItemViewModel> Collection { get; set; }
        /// <summary>
        /// 選択アイテム変更時に呼ばれるコマンドプロパティです。
        /// </summary>
        public Command<ServerTreeViewItemViewModel> SelectedItemChangedCommand
        {
            get
            {
                // The command is created on first access and reused afterwards, so bindings always
                // get the same instance.
                return selectedItemChangedCommand ?? (selectedItemChangedCommand = new Command<ServerTreeViewItemViewModel>(SelectedItemChangedAction));
            }
        }
        #endregion
        #region プロテクトメソッド

        /// <summary>
        /// デストラクタ。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue、アンマネージリソースのみ破棄する場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Collection != null)
            {
                // Each item in Collection is disposed so it drops its event subscriptions.
                Collection.Foreach(x => x.Dispose());   
            }

            base.Dispose(disposing);
        }
        #endregion
        #region プライベートメソッド
        /// <summary>
        /// セレクトされたアイテムを変更した時に実行されるアクションです。
        /// </summary>
        /// <param name="item"></param>
        private void SelectedItemChangedAction(ServerTreeViewItemViewModel item)
        {
            // A null item is ignored; it can arrive when the selection is cleared.
            if (item != null)
            {
                Logger.WriteOperation("SelectedItemChanged. ItemServerId: {0}",item.ServerId);
                
                // Only the root is handled here. Passing false selects nothing to connect, and the
                // root has no server to connect to.
                if (item.ServerId == ServerInfo.UndefinedServerId)
                {
                    //ROOTが選択されたので、表示リストをクリアする
                    ServerConnectionManager.GetInstance().SelectServer(item.ServerId,false);
                }
            }
        }
        #endregion
    }
}
