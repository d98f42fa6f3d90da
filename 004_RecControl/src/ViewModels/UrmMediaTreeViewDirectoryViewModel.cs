/*
 * Represents one folder node in a media tree and keeps its child folder nodes in step with the
 * device's folder listings and, when watching is started, with local file system change
 * notifications. Each instance joins its name to the parent's path with "/" and takes the server,
 * NAS flag, NAS settings and polling state from the parent. It follows later polling changes
 * through a parent event. Listings are requested through the ingest manager, and the answer
 * reaches every subscribed node, so each node filters by server and path before merging directory
 * entries into Children on the UI thread. A NAS request that fails only sets a flag, and the next
 * NAS transfer-destination configuration result retries it.
 */
using Ingest;
using Ingest.Data;
using Ingest.Device;
using RecControl.InternalEventArgs;
using RecControl.Properties;
using RecControl.Utilitys;
using RecControl.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ディレクトリアイテムViewModel
    /// </summary>
    public class UrmMediaTreeViewDirectoryViewModel : UrmMediaTreeViewItemViewModel
    {
        #region field

        /// <summary>
        /// Watches this folder for subdirectory create, delete and rename events once
        /// StartWatchDirectory has run; Dispose detaches its three handlers and disposes it.
        /// </summary>
        private FileSystemWatcher watcher;

        /// <summary>
        /// フォルダ名変更/再表示が必要かどうか
        /// </summary>
        private bool isScheduledForceGetExternalClipList = false;

        /// <summary>
        /// 子フォルダを作るかどうかのフラグ
        /// </summary>
        private bool isCreatedChild = false;

        /// <summary>
        /// 作成した子フォルダのパス
        /// </summary>
        private string createdChildPath;

        /// <summary>
        /// 親のポーリング状態変更のハンドラ（Dispose時に解除する）
        /// </summary>
        private EventHandler<InnerPropertyChangedEventArgs<bool>> parentPollingActivatedOrPassivatedHandler;

        #endregion field

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親</param>
        /// <param name="path">アイテムが表示するフォルダのパス</param>
        /// <param name="type">メディアの種類</param>
        /// <param name="searchDepth">探索する深さ</param>
        public UrmMediaTreeViewDirectoryViewModel(UrmMediaTreeViewItemViewModel parent,
            string path,
            MediaTypes type,
            int searchDepth = 0) :
            this(parent, path, string.Empty, type, searchDepth)
        {
            // Chains to the main constructor with an empty volume label and no ingest manager, so
            // nodes built this way never receive listing or NAS configuration results.
            this.isCreatedChild = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親</param>
        /// <param name="path">アイテムが表示するフォルダのパス</param>
        /// <param name="type">メディアの種類</param>
        /// <param name="searchDepth">探索する深さ</param>
        public UrmMediaTreeViewDirectoryViewModel(UrmMediaTreeViewItemViewModel parent,
            string path,
            string volumeLabel,
            MediaTypes type,
            int searchDepth = 0)
        {
            Children = null;
            Parent = parent;
            ServerId = parent.ServerId;
            // Copies the parent's current polling state, and the handler below keeps it in step
            // with later parent changes; without this a child would keep reacting to results after
            // its parent was passivated.
            IsPollingActive = parent.IsPollingActive;
            parentPollingActivatedOrPassivatedHandler = (sender, e) =>
            {
                // A null event argument leaves the current polling state unchanged.
                if (e == null)
                {
                    return;
                }
                IsPollingActive = e.Value;
            };
            parent.PollingActivatedOrPassivated += parentPollingActivatedOrPassivatedHandler;
            if (string.IsNullOrEmpty(parent.Path))
            {
                Path = path;
            }
            else
            {
                // Paths are always '/'-joined UI paths, for example a parent
                // "ExternalStorage1/DCIM" and the name "100" give "ExternalStorage1/DCIM/100"; a
                // parent with an empty path makes the name itself the path.
                Path = parent.Path + "/" + path;
            }
            MediaType = type;
            // Only a Drive_Network node turns NAS handling on by itself; every other node inherits
            // the parent's flag, so a whole subtree under a network drive is treated as NAS.
            if (type.Equals(MediaTypes.Drive_Network))
            {
                IsNasItem = true;
                if (string.IsNullOrEmpty(parent.Path))
                {
                    Path = path;
                }
                else
                {
                    Path = parent.Path + "/" + path;
                }
            }
            else
            {
                IsNasItem = parent.IsNasItem;
            }
            if (IsNasItem)
            {
                // 代表値に設定されているパスからターゲットを見つけ出す
                if (parent.NasConfigInfo != null)
                {
                    // A parent that already resolved its NAS settings passes them down; otherwise
                    // the settings are picked from the parent's list by alias prefix.
                    NasConfigInfo = parent.NasConfigInfo;
                }
                else if (parent.NasConfigInfoList != null)
                {
                    // The trailing "/" on both sides makes the match whole-segment: with Path
                    // "NAS1/clips", "NAS1/clips/" starts with "NAS1/" but not with "NAS/", so an
                    // alias "NAS" cannot claim it. When nothing matches, NasConfigInfo stays null.
                    NasConfigInfo = parent.NasConfigInfoList.FirstOrDefault(x => (Path + "/").StartsWith(x.NasAliasName + "/"));
                }
            }
            VolumeLabel = volumeLabel;
            // The header shows only the name that was passed in, while Path holds the joined full
            // UI path; other methods compare children by Header or by Path, so the two must not be
            // confused.
            Header = path;

            ReferenceChildren(searchDepth);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親</param>
        /// <param name="path">アイテムが表示するフォルダのパス</param>
        /// <param name="type">メディアの種類</param>
        /// <param name="searchDepth">探索する深さ</param>
        public UrmMediaTreeViewDirectoryViewModel(IngestManager ingestManager,
            UrmMediaTreeViewItemViewModel parent,
            string path,
            string volumeLabel,
            MediaTypes type,
            int searchDepth = 0) :
            this(parent, path, volumeLabel, type, searchDepth)
        {
            // Only this constructor subscribes to the ingest manager, and Dispose unsubscribes
            // only when ingestManager is set.
            this.ingestManager = ingestManager;
            this.ingestManager.GetExternalClipListCompleted += OnIngestManagerGetExternalClipListCompleted;
            this.ingestManager.GetNasTransferDestPathConfigCompleted += OnIngestManagerGetNasTransferDestPathConfigCompleted;
        }
        #endregion constructor

        #region public method

        /// <summary>
        /// 作成したフォルダ
        /// </summary>
        public bool IsCreated
        {
            get; set;
        }

        /// <summary>
        /// ルートかどうか
        /// </summary>
        public bool IsRoot
        {
            get
            {
                // Parent is always non-null here, because the constructor already dereferences it;
                // a node directly under the RootMedia node counts as a root.
                return Parent.MediaType == MediaTypes.RootMedia;
            }
        }

        /// <summary>
        /// 外部ストレージかどうか
        /// </summary>
        public bool IsExternalStorage
        {
            get
            {
                if (string.IsNullOrEmpty(Path))
                {
                    return false;
                }

                // Only the first path segment is checked and it must match exactly:
                // "ExternalStorage2/clips" gives true, while "ExternalStorage10/clips" or
                // "Local/ExternalStorage1" give false.
                string first = Path.Split('/').FirstOrDefault();
                if (first == "ExternalStorage1" || first == "ExternalStorage2")
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// NAS nodes send their own request with a converted path; all other nodes use the base
        /// class request.
        /// </summary>
        public override void GetExternalClipListAsync()
        {
            if (IsNasItem)
            {
                if (HasDummy)
                {
                    // ダミーを消しておかないと、非同期で取得した値の後に追加される
                    ClearChildren();
                }
                // IsLoading is cleared by the listing completion handler when a result for this
                // path arrives.
                IsLoading = true;

                // Nasの時の処理
                if (NasConfigInfo != null)
                {
                    try
                    {
                        // UIのパスをフルパスにする
                        var urmPath = UrmNasConfigUtil.ConvertUiPathToUrmPath(Path, NasConfigInfo);
                        ingestManager.GetExternalClipListAsync(ServerId, urmPath);
                    }
                    catch
                    {
                        ScheduleForceGetExternalClipList();
                    }
                }
                else
                {
                    // Without NAS settings the path cannot be converted, so the request is
                    // deferred until the configuration handler can supply them.
                    Logger.WriteInfo("This item has no nasConfigInfo.");
                    ScheduleForceGetExternalClipList();
                    return;
                }
            }
            else
            {
                base.GetExternalClipListAsync();
            }
        }

        public UrmMediaTreeViewItemViewModel ReferenceChildren(int searchDepth)
        {
            return null;
        }


        /// <summary>
        /// 再表示を予約する
        /// </summary>
        public void ScheduleForceGetExternalClipList()
        {
            // The flag is consumed and cleared only by
            // OnIngestManagerGetNasTransferDestPathConfigCompleted, so this has effect only for
            // NAS nodes whose configuration results reach that handler.
            isScheduledForceGetExternalClipList = true;
        }

        /// <summary>
        /// 新しく作ったフォルダを開き、選択状態にする
        /// </summary>
        /// <param name="path"></param>
        public void OpenAndSelectionChange(KeyValuePair<string, string> path)
        {
            // The request is sent before the flag and path are stored; the completion handler then
            // looks for a child whose Path equals path.Key, so the key must be the child's full
            // '/'-joined UI path, not just its name.
            this.GetExternalClipListAsync();

            this.isCreatedChild = true;
            this.createdChildPath = path.Key;
        }

        public void SelectionChanged()
        {
            // Clears a pending "open the created child" request so that a later listing result
            // does not move the selection again.
            if (this.isCreatedChild)
            {
                this.isCreatedChild = false;
                this.createdChildPath = "";
            }
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        /// <param name="disposing">trueの場合はマネージドリソースを解除</param>
        protected override void Dispose(bool disposing)
        {
            // Returns early on repeated calls, so handlers are not detached twice.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Detaches the handler stored by the constructor; detaching it by a new lambda
                // would not remove the original subscription.
                Parent.PollingActivatedOrPassivated -= parentPollingActivatedOrPassivatedHandler;
                if (ingestManager != null)
                {
                    ingestManager.GetExternalClipListCompleted -= OnIngestManagerGetExternalClipListCompleted;
                    ingestManager.GetNasTransferDestPathConfigCompleted -= OnIngestManagerGetNasTransferDestPathConfigCompleted;
                }
                if (watcher != null)
                {
                    watcher.Created -= OnFileSystemWatcherCreated;
                    watcher.Deleted -= OnFileSystemWatcherDeleted;
                    watcher.Renamed -= OnFileSystemWatcherRenamed;
                    watcher.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void OnFileSystemWatcherRenamed(object sender, RenamedEventArgs e)
        {
            Logger.WriteDebug("Renamed By Watcher.");

            // Events without both old and new names are ignored, because the child lookup and the
            // header update need all four values.
            if (string.IsNullOrEmpty(e.OldFullPath) || string.IsNullOrEmpty(e.OldName) ||
                string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            // Collapsed nodes do not update here; their children are rebuilt from the next listing
            // when they are expanded.
            if (IsExpanded)
            {
                RenameListItem(e.OldFullPath, e.OldName, e.FullPath, e.Name);
            }
        }

        private void RenameListItem(string oldFullPath, string oldName, string fullPath, string name)
        {
            if (IsExpanded)
            {
                // Non-directory children such as the dummy become null in this list and are
                // skipped by every lookup below.
                var now = Children.Select(x => x as UrmMediaTreeViewDirectoryViewModel).ToList();
                var vm = now.FirstOrDefault(x => { return x != null && x.Path == oldFullPath; });
                // The selected header is captured before the rename so it can be reapplied
                // afterwards; if the renamed child itself was selected, its new name is used, for
                // example oldName "A" renamed to "B" reselects "B".
                var selectedHeader = now.Where(x => x != null && x.IsSelected).Select(x => x.Header.ToString()).FirstOrDefault();
                if (selectedHeader != null && selectedHeader.Equals(oldName))
                {
                    selectedHeader = name;
                }

                if (vm != null)
                {
                    ExecuteUIThreadAction(() =>
                    {
                        // The child's watcher, if any, follows the new location so that its later
                        // events keep matching.
                        if (vm.watcher != null)
                        {
                            vm.watcher.Path = fullPath;
                        }
                        vm.Path = fullPath;
                        vm.Header = name;
                        // The renamed child re-reads its own children at depth 2 under the new
                        // path.
                        vm.ReferenceChildren(2);

                        if (!string.IsNullOrEmpty(selectedHeader) && selectedHeader != null)
                        {
                            // Reselects by header text, so every child whose header equals the
                            // remembered name is marked selected, then the list is re-sorted to
                            // keep alphabetical order.
                            Children.ToList().Where(x => x.Header.ToString().Equals(selectedHeader)).Foreach(x => { x.IsSelected = true; });
                        }

                        SortChildren();
                    }
                    );
                }
            }
        }

        private void OnFileSystemWatcherDeleted(object sender, FileSystemEventArgs e)
        {
            Logger.WriteDebug("Deleted By Watcher.");

            // Deleted events without a path or name are ignored.
            if (string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            if (IsExpanded)
            {
                // 展開されている時
                RemoveListItem(e.FullPath);
            }
            else // 閉じられている時は子の有無を確認し、表示の有無を確定
            {
                // If this folder itself no longer exists, nothing is done here.
                if (FileSystemUtils.IsExistDirectory(Path))
                {
                    try
                    {
                        var dir = new DirectoryInfo(Path);
                        // The wait cursor is shown while the subdirectory check runs and is reset
                        // on both the success and the exception path.
                        ExecuteUIThreadAction(() => { Mouse.OverrideCursor = Cursors.Wait; });
                        // 子の確認
                        if (!dir.GetDirectoriesEx().Any())
                        {
                            ExecuteUIThreadAction(() => { ClearChildren(); });
                        }
                        ExecuteUIThreadAction(() => { Mouse.OverrideCursor = null; });
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteWarn("Exception has occured! exception={0}", ex.ToString());
                        ExecuteUIThreadAction(() => { Mouse.OverrideCursor = null; });
                        // On any failure during the check, the node is treated as having no
                        // children.
                        ExecuteUIThreadAction(() => { ClearChildren(); });
                    }
                }
            }
        }

        private void RemoveListItem(string fullPath)
        {
            var now = Children.Select(x => x as UrmMediaTreeViewDirectoryViewModel).ToList();
            // Matches by exact Path, so the watcher's full path must be written the same way as
            // the child's stored path, or nothing is removed.
            var rem = now.FirstOrDefault(x => { return x != null && x.Path.Equals(fullPath); });
            if (rem != null)
            {
                ExecuteUIThreadAction(() => { RemoveChild(rem); });
            }
        }

        private void OnFileSystemWatcherCreated(object sender, FileSystemEventArgs e)
        {
            Logger.WriteDebug("Created By Watcher.");

            // Created events without a path or name are ignored.
            if (string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            // IsCreated marks a folder that this UI just asked to create: the new child is added,
            // this node is expanded and deselected, and the child whose header equals the created
            // name is selected.
            if (this.IsCreated)
            {
                AddListItem(e.FullPath);
                ExecuteUIThreadAction(() => {
                    // tree Item 作成後 選択状態にする
                    this.IsExpanded = true;
                    this.IsSelected = false;

                    var created = this.Children.FirstOrDefault(x => e.Name.Equals(x.Header));
                    if (created != null)
                    {
                        created.IsSelected = true;
                    }
                });
                // The flag is reset right after the UI action is queued, so only the first create
                // event after setting it gets this treatment.
                this.IsCreated = false;
            }
            else if (IsExpanded)
            {
                AddListItem(e.FullPath);
            }
            else // 閉じられている時は子の有無を確認し、表示の有無を確定
            {
                // A collapsed node with no children gets a dummy child, so the tree shows an
                // expander for the new subfolder without listing it yet.
                if (Children.Count == 0)
                {
                    ExecuteUIThreadAction(() => { Children.Add(new UrmMediaTreeViewDummyViewModel()); });
                }
            }
        }

        private void AddListItem(string fullPath)
        {
            // Only existing directories are added; a create event for a path that has already gone
            // away is dropped.
            if (FileSystemUtils.IsExistDirectory(fullPath))
            {
                var name = System.IO.Path.GetFileName(fullPath);
                ExecuteUIThreadAction(() =>
                {
                    var now = Children.Select(x => x as UrmMediaTreeViewDirectoryViewModel).ToList();
                    // The duplicate check by header runs on the UI thread, so a folder already
                    // added by a listing result or an earlier event is not added twice.
                    var hasItem = now.Any(x => { return x != null && name.Equals(x.Header); });
                    if (!hasItem)
                    {
                        // Built without the ingest manager, so this child receives no listing
                        // results of its own.
                        Children.Add(new UrmMediaTreeViewDirectoryViewModel(this, name, MediaTypes.Directory, 1));
                        SortChildren();
                    }
                });
            }
        }

        private void SortChildren()
        {
            // Orders by Header, then moves each item into place one by one; for headers [b, a, c]
            // the sorted list is [a, b, c], the first step moves "a" from index 1 to 0, and the
            // remaining steps leave items in place.
            var sorted = Children.OrderBy(x => x.Header).ToList();
            // The selected child is captured before the moves and its IsSelected is set again
            // afterwards, so it is still selected once the moves are done.
            var selected = Children.FirstOrDefault(x => x.IsSelected);
            for (int i = 0; i < sorted.Count; i++)
            {
                Children.Move(Children.IndexOf(sorted[i]), i);
            }
            if (selected != null)
            {
                selected.IsSelected = true;
            }
        }

        private bool StartWatchDirectory(string path)
        {
            // Returns false without touching any existing watcher when the MediaPaneAutoupdate
            // setting is off; otherwise it returns true, even if creating the watcher threw.
            if (!Settings.Default.MediaPaneAutoupdate)
            {
                Logger.WriteWarn("NOT use FileSystemWatcher path={0}", path);
                return false;
            }

            if (watcher != null)
            {
                // An earlier watcher is stopped and disposed before a new one is created, so a
                // node never holds two watchers.
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }

            try
            {
                Logger.WriteInfo("Start FileSystemWatcher path={0}", path);
                //処理対象とするフォルダを指定
                watcher = new FileSystemWatcher((path));

                //全てのファイル/フォルダ情報を監視する
                watcher.Filter = string.Empty;
                // Only directory-name changes are reported, so file creates and deletes do not
                // trigger tree updates.
                watcher.NotifyFilter = NotifyFilters.DirectoryName;
                // 監視イベントを登録
                watcher.Created += new FileSystemEventHandler(OnFileSystemWatcherCreated);
                watcher.Deleted += new FileSystemEventHandler(OnFileSystemWatcherDeleted);
                watcher.Renamed += new RenamedEventHandler(OnFileSystemWatcherRenamed);
            }
            catch (Exception e)
            {
                Logger.WriteInfo("FileSystemWatcher initialization failed. exception={0}", e.ToString());
            }

            Task.Run(() =>
            {
                try
                {
                    // Events are enabled only after the folder exists; the task checks up to 1000
                    // times at 50 ms intervals, about 50 seconds, and gives up silently if the
                    // folder never appears.
                    bool hasPath = Directory.Exists(watcher.Path);
                    int max = 1000;
                    int index = 0;
                    while (!hasPath)
                    {
                        if (index >= max)
                        {
                            return;
                        }

                        Thread.Sleep(50);
                        hasPath = Directory.Exists(watcher.Path);
                        index++;
                    }

                    Logger.WriteInfo("Start FileSystemWatcher path={0}", path);
                    watcher.EnableRaisingEvents = true;
                }
                catch (Exception e)
                {
                    Logger.WriteInfo("FileSystemWatcher start failed. exception={0}", e.ToString());
                }
            });
            return true;
        }

        /// <summary>
        /// Gettexternalcliplistcompletedイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIngestManagerGetExternalClipListCompleted(object sender, GetExternalClipListCompletedEventArgs e)
        {
            // Results carry the device-side path, so for NAS nodes the UI path is converted before
            // comparing; other nodes compare their UI path directly.
            var actualPath = this.Path;
            if (UrmNasConfigUtil.IsNasPath(this.Path) && this.NasConfigInfo != null)
            {
                actualPath = UrmNasConfigUtil.ConvertUiPathToUrmPath(this.Path, this.NasConfigInfo);
            }
            Logger.WriteInfo("this.Path: {0}, commandPath: {1}, e.DirectoryPath: {2}", this.Path, actualPath, e.DirectoryPath);

            // Every subscribed node receives every result, so this branch needs the same server,
            // the same path, error code 550 with a specific code in the message, and a parent. The
            // node then removes itself from the tree, clears its children, and sends the selection
            // back to a reloaded parent.
            if (this.ServerId == e.ServerId &&
                e.Exception != null && e.Exception.Code == 550 &&
                actualPath.Equals(e.DirectoryPath) && e.Exception.MessageString.Contains("0x00E58201") &&
                Parent != null)
            {
                // 存在しないディレクトリは消しておく
                this.ExecuteUIThreadAction(() =>
                {
                    OnItemListRemoved(this, new UrmMediaTreeViewItemListRequestEventArgs(this.ServerId, new List<UrmMediaTreeViewItemViewModel> { this }));
                    CloseAndClearChildren();
                    IsLoading = false;
                    IsSelected = false;

                    // 親のディレクトリに飛ばす
                    Parent.IsPollingActive = true;
                    Parent.GetExternalClipListAsync();
                    Parent.IsSelected = true;
                });
            }
            else if (!IsPollingActive)
            {
                this.ExecuteUIThreadAction(() => { }); // 動作対象の装置じゃなかった時はUIスレッド内で動作するアクションを実行しない
            }
            else if (this.ServerId != e.ServerId)
            {
                return;
            }
            else if (actualPath.Equals(e.DirectoryPath))
            {
                // Loading ends as soon as a result for this path arrives, even an empty one; a
                // null list leaves the children unchanged.
                this.IsLoading = false;
                if (e.ClipList == null)
                {
                    return;
                }

                //子一覧を生成して監視対象のリストに詰める
                this.ExecuteUIThreadAction(() =>
                {
                    // ダミーしか持っていない場合はダミーを消しておく
                    if (HasDummy)
                    {
                        ClearChildren();
                    }

                    // Children can be null before the first result; an empty collection stands in
                    // so the header comparison below still works.
                    var nowList = Children ?? new ObservableCollection<UrmMediaTreeViewItemViewModel>();
                    var hasList = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
                    var addList = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
                    try
                    {
                        e.ClipList.Where(x => x.Type == FileInfoType.Directory).ToList().ForEach(o =>
                        {
                            // A new node is built for every directory entry; those whose header
                            // already exists go to hasList only for comparison and are disposed
                            // later, so the existing children and their expansion state are kept.
                            var instance = new UrmMediaTreeViewDirectoryViewModel(ingestManager, this, o.Name, "", MediaTypes.Directory, 1);
                            if (nowList.Any(x => x.Header.Equals(instance.Header)))
                            {
                                hasList.Add(instance);
                            }
                            else
                            {
                                addList.Add(instance);
                            }
                            // Removal requests from new children are forwarded through this node's
                            // own handler.
                            instance.ItemListRemoved += OnItemListRemoved;
                            // Resets any wait cursor once entries are being processed.
                            Mouse.OverrideCursor = null;
                        }
                        );
                    }
                    catch (Exception exception)
                    {
                        Logger.WriteWarn("Exception has occurred! exception={0}", exception.ToString());
                    }

                    if (Children != null)
                    {
                        // 取得した一覧に存在しない子要素は削除する
                        List<UrmMediaTreeViewItemViewModel> removeList = null;
                        if (HasDummy)
                        {
                            removeList = Children.ToList();
                        }
                        else
                        {
                            // Keeps only children that appear again in the new listing; for
                            // current [A, B] and a listing [B, C], hasList is [B], addList is [C],
                            // removeList is [A], and the result is [B, C].
                            removeList = Children.ToList().Where(x => !hasList.Any(y => x.Header.Equals(y.Header))).ToList();
                        }

                        if (removeList.Any())
                        {
                            // Listeners are told about removed children on a background task,
                            // while the removal itself runs here on the UI thread.
                            Task.Run(() => { OnItemListRemoved(this, new UrmMediaTreeViewItemListRequestEventArgs(ServerId, removeList)); });
                        }

                        RemoveChildren(removeList);
                        ConcatDriveList(addList);
                        // The temporary duplicates are disposed so that their parent and ingest
                        // manager subscriptions are released.
                        hasList.Foreach(x => { x.Dispose(); });
                    }
                    else
                    {
                        //Tree表示処理にデータを表示する
                        Children = addList;
                    }

                    // 新しく子フォルダを作ったフォルダを開いていたかどうか
                    // 開いていた場合は子フォルダを開く
                    if (this.isCreatedChild && this.Children != null && this.Children.ToList().Where(x => x.Path == createdChildPath).Count() != 0)
                    {
                        var t = this.Children.ToList().Where(x => x.Path == createdChildPath).First();
                        if (t != null)
                        {
                            this.ExpandSelectedDirectory(createdChildPath, true);

                            this.IsSelected = false;
                            t.IsSelected = true;
                            this.isCreatedChild = false;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// NAS転送先パス設定取得完了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIngestManagerGetNasTransferDestPathConfigCompleted(object sender, GetNasTransferDestPathConfigCompletedEventArgs e)
        {
            // Configuration results are ignored while this node is passivated.
            if (!IsPollingActive)
            {
                this.ExecuteUIThreadAction(() => { }); // 動作対象の装置じゃなかった時はUIスレッド内で動作するアクションを実行しない
                return;
            }
            if (IsNasItem && e.ConfigList != null && e.ServerId == ServerId)
            {
                // Uses the same whole-segment alias prefix match as the constructor, which also
                // resolves settings for nodes that had none at creation.
                var target = e.ConfigList.FirstOrDefault(x => (Path + "/").StartsWith(x.NasAliasName + "/"));
                if (NasConfigInfo == null && target != null)
                {
                    NasConfigInfo = target;
                }
                // 名前を変えるのを監視する用
                if (this.isScheduledForceGetExternalClipList)
                {
                    // The flag is cleared before the retry, and a failure sets it again, so each
                    // later configuration result triggers at most one retry.
                    isScheduledForceGetExternalClipList = false;
                    try
                    {
                        // UIのパスをフルパスにする
                        var urmPath = UrmNasConfigUtil.ConvertUiPathToUrmPath(Path, target ?? NasConfigInfo);
                        ingestManager.GetExternalClipListAsync(ServerId, urmPath);
                    }
                    catch
                    {
                        ScheduleForceGetExternalClipList();
                    }
                }
            }
        }
        #endregion private method
    }
}
