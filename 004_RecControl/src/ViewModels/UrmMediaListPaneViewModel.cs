/*
 * Keeps an external-media pane in step with the server selected in the shared
 * ServerConnectionManager, pairing a folder tree with a file list. Tree selection and refresh
 * schedule the list to reload the chosen path as NAS or USB content, while list refresh and
 * double-click drive the tree back, so each view forwards events to the other. Connect, disconnect
 * and server-change events from the singleton retarget both children to a server id, reset their
 * NAS settings, and activate or passivate them. The selected tree path is saved per server, so
 * switching back restores it through SelectMediaTree.
 */
using Ingest;
using LangResource;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.MVVM;
using System;
using System.Linq;
using System.Windows;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 外部メディアリスト表示画面のビューモデル クラス
    /// </summary>
    internal class UrmMediaListPaneViewModel : ViewModelBase
    {
        /// <summary>
        /// Id the pane currently shows; changed only by the connect and server-change handlers, and
        /// compared against event ids to ignore other servers.
        /// </summary>
        private int serverId;

        IngestManager ingestManager;

        private ServerConnectionManager connectionManager;

        /// <summary>
        /// <see cref="UrmMediaListPaneViewModel"/> のインスタンスを生成します。
        /// </summary>
        public UrmMediaListPaneViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;

            this.connectionManager = ServerConnectionManager.GetInstance();
            // Subscribes to a process-wide singleton, so Dispose must remove these same three
            // handlers.
            this.connectionManager.ConnectCompleted += this.OnServerConnectionManagerConnectCompleted;
            this.connectionManager.DisconnectCompleted += this.OnServerConnectionManagerDisconnectCompleted;
            this.connectionManager.SelectServerChanged += this.OnServerConnectionManagerSelectServerChanged;

            this.UrmMediaTreeViewControlVM = new UrmMediaTreeViewControlViewModel(ingestManager);
            this.UrmMediaListControlVM = new UrmMediaListControlViewModel(ingestManager);

            this.UrmMediaTreeViewControlVM.SelectedChanged += (sender, e) =>
            {
                if (this.UrmMediaTreeViewControlVM != null &&
                    this.UrmMediaTreeViewControlVM.SelectedItem != null)
                {
                    // Media type follows the selected node: NAS nodes load as NAS, all others as
                    // USB.
                    ExternalMediaType type = this.UrmMediaTreeViewControlVM.SelectedItem.IsNasItem ? ExternalMediaType.NAS : ExternalMediaType.USB;
                    // Hands the reload to LastActionScheduler under
                    // InitializeFileInfoCollectionKey instead of running it here; the lambda
                    // captures the path and type of this selection.
                    LastActionScheduler.GetInstance().PushTask(UrmMediaListControlViewModel.InitializeFileInfoCollectionKey,
                            () => this.UrmMediaListControlVM.InitializeFileInfoCollection(e.SelectedPath, type));

                    // Records the path for this server so
                    // OnServerConnectionManagerSelectServerChanged can restore it later.
                    this.connectionManager.SetMediaTreePath(this.ServerId, e.SelectedPath);
                }
            };

            // メディアツリーメニュー - Refresh
            this.UrmMediaTreeViewControlVM.Refreshed += (sender, e) =>
            {
                if (this.UrmMediaTreeViewControlVM != null &&
                    this.UrmMediaTreeViewControlVM.SelectedItem != null)
                {
                    ExternalMediaType type = this.UrmMediaTreeViewControlVM.SelectedItem.IsNasItem ? ExternalMediaType.NAS : ExternalMediaType.USB;
                    // Same reload as on selection, but here the path isn't saved for the server.
                    LastActionScheduler.GetInstance().PushTask(UrmMediaListControlViewModel.InitializeFileInfoCollectionKey,
                            () => this.UrmMediaListControlVM.InitializeFileInfoCollection(e.SelectedPath, type));
                }
            };

            // メディアツリー - ポーリング状態をメディアリストに伝搬
            this.UrmMediaTreeViewControlVM.PollingActivatedOrPassivated += (sender, e) =>
            {
                // A null argument is ignored; otherwise the tree's polling flag is copied to the
                // list.
                if (e == null) { return; }
                this.UrmMediaListControlVM.IsPollingActive = e.Value;
            };

            this.UrmMediaTreeViewControlVM.ClearListRequest += (_, e) =>
            {
                // The tree asks for an empty list; the list is cleared and given its dummy entry.
                this.UrmMediaListControlVM.ClearFileInfoCollectionAndAddDummy();
            };

            // メディアリスト
            this.UrmMediaListControlVM.Refreshed += (sender, e) =>
            {
                // Forwards a list refresh to the tree for the same path.
                this.UrmMediaTreeViewControlVM.Refresh(e.SelectedPath, true);
            };

            // フォルダをダブルクリックときに親のフォルダを選択状態にする
            this.UrmMediaListControlVM.ItemDoubleClicked += (sender, e) =>
            {
                this.UrmMediaTreeViewControlVM.SelectItem(e.SelectedPath);
            };
        }

        public int ServerId
        {
            get { return this.serverId; }
        }

        public UrmMediaTreeViewControlViewModel UrmMediaTreeViewControlVM { get; set; }

        public UrmMediaListControlViewModel UrmMediaListControlVM { get; set; }

        public FileInfoViewModel SelectedItem
        {
            get { return this.UrmMediaListControlVM.SelectedItem; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.UrmMediaTreeViewControlVM != null)
                {
                    this.UrmMediaTreeViewControlVM.Dispose();
                    // The root node, Collection[0], is still reachable after the tree is disposed;
                    // its id is set to -1 so it no longer names a server.
                    this.UrmMediaTreeViewControlVM.Collection[0].ServerId = -1;
                }

                if (this.UrmMediaListControlVM != null)
                {
                    this.UrmMediaListControlVM.Dispose();
                }
            }

            // Unsubscribing sits outside the disposing check, so it runs on both dispose paths and
            // the singleton stops calling into this pane.
            if (connectionManager != null)
            {
                this.connectionManager.ConnectCompleted -= this.OnServerConnectionManagerConnectCompleted;
                this.connectionManager.DisconnectCompleted -= this.OnServerConnectionManagerDisconnectCompleted;
                this.connectionManager.SelectServerChanged -= this.OnServerConnectionManagerSelectServerChanged;
            }

            base.Dispose(disposing);
        }

        private void OnServerConnectionManagerConnectCompleted(object sender, ServerRequestEventArgs e)
        {
            // Acts only when the server that connected is the one currently selected; connections
            // to other servers are ignored.
            if (ServerConnectionManager.GetInstance().CurrentServerID == e.ServerId)
            {
                this.serverId = e.ServerId;

                this.UrmMediaTreeViewControlVM.ServerId = e.ServerId;
                this.UrmMediaTreeViewControlVM.Collection[0].ServerId = e.ServerId;
                // NAS settings are cleared so values from an earlier connection are not reused.
                this.UrmMediaTreeViewControlVM.NasConfigInfoList = null;
                // The root's children are changed on the UI thread: existing nodes are closed and
                // cleared, then a single dummy child is added.
                this.ExecuteUIThreadAction(() =>
                {
                    this.UrmMediaTreeViewControlVM.Collection[0].CloseAndClearChildren();
                    this.UrmMediaTreeViewControlVM.Collection[0].Children.Add(new UrmMediaTreeViewDummyViewModel());
                });
                // Activation comes after the server id and root node have been reset.
                this.UrmMediaTreeViewControlVM.Activate();

                this.UrmMediaListControlVM.ServerId = e.ServerId;
                this.UrmMediaListControlVM.NasConfigInfoList = null;
                this.UrmMediaListControlVM.Activate();
            }
        }

        private void OnServerConnectionManagerDisconnectCompleted(object sender, ServerRequestEventArgs e)
        {
            // Only the pane's own server matters; a disconnect of another server leaves both views
            // untouched.
            if (this.serverId == e.ServerId)
            {
                this.ExecuteUIThreadAction(() =>
                {
                    this.UrmMediaTreeViewControlVM.Collection[0].CloseAndClearChildren();
                });
                // Both children are passivated; only the tree root is cleared here.
                this.UrmMediaTreeViewControlVM.Passivate();
                this.UrmMediaListControlVM.Passivate();
            }
        }

        private void OnServerConnectionManagerSelectServerChanged(object sender, ServerChangedEventArgs e)
        {
            // Skips the reset when the selected server is already shown, so reselecting it keeps
            // the current tree.
            if (this.serverId != e.ServerId)
            {
                this.serverId = e.ServerId;
                this.UrmMediaTreeViewControlVM.ServerId = e.ServerId;
                this.UrmMediaTreeViewControlVM.Collection[0].ServerId = e.ServerId;
                this.UrmMediaTreeViewControlVM.NasConfigInfoList = null;
                // NAS settings are cleared on both the tree and its root node, whereas the connect
                // handler clears only the tree's.
                this.UrmMediaTreeViewControlVM.Collection[0].NasConfigInfoList = null;
                this.ExecuteUIThreadAction(() =>
                {
                    this.UrmMediaTreeViewControlVM.Collection[0].CloseAndClearChildren();
                    // The dummy child is added only for a connected server, so a disconnected one
                    // shows an empty root.
                    if (ServerConnectionManager.GetInstance().IsConnected(this.ServerId))
                    {
                        this.UrmMediaTreeViewControlVM.Collection[0].Children.Add(new UrmMediaTreeViewDummyViewModel());
                    }
                });
                this.UrmMediaTreeViewControlVM.IsDisplayedErrorDialog = false;
                this.UrmMediaTreeViewControlVM.Activate();

                this.UrmMediaListControlVM.ServerId = e.ServerId;
                this.UrmMediaListControlVM.NasConfigInfoList = null;
                this.UrmMediaListControlVM.Activate();

                // MediaTree選択箇所の位置情報を同期的に復帰します。
                this.SelectMediaTree(this.connectionManager.GetMediaTreePath(this.ServerId));
            }
        }

        /// <summary>
        /// 指定したパスを選択状態にします。
        /// 選択できない場合は展開中の最も深い階層を選択します。
        /// </summary>
        /// <param name="path">選択対象となるパス</param>
        private void SelectMediaTree(string path)
        {
            this.ExecuteUIThreadAction(() =>
            {
                // Checked inside the UI-thread action; a null or empty path, such as for a server
                // with no saved path, selects nothing.
                if (String.IsNullOrEmpty(path)){ return; }

                UrmMediaTreeViewItemViewModel selectedItem = null;
                try
                {
                    // Starts the clip list request without waiting for it, then sets the root's
                    // children to null before expanding toward the path.
                    ingestManager.GetExternalClipListAsync(ServerId, "");
                    this.UrmMediaTreeViewControlVM.Collection[0].Children = null;
                    selectedItem = this.UrmMediaTreeViewControlVM.Collection[0].ExpandSelectedDirectory(path, true);
                }
                catch
                {
                    // Any exception is treated like a path that wasn't found and falls through to
                    // the fallback below.
                    selectedItem = null;
                }

                // どのフォルダにもなかったときはnullが返ってくる。
                if (selectedItem == null)
                {
                    UrmMediaTreeViewItemViewModel item = null;
                    // The fallback walks down from the first expanded top-level node, taking the
                    // first expanded child at each level. Example: root expanded, its child A
                    // expanded, none of A's children expanded; item goes root, then A, the next
                    // lookup yields null, and item stays A.
                    item = this.UrmMediaTreeViewControlVM.Collection.FirstOrDefault(x => x.IsExpanded);
                    selectedItem = item;
                    while (selectedItem != null)
                    {
                        item = selectedItem;
                        // A node with null Children ends the walk at that node.
                        if (item.Children == null)
                        {
                            selectedItem = null;
                            continue;
                        }
                        selectedItem = item.Children.FirstOrDefault(x => x.IsExpanded);
                    }

                    // With no expanded top-level node the first root is used, which is null only
                    // for an empty collection.
                    if (item == null)
                    {
                        item = this.UrmMediaTreeViewControlVM.Collection.FirstOrDefault();
                    }
                    selectedItem = item;
                }

                if (selectedItem != null)
                {
                    selectedItem.IsExpanded = true;
                    selectedItem.IsSelected = true;
                }
            });

        }
    }
}
