/*
 * Keeps a tree of external media for one server and keeps the selected node's clip list current by
 * polling. It also keeps the NAS destination configuration current. The constructor builds the
 * root node and three 3-second PollingTimers; only the NAS-config timer starts at once, and the
 * clip-list timer runs once Activate finds the server connected. Each timer callback sends an
 * asynchronous IngestManager request, and the matching completion handler re-arms the timer with
 * RunDelay or turns the failure into an error dialog. The dialog's before action stops polling and
 * its after action resumes it. Activate, Passivate and the IsPollingActive setter call each other,
 * so any of them can be the entry point.
 */
namespace RecControl.ViewModels
{
    #region using

    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using System.Windows.Interactivity;

    using RecControl.MVVM;
    using RecControl.Behaviors;
    using RecControl.Models;
    using RecControl.Utilitys;
    using RecControl.InternalEventArgs;

    using Utility;

    using Ingest;
    using Ingest.Device;
    using Ingest.Data;

    using LangResource;

    #endregion using

    /// <summary>
    /// View model for the media tree; listeners hear about selection and refreshes through the
    /// SelectedChanged and Refreshed events, which carry the node path.
    /// </summary>
    public class UrmMediaTreeViewControlViewModel : ViewModelBase
    {
        #region Constructor

        public UrmMediaTreeViewControlViewModel(IngestManager ingestManager)
        {
            // The manager is shared; both completion events are removed again in Dispose, so the
            // manager does not keep this instance reachable after disposal.
            this.ingestManager = ingestManager;
            this.ingestManager.GetExternalClipListCompleted += OnIngestManagerGetExternalClipListCompleted;
            this.ingestManager.GetNasTransferDestPathConfigCompleted += OnIngestManagerGetNasTransferDestPathConfigCompleted;
            // Initialize runs before the timers exist, so it can only build the tree and must not
            // rely on polling.
            Initialize(ingestManager);

            // Timer
            clipListTimer = new PollingTimer(PollingPeriod);
            // Each timer takes the same 3000 ms period. The clip-list and root timers stay stopped
            // until RunPolling or an error path starts them.
            clipListTimer.SetAction(OnTimerCallbackClipList, 1);
            clipListTimer.Stop();

            getRootTimer = new PollingTimer(PollingPeriod);
            getRootTimer.SetAction(OnTimerCallbackRootMedia, 1);
            getRootTimer.Stop();

            nasConfigListTimer = new PollingTimer(PollingPeriod);
            nasConfigListTimer.SetAction(OnTimerCallbackNasConfigList, 1);
            // The NAS configuration is polled from construction on, whatever the connection or
            // activation state; its completion handler re-arms it.
            nasConfigListTimer.Run();
        }

        #endregion Constructor

        #region Property

        /// <summary>
        /// Compared against the ServerId of every completion and removal event so that results for
        /// other servers are ignored; it is not set in the constructor.
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// Replaced whole on each successful NAS-config completion; the clip-list timer hands it to
        /// UrmNasConfigUtil to turn UI paths into server paths.
        /// </summary>
        public List<UrmNasConfigInfo> NasConfigInfoList { get; set; }

        /// <summary>
        /// Built by Initialize with exactly one root node; SearchItem, DriveRefresh and the NAS
        /// error paths all read element 0 as that root.
        /// </summary>
        public ObservableCollection<UrmMediaTreeViewItemViewModel> Collection { get; set; }

        /// <summary>
        /// Created on first use; used by RaiseErrorMessenger(string, params string[]).
        /// </summary>
        public Messenger ErrorMessenger
        {
            get
            {
                return errorMessenger ?? (errorMessenger = new Messenger());
            }
        }

        /// <summary>
        /// Created on first use; carries every dialog whose reply has to resume polling
        /// (RaiseError) and the folder-missing message that has the path added.
        /// </summary>
        public Messenger AutoHightErrorMessenger
        {
            get
            {
                return autoHightErrorMessenger ?? (autoHightErrorMessenger = new Messenger());
            }
        }

        /// <summary>
        /// Only the view model can change the selection; views select nodes through the commands or
        /// by setting IsSelected on a node.
        /// </summary>
        public UrmMediaTreeViewItemViewModel SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            protected set
            {
                // Setting the same node again does nothing, so SelectedChanged and PropertyChanged
                // are raised only on a real change.
                if (this.selectedItem != value)
                {
                    // 外部メディアビューでない場合
                    if (selectedItem != null && selectedItem.GetType() == typeof(UrmMediaTreeViewDirectoryViewModel))
                    {
                        (selectedItem as UrmMediaTreeViewDirectoryViewModel).SelectionChanged();
                    }
                    // The old node is told before the field is overwritten. The exact type check
                    // skips nodes whose runtime type is a subclass of the directory view model.
                    this.selectedItem = value;
                    this.RaisePropertyChanged(() => SelectedItem);
                    // Clearing the selection raises PropertyChanged but no SelectedChanged,
                    // because the event needs a path.
                    if (selectedItem != null)
                    {
                        this.OnSelectedChanged(selectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Flag with no change notification. It is set after a failed root listing and cleared by
        /// the next completion that finds the clip-list timer running. While it is set, further
        /// root-listing failures open no new dialog.
        /// </summary>
        public bool IsDisplayedErrorDialog
        {
            get
            {
                return this.isDisplayedErrorDialog;
            }
            set
            {
                this.isDisplayedErrorDialog = value;
            }
        }

        public bool IsPollingActive
        {
            get { return isPollingActive; }
            set
            {
                // The value is written before Activate or Passivate is called. Those methods see
                // the new value and go straight to their real work instead of calling back into
                // this setter.
                if (isPollingActive != value)
                {
                    this.isPollingActive = value;
                    // The root node subscribed to this event when it was created, so its own
                    // IsPollingActive follows this value.
                    this.OnPollingActivatedOrPassivated(IsPollingActive);

                    if (isPollingActive)
                    {
                        this.Activate();
                    }
                    else
                    {
                        this.Passivate();
                    }
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value really changes.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }
            set
            {
                if (this.isLoading != value)
                {
                    this.isLoading = value;
                    this.RaisePropertyChanged(() => IsLoading);
                }
            }
        }

        #endregion Property

        #region Event

        /// <summary>
        /// Raised by the SelectedItem setter with the new node's path.
        /// </summary>
        public event EventHandler<SelectedMediaChangedEventArg> SelectedChanged;
        /// <summary>
        /// Raised after a node was refreshed or reselected, with its path; listeners reload the
        /// clip list for it.
        /// </summary>
        public event EventHandler<SelectedMediaChangedEventArg> Refreshed;

        public event EventHandler<InnerPropertyChangedEventArgs<bool>> PollingActivatedOrPassivated;

        /// <summary>
        /// Asks listeners to empty their clip list; raised when a NAS drive's children are thrown
        /// away.
        /// </summary>
        public event EventHandler<EventArgs> ClearListRequest;

        #endregion Event

        #region Command

        /// <summary>
        /// Lazily created. Clicking a node that is already selected refreshes it; clicking any
        /// other node marks it selected.
        /// </summary>
        public Command<UrmMediaTreeViewItemViewModel> SelectItemCommand
        {
            get
            {
                return selectItemCommand ?? (selectItemCommand = new Command<UrmMediaTreeViewItemViewModel>(SelectItemAction));
            }
        }

        /// <summary>
        /// Lazily created; the view hands over the new tree selection, which may be null.
        /// </summary>
        public Command<UrmMediaTreeViewItemViewModel> SelectedItemChangedCommand
        {
            get
            {
                return selectedItemChangedCommand ?? (selectedItemChangedCommand = new Command<UrmMediaTreeViewItemViewModel>(SelectedItemChangedAction));
            }
        }

        /// <summary>
        /// Lazily created; forces a reload of the given node and then raises Refreshed.
        /// </summary>
        public Command<UrmMediaTreeViewItemViewModel> RefreshCommand
        {
            get
            {
                return refreshCommand ?? (refreshCommand = new Command<UrmMediaTreeViewItemViewModel>(RefreshAction));
            }
        }

        #endregion Command

        #region Method

        #region public

        /// <summary>
        /// Resolves a slash-separated path to a loaded node (SearchItem may expand nodes on the
        /// way) and refreshes it. Refreshed is raised only when a node was found, because Refresh
        /// always returns true.
        /// </summary>
        public void Refresh(string path, bool isForcibly = false)
        {
            var item = SearchItem(path);
            if (item != null && Refresh(item, isForcibly))
            {
                OnRefreshed(item);
            }
        }

        /// <summary>
        /// Selecting goes through the node's IsSelected flag rather than the SelectedItem setter.
        /// An unknown path shows the folder-not-exists dialog through ErrorMessenger.
        /// </summary>
        public void SelectItem(string path)
        {
            var item = SearchItem(path);
            if (item != null)
            {
                item.IsSelected = true;
            }
            else
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRefreshFolderNotExistsErrorMessage);
            }
        }

        /// <summary>
        /// Only the root node is reloaded, and only while it is expanded; a collapsed root is left
        /// alone.
        /// </summary>
        public void DriveRefresh()
        {
            if (Collection != null && Collection.Any() && Collection.First().IsExpanded)
            {
                Collection.First().GetExternalClipListAsync();
            }
        }

        public void Passivate()
        {
            // When polling is still flagged active, clearing the property makes the setter call
            // Passivate again, and that second call does the stopping. The first call returns at
            // once so the work is not done twice.
            if (IsPollingActive)
            {
                this.IsPollingActive = false;
                return;
            }

            Logger.WriteInfo("Passivate.");
            // Only the clip-list timer stops. The NAS-config timer keeps running, and a root retry
            // that is already scheduled still fires.
            this.StopPolling();

            // A pending Activate may be waiting for a connection; unsubscribing stops it from
            // starting polling later.
            ServerConnectionManager.GetInstance().ConnectCompleted -= OnServerConnectionManagerConnectCompleted;
        }

        public void Activate()
        {
            // Mirror of Passivate: setting the property runs Activate again with the flag already
            // true, and that call starts the work.
            if (!IsPollingActive)
            {
                this.IsPollingActive = true;
                return;
            }


            Logger.WriteInfo("Activate.");
            // When the server is not connected yet, polling is left to
            // OnServerConnectionManagerConnectCompleted, which removes itself and calls
            // RunPolling.
            if (ServerConnectionManager.GetInstance().IsConnected(ServerId))
            {
                this.RunPolling();
            }
            else
            {
                ServerConnectionManager.GetInstance().ConnectCompleted += OnServerConnectionManagerConnectCompleted;
            }
        }

        /// <summary>
        /// Used after an error dialog is closed. It writes the field directly, so the setter's
        /// Activate never runs. It also pauses the clip-list timer, so the caller decides when
        /// polling resumes (usually with RunDelay).
        /// </summary>
        public void ActivateWithoutRunning()
        {
            Logger.WriteInfo("Activate without running.");
            this.isPollingActive = true;
            // Listeners and the root node still learn that polling is active again even though the
            // setter is bypassed.
            this.OnPollingActivatedOrPassivated(true);

            if (clipListTimer != null)
            {
                clipListTimer.Pause();
            }
        }

        #endregion public

        #region protected

        /// <summary>
        /// Virtual so a derived tree can build its own roots. Here a single root node takes the
        /// ingest manager, and its removal event is watched so that deleting the selected folder on
        /// the server is noticed.
        /// </summary>
        protected virtual void Initialize(IngestManager ingestManager)
        {
            Collection = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
            Collection.Add(CreateUrmMediaTreeViewItemViewModelInstance(ingestManager));
            Collection[0].ItemListRemoved += OnCollectionItemListRemoved;
        }

        /// <summary>
        /// Matches the first path segment against the root's children, then walks the rest of the
        /// path by header. For "A/B/C" with a child whose Path is "A", the remaining segments are
        /// ["B", "C"].
        /// </summary>
        protected UrmMediaTreeViewItemViewModel SearchItem(string path)
        {
            var rootHeader = path.Split('/')[0];
            UrmMediaTreeViewItemViewModel foundItem = null;

            // Null children are skipped, so placeholder entries in the list cannot match.
            if (Collection.FirstOrDefault().Children != null)
            {
                foundItem = Collection.FirstOrDefault().Children.ToList()
                                      .Select(x => x)
                                      .Where(x => x != null)
                                      .Where(x => x.Path.Split('/')[0].Equals(rootHeader))
                                      .FirstOrDefault();
            }

            if (foundItem != null)
            {
                // An exact match on the top-level child returns without expanding anything.
                if (foundItem.Path.Equals(path))
                {
                    return foundItem;
                }

                // The "+ 1" skips the separator after the child's path; this relies on that path
                // being a prefix of the requested one.
                var relativePath = path.Substring(foundItem.Path.Length + 1);
                var relativePathList = relativePath.Split('/').ToList();
                if (relativePathList.Any())
                {
                    // A collapsed child is expanded first. When it still holds the dummy
                    // placeholder, a load is started so its real children can arrive.
                    if (!foundItem.IsExpanded)
                    {
                        foundItem.IsExpanded = true;
                        if (foundItem.HasDummy)
                        {
                            this.RefreshExistedItem(foundItem);
                        }
                    }

                    foundItem = SearchItem(foundItem, relativePathList);
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Releases the selected node, every root node and the three timers. It then removes all
        /// three event subscriptions, so no callback reaches a disposed instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // DisposeViewModel receives the field by reference, so the call can work on the
                // field itself and not only a copy of the node.
                this.DisposeViewModel(ref selectedItem);
                if (this.Collection != null)
                {
                    this.Collection.Foreach(x => x.Dispose());
                }

                if (clipListTimer != null)
                {
                    clipListTimer.Dispose();
                }
                if (getRootTimer != null)
                {
                    getRootTimer.Dispose();
                }
                if (nasConfigListTimer != null)
                {
                    nasConfigListTimer.Dispose();
                }

                if (ingestManager != null)
                {
                    ingestManager.GetExternalClipListCompleted -= OnIngestManagerGetExternalClipListCompleted;
                    ingestManager.GetNasTransferDestPathConfigCompleted -= OnIngestManagerGetNasTransferDestPathConfigCompleted;
                }

                // Removing a handler that was never added has no effect, so this is needed only
                // when Activate was still waiting for a connection.
                ServerConnectionManager.GetInstance().ConnectCompleted -= OnServerConnectionManagerConnectCompleted;
            }

            base.Dispose(disposing);
        }

        #endregion protected

        #region private

        /// <summary>
        /// Three cases: a real server node (ServerId other than -1) is refreshed and becomes the
        /// selection; a node with ServerId -1 only raises Refreshed and leaves the selection as it
        /// was; null clears the selection.
        /// </summary>
        private void SelectedItemChangedAction(UrmMediaTreeViewItemViewModel item)
        {
            if (item != null && item.ServerId != -1)
            {
                Logger.WriteOperation("SelectedItemChanged. TreeViewItem: {0}", item.Path);

                // Reselecting the current node by path skips the refresh and the setter and only
                // tells listeners to reload.
                if (this.selectedItem != null && item.Path.Equals(this.selectedItem.Path))
                {
                    this.OnRefreshed(item);
                }
                else
                {
                    // Refresh always returns true, so this branch is always taken once the node
                    // has been refreshed.
                    if (this.Refresh(item))
                    {
                        this.SelectedItem = item;
                        this.OnRefreshed(item);
                    }
                }
            }
            else if (item != null && item.ServerId == -1)
            {
                this.OnRefreshed(item);
            }
            else if (item == null)
            {
                this.SelectedItem = item;
            }
        }

        /// <summary>
        /// Raises no Refreshed event itself. A node that is not yet selected is only flagged; the
        /// selection then comes back through SelectedItemChangedCommand.
        /// </summary>
        private void SelectItemAction(UrmMediaTreeViewItemViewModel item)
        {
            if (item != null)
            {
                Logger.WriteOperation("SelectItem. TreeViewItem: {0}, IsExpanded: {1}", item.Path, item.IsExpanded);

                if (item.IsSelected)
                {
                    this.Refresh(item);
                }
                else
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The forced refresh reloads an expanded node even when its children are already loaded.
        /// </summary>
        private void RefreshAction(UrmMediaTreeViewItemViewModel item)
        {
            if (item != null)
            {
                Logger.WriteDebug("RefreshAction Selected header: {0}", item.Header.ToString());
                if(Refresh(item, true))
                {
                    OnRefreshed(item);
                }
            }
        }

        /// <summary>
        /// Builds a root node that has no ingest manager and starts with a dummy child, so it is in
        /// the lazy-load state and waits to be expanded.
        /// </summary>
        private UrmMediaTreeViewItemViewModel CreateUrmMediaTreeViewItemViewModelInstance()
        {
            var instance = new UrmMediaTreeViewItemViewModel()
            {
                IsExpanded = true,
                IsSelected = true,
                Header = XmlResources.GetXmlResources().UrmMediaListTitle,
                MediaType = MediaTypes.RootMedia,
            };

            // The lambda keeps the node reachable from this view model's event for as long as the
            // view model lives, and passes every polling change on to it.
            this.PollingActivatedOrPassivated += (sender, e) =>
            {
                if (e == null)
                {
                    return;
                }

                instance.IsPollingActive = e.Value;
            };
            // The dummy child is the placeholder that RefreshExistedItem checks through HasDummy
            // to decide whether a load is still needed.
            instance.Children = new ObservableCollection<UrmMediaTreeViewItemViewModel> { new UrmMediaTreeViewDummyViewModel() };

            return instance;
        }

        /// <summary>
        /// Root node that Initialize uses: it takes the ingest manager, starts expanded and
        /// selected, and starts with an empty child list rather than a dummy.
        /// </summary>
        private UrmMediaTreeViewItemViewModel CreateUrmMediaTreeViewItemViewModelInstance(IngestManager ingestManager)
        {
            var instance = new UrmMediaTreeViewItemViewModel(ingestManager)
            {
                IsExpanded = true,
                IsSelected = true,
                Header = XmlResources.GetXmlResources().UrmMediaListTitle,
                MediaType = MediaTypes.RootMedia,
            };

            this.PollingActivatedOrPassivated += (sender, e) =>
            {
                if (e == null)
                {
                    return;
                }

                instance.IsPollingActive = e.Value;
            };
            instance.Children = new ObservableCollection<UrmMediaTreeViewItemViewModel>();

            return instance;
        }

        /// <summary>
        /// Takes a non-null node; the SelectedItem setter checks for null before calling.
        /// </summary>
        private void OnSelectedChanged(UrmMediaTreeViewItemViewModel item)
        {
            if (SelectedChanged != null)
            {
                SelectedChanged(this, new SelectedMediaChangedEventArg(item.Path));
            }
        }

        private void OnRefreshed(UrmMediaTreeViewItemViewModel item)
        {
            if (Refreshed != null)
            {
                Refreshed(this, new SelectedMediaChangedEventArg(item.Path));
            }
        }

        private void OnPollingActivatedOrPassivated(bool isActive)
        {
            if (PollingActivatedOrPassivated != null)
            {
                PollingActivatedOrPassivated(this, new InnerPropertyChangedEventArgs<bool>(isActive));
            }
        }

        private void OnClearListRequest()
        {
            if (ClearListRequest != null)
            {
                ClearListRequest(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a line break and the node's path to the message and shows it through
        /// AutoHightErrorMessenger on the UI thread; the dialog's reply is not acted on.
        /// </summary>
        private void RaiseErrorMessenger(string message, UrmMediaTreeViewItemViewModel notExistsSelectItem)
        {
            ExecuteUIThreadAction(() =>
            {
                var errorMessage = message + Environment.NewLine + notExistsSelectItem.Path;
                this.AutoHightErrorMessenger.Raise(new Message(errorMessage), m =>
                {
                    var response = m.Response as bool?;
                    if (response.HasValue)
                    {
                    }
                });
            });
        }

        /// <summary>
        /// The message is a composite format string filled from the params array, and the dialog
        /// goes through ErrorMessenger on the UI thread; its reply is not acted on.
        /// </summary>
        private void RaiseErrorMessenger(string message, params string[] param)
        {
            var errorMessage = string.Format(message, param);
            if (errorMessage == null)
            {
                return;
            }

            this.ExecuteUIThreadAction(() =>
            {
                var instance = errorMessage;
                this.ErrorMessenger.Raise(new Message(instance), m =>
                {
                    var response = m.Response as bool?;
                    if (response.HasValue)
                    {
                    }
                });
            });
        }

        /// <summary>
        /// Recursive step of the path search. It consumes segments from the front of searchList,
        /// which it changes in place, and matches only directory nodes by header. It returns null
        /// when a segment has no matching child. When the parent has no children or no segments
        /// remain, it returns the parent itself.
        /// </summary>
        private UrmMediaTreeViewItemViewModel SearchItem(UrmMediaTreeViewItemViewModel parent,
                                                        List<string> searchList)
        {
            UrmMediaTreeViewItemViewModel searchedItem = parent;
            if (parent.Children != null && parent.Children.Any() && searchList.Any())
            {
                var nextItem = parent.Children.Select(x => x as UrmMediaTreeViewDirectoryViewModel)
                                            .FirstOrDefault(x => x != null && x.Header.Equals(searchList.First()));

                if (nextItem != null)
                {
                    // The segment is removed before recursing, so each level sees only the
                    // segments still below it.
                    searchList.RemoveAt(0);
                    if (searchList.NotAny())
                    {
                        searchedItem = nextItem;
                    }
                    else
                    {
                        // As with the top-level match, a collapsed directory is expanded, and a
                        // load is started if it only holds the dummy placeholder. The search then
                        // goes on through whatever children are already loaded.
                        if (!nextItem.IsExpanded)
                        {
                            nextItem.IsExpanded = true;
                            if (nextItem != null && nextItem.HasDummy)
                            {
                                this.RefreshExistedItem(nextItem);
                            }
                        }

                        searchedItem = SearchItem(nextItem, searchList);
                    }
                }
                else
                {
                    searchedItem = null;
                }
            }

            return searchedItem;
        }

        #region private : Timer

        /// <summary>
        /// Always returns true, even for null. Callers that branch on the result always take the
        /// success path.
        /// </summary>
        public bool Refresh(UrmMediaTreeViewItemViewModel item, bool isForcibly = false)
        {
            var result = true;
            if (item != null)
            {
                this.RefreshExistedItem(item, isForcibly);
            }
            return result;
        }

        /// <summary>
        /// Chooses between loading, reloading and collapsing a node. For a URM server model the
        /// method returns at once while the server is disconnected, so no request goes to a dead
        /// connection.
        /// </summary>
        private void RefreshExistedItem(UrmMediaTreeViewItemViewModel item, bool isForcibly = false)
        {
            if (ServerModelUtil.IsUrm(ServerConnectionManager.GetInstance().GetServerModel(ServerId)))
            {
                if (!ServerConnectionManager.GetInstance().IsConnected(ServerId))
                {
                    return;
                }
            }

            if (item != null)
            {
                Logger.WriteInfo("Refresh Selected header: {0}", item.Header);
                // ルート
                if (item.Parent == null)
                {
                    // An expanded root is reloaded when forced or when it still holds the dummy.
                    // For the RootMedia type a mount request with an empty path is sent first,
                    // then the listing is requested.
                    if (item.IsExpanded && (isForcibly || item.HasDummy))
                    {
                        if (item.MediaType == MediaTypes.RootMedia)
                        {
                            Logger.WriteOperation("Mount Request Server.");
                            this.ingestManager.MountAsync(item.ServerId, string.Empty);
                        }
                        item.GetExternalClipListAsync();
                        item.IsLoading = true;
                        return;
                    }

                    // A collapsed root with real children goes back to the lazy state. The list is
                    // copied, cleared, each old child disposed, and a dummy re-added, so the next
                    // expand loads it again.
                    if (item.Children != null && !item.IsExpanded && !item.HasDummy)
                    {
                        var removedList = item.Children.ToList();
                        item.Children.Clear();
                        removedList.Foreach(x => x.Dispose());
                        item.Children.Add(new UrmMediaTreeViewDummyViewModel());
                    }
                }
                else
                {
                    // Non-root nodes are refreshed only when they are directory view models; other
                    // node types are left alone.
                    var directory = item as UrmMediaTreeViewDirectoryViewModel;
                    if (directory != null)
                    {
                        if (item.IsExpanded && (isForcibly || item.HasDummy))
                        {
                            directory.GetExternalClipListAsync();
                            item.IsLoading = true;

                            // Children still null after the request means the directory has no
                            // list to show, so the user gets the folder-missing message with its
                            // path.
                            if (directory.Children == null)
                            {
                                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRefreshFolderNotExistsErrorMessage, item);
                            }
                        }
                        else
                        {
                            // A collapsed or already loaded directory is still reloaded unless it
                            // only holds the dummy. So a refresh without force updates loaded
                            // directories but never loads unexpanded ones.
                            if (!item.HasDummy)
                            {
                                directory.GetExternalClipListAsync();
                                item.IsLoading = true;
                            }
                        }
                    }
                }
            }
        }

        #endregion private : Timer

        #region private : Callback

        /// <summary>
        /// Handles every clip-list completion. A failed root listing schedules a root retry. The
        /// rest applies only while polling is active and for this server: failures for the selected
        /// path become a dialog that stops and later resumes polling, and any other result re-arms
        /// the clip-list timer.
        /// </summary>
        private void OnIngestManagerGetExternalClipListCompleted(object sender, GetExternalClipListCompletedEventArgs e)
        {
            // 取得できなかった、取得中にサーバ側で削除が発生する可能性がある
            if (string.IsNullOrEmpty(e.DirectoryPath))
            {
                // リスト取得の情報が取得できない場合
                if(e.Exception != null)
                {
                    // Codes 550 and -4 on the root listing (empty path) schedule a single retry
                    // through getRootTimer, and only when that timer is stopped, so retries never
                    // pile up. This happens before the activity check, so the retry also runs
                    // while polling is passive.
                    if ((e.Exception.Code == 550 || e.Exception.Code == -4) &&
                        e.ServerId == this.ServerId &&
                        getRootTimer != null &&
                        getRootTimer.Status == PollingTimerStatus.Stop)
                    {
                        getRootTimer.RunDelay();
                    }
                }
            }

            if (!IsPollingActive)
            {
                Logger.WriteInfo("Canceled by flag.");
                return;
            }

            if (e.ServerId != this.ServerId)
            {
                Logger.WriteInfo("Received different serverId completed.");
                return;
            }

            // For NAS nodes the completion reports the server-side path. The selected UI path is
            // converted the same way so the two can be compared with DirectoryPath below.
            string callbackPath = null;
            if (this.selectedItem != null)
            {
                var item = this.selectedItem;
                callbackPath = item.Path;

                //NASの場合、パスを変換
                if (item.IsNasItem && item.NasConfigInfo != null)
                {
                    callbackPath = UrmNasConfigUtil.ConvertUiPathToUrmPath(item.Path, item.NasConfigInfo);
                }
            }

            // エラーチェック
            if (e.Exception != null &&
                (e.Exception.Code == 550 || e.Exception.Code == -4) &&
                (callbackPath == null || callbackPath == e.DirectoryPath || string.IsNullOrEmpty(e.DirectoryPath)))
            {
                // The message names the selected path, or a fixed label when nothing is selected.
                var selectedUiName = string.Empty;
                if (this.SelectedItem == null || string.IsNullOrEmpty(this.SelectedItem.Path))
                {
                    selectedUiName = "External Media";
                }
                else
                {
                    selectedUiName = this.SelectedItem.Path;
                }

                var errorMessage = string.Empty;
                // Default dialog handling: polling stops before the dialog, and when the dialog is
                // closed polling is flagged active again and the clip-list timer is re-armed.
                var actBeforeDlg = new Action(() => { this.Passivate(); });
                var actAfterDlg = new Action(() =>
                {
                    this.ActivateWithoutRunning();
                    clipListTimer.RunDelay();
                });
                if (e.Exception.Code == -4)
                {
                    errorMessage = string.Format(XmlResources.GetXmlResources().UrmMediaListTimeoutErrorMessage, selectedUiName);
                }
                else if (e.Exception.MessageString.Contains("0x00E58201"))
                {
                    // ファイル、パス不存在
                    errorMessage = XmlResources.GetXmlResources().UrmMediaListRefreshFolderNotExistsErrorMessage;
                    // Only the field and the timer are changed here, with no Passivate call and no
                    // event. After the dialog the default after action still resumes polling.
                    actBeforeDlg = new Action(() =>
                    {
                        // 監視を動かさない
                        this.isPollingActive = false;
                        this.clipListTimer.Stop();
                    });
                }
                else if (e.Exception.MessageString.Contains("0x00E58100") && this.selectedItem != null && this.selectedItem.IsNasItem)
                {
                    // NASログイン失敗
                    var aliasItem = this.selectedItem;
                    // Walks up the parents from the selection to the Drive_Network node, which is
                    // the NAS drive named in the message and cleared before the dialog. The walk
                    // expects such an ancestor to exist for a NAS item.
                    var treeItem = aliasItem;
                    while (treeItem.MediaType != MediaTypes.Drive_Network)
                    {
                        aliasItem = treeItem.Parent;
                        treeItem = aliasItem;
                    }
                    errorMessage = string.Format(XmlResources.GetXmlResources().UrmMediaListNasLoginFailedErrorMessage, aliasItem.Header.ToString());
                    actBeforeDlg = new Action(() =>
                    {
                        aliasItem.CloseAndClearChildren();
                        aliasItem.IsSelected = false;
                        aliasItem.Parent.IsSelected = true;

                        this.OnClearListRequest();

                        this.Passivate();
                    });
                }
                else
                {
                    // ストレージ未接続時など
                    errorMessage = string.Format(XmlResources.GetXmlResources().UrmMediaListFailedErrorMessage, selectedUiName);
                }

                Logger.WriteInfo(errorMessage);

                // A root failure shows a dialog only while no root-error dialog is flagged. A
                // directory failure shows one only when it concerns the selected path. Other
                // failures are logged and open nothing.
                if ((!this.IsDisplayedErrorDialog && string.IsNullOrEmpty(e.DirectoryPath)) ||
                    (!string.IsNullOrEmpty(e.DirectoryPath) && this.SelectedItem != null && callbackPath == e.DirectoryPath))
                {
                    this.ExecuteUIThreadAction(() =>
                    {
                        // 監視を止める
                        actBeforeDlg();

                        this.RaiseError(errorMessage, () =>
                        {
                            // 処理後は監視を復活
                            actAfterDlg();
                        });
                    });
                }

                // The flag is set after every root failure, whether or not a dialog was shown, so
                // further root failures stay silent until a completion clears it.
                if (string.IsNullOrEmpty(e.DirectoryPath))
                {
                    this.IsDisplayedErrorDialog = true;
                }
            }
            else
            {
                // Success, or an error for a path other than the selection: the clip-list timer is
                // re-armed only when its status is Run, so a stopped or passivated timer stays as
                // it is.
                if (clipListTimer != null && clipListTimer.Status == PollingTimerStatus.Run)
                {
                    if (string.IsNullOrEmpty(e.DirectoryPath))
                    {
                        // クリアでタイマ再開したので、
                        this.IsDisplayedErrorDialog = false;
                    }

                    clipListTimer.RunDelay();
                }
            }
        }

        /// <summary>
        /// Stores the latest NAS configuration list for this server and checks that the selected
        /// NAS node's alias still exists with the same root directory. It then re-arms the
        /// NAS-config timer. Results that arrive while polling is inactive are dropped without
        /// re-arming.
        /// </summary>
        protected void OnIngestManagerGetNasTransferDestPathConfigCompleted(object sender, GetNasTransferDestPathConfigCompletedEventArgs e)
        {
            if (!IsPollingActive)
            {
                Logger.WriteInfo("Canceled by flag.");
                return;
            }

            // 保持
            if (e.ConfigList != null && e.ServerId == this.ServerId)
            {
                this.NasConfigInfoList = e.ConfigList;

                // 表示中
                var selectedItem = this.SelectedItem;
                if (selectedItem != null && selectedItem.IsNasItem)
                {
                    if (selectedItem.NasConfigInfo != null)
                    {
                        // A slash is added to both sides so an alias only matches whole segments.
                        // For the path "nas1x/dir" and the alias "nas1", "nas1x/dir/" does not
                        // start with "nas1/", so there is no match.
                        var newNasConfigInfo = e.ConfigList.FirstOrDefault(x => (selectedItem.Path + "/").StartsWith(x.NasAliasName + "/"));

                        // The match is computed here, but the tree changes and dialogs are done on
                        // the UI thread, with the walk up to the Drive_Network ancestor done
                        // first.
                        this.ExecuteUIThreadAction(() =>
                        {
                            var treeItem = selectedItem;
                            var item = treeItem;
                            while (treeItem.MediaType != MediaTypes.Drive_Network)
                            {
                                item = treeItem.Parent;
                                treeItem = item;
                            }

                            // エイリアス不存在
                            if (newNasConfigInfo == null)
                            {
                                // The drive's alias is gone: its children are thrown away and
                                // polling stops. After the dialog, selection moves back to the
                                // root and the root listing is fetched again.
                                item.CloseAndClearChildren();
                                this.Passivate();

                                // The drive node is flagged active right after Passivate has
                                // flagged it inactive, so it keeps accepting loads while the
                                // dialog is open.
                                item.IsPollingActive = true;

                                var errorMessage = string.Format(XmlResources.GetXmlResources().UrmMediaListNasAlisasNotExistsErrorMessage, item.Header.ToString());
                                Logger.WriteInfo(errorMessage);

                                RaiseError(errorMessage, () =>
                                {
                                    this.ActivateWithoutRunning();

                                    item.IsSelected = false;
                                    this.Collection[0].IsSelected = true;
                                    this.Collection[0].GetExternalClipListAsync();
                                });
                                return;
                            }

                            // パスに変更有
                            if (newNasConfigInfo.RootDirectoryPath != selectedItem.NasConfigInfo.RootDirectoryPath)
                            {
                                // パスを更新
                                item.NasConfigInfo = newNasConfigInfo;

                                item.IsSelected = true;

                                // すべての子の情報を消去
                                item.CloseAndClearChildren();

                                this.OnClearListRequest();

                                this.Passivate();

                                var errorMessage = string.Format(XmlResources.GetXmlResources().UrmMediaListNasRootDirectoryPathChangedErrorMessage, item.Header.ToString());
                                Logger.WriteInfo(errorMessage);

                                this.RaiseError(errorMessage, () =>
                                {
                                    this.ActivateWithoutRunning();
                                    item.GetExternalClipListAsync();
                                });
                            }
                        });
                    }
                }


                // Re-armed only when the status is Run and only when a list for this server
                // arrived, so the next request comes one period after this completion.
                if (this.nasConfigListTimer != null && this.nasConfigListTimer.Status == PollingTimerStatus.Run)
                {
                    this.nasConfigListTimer.RunDelay();
                }
            }
        }

        /// <summary>
        /// The after action runs only when the dialog replies with a bool, true or false. With any
        /// other reply polling stays stopped.
        /// </summary>
        private void RaiseError(string errorMessage, Action afterAct)
        {
            this.ExecuteUIThreadAction(() =>
            {
                var message = errorMessage;
                this.AutoHightErrorMessenger.Raise(new Message(message), m =>
                {
                    var response = m.Response as bool?;
                    if (response.HasValue)
                    {
                        afterAct();
                    }
                });
            });
        }

        /// <summary>
        /// Pauses the timer first so no second request starts while one is pending; the completion
        /// handler re-arms it with RunDelay. NAS paths are converted to server paths before the
        /// request; a NAS node without configuration is handed to the directory's own scheduled
        /// reload.
        /// </summary>
        private void OnTimerCallbackClipList()
        {
            if (clipListTimer != null)
            {
                clipListTimer.Pause();
            }

            // リスト取得
            if (this.SelectedItem != null && !string.IsNullOrEmpty(this.SelectedItem.Path))
            {
                if (this.selectedItem != null)
                {
                    this.selectedItem.IsLoading = true;
                }

                // Nasの場合
                if (UrmNasConfigUtil.IsNasPath(this.SelectedItem.Path))
                {
                    // Nas情報を返す場合はそのまま取得を行う
                    if (this.SelectedItem.NasConfigInfo != null)
                    {
                        try
                        {
                            // The conversion uses the whole configuration list, not only the
                            // node's own entry. A failure here clears the loading flag and re-arms
                            // the timer so the next period tries again.
                            var urmPath = UrmNasConfigUtil.ConvertUiPathToUrmPath(this.selectedItem.Path, this.NasConfigInfoList);

                            this.ingestManager.GetExternalClipListAsync(this.ServerId, urmPath);
                        }
                        catch
                        {
                            //次回の周期で再取得する
                            this.selectedItem.IsLoading = false;
                            if (clipListTimer != null && clipListTimer.Status == PollingTimerStatus.Run)
                            {
                                clipListTimer.RunDelay();
                            }
                        }
                    }
                    // 返さない場合
                    else
                    {
                        // ディレクトリなら
                        var directory = this.SelectedItem as UrmMediaTreeViewDirectoryViewModel;
                        if (directory != null)
                        {
                            directory.ScheduleForceGetExternalClipList();
                        }
                    }
                }
                else
                {
                    // Paths that are not NAS paths go to the server unchanged.
                    this.ingestManager.GetExternalClipListAsync(this.ServerId, this.SelectedItem.Path);
                }
            }
        }

        /// <summary>
        /// Runs every period while the NAS-config timer is armed; the completion handler re-arms
        /// the timer.
        /// </summary>
        private void OnTimerCallbackNasConfigList()
        {
            // 取得
            this.ingestManager.GetNasTransferDestPathConfigAsync(this.ServerId);
        }

        /// <summary>
        /// Stopping the timer makes each root retry fire only once. The completion handler starts
        /// it again only if the root listing fails again with 550 or -4.
        /// </summary>
        private void OnTimerCallbackRootMedia()
        {
            if (getRootTimer != null)
            {
                getRootTimer.Stop();
            }

            Logger.WriteInfo("GetExternalClipListAsync from OnTimerCallbackRootMedia.");
            // リスト取得
            this.ingestManager.GetExternalClipListAsync(this.ServerId, string.Empty);
        }

        #endregion private : Callback

        #region private : EventHandler

        /// <summary>
        /// Waits for this server's connection after Activate found it disconnected. It removes
        /// itself before starting polling so it fires only once.
        /// </summary>
        private void OnServerConnectionManagerConnectCompleted(object sender, ServerRequestEventArgs e)
        {
            if (e.ServerId == this.ServerId)
            {
                ServerConnectionManager.GetInstance().ConnectCompleted -= OnServerConnectionManagerConnectCompleted;
                // Activate
                this.RunPolling();
            }
        }

        /// <summary>
        /// Reacts when the root node reports removed items. If a removed item is the selected node
        /// or one of its ancestors (prefix plus "/", so "A/B" matches "A/B/C" but not "A/BC"),
        /// polling stops while the folder-missing dialog is open and resumes afterwards.
        /// </summary>
        private void OnCollectionItemListRemoved(object sender, UrmMediaTreeViewItemListRequestEventArgs e)
        {
            if (this.IsPollingActive && e.ServerId == ServerId && e.ItemList.Any() && SelectedItem != null)
            {
                if(e.ItemList.Where(x => SelectedItem.Path == x.Path || SelectedItem.Path.StartsWith(x.Path + "/")).FirstOrDefault() != null)
                {
                    var errorMessage = XmlResources.GetXmlResources().UrmMediaListRefreshFolderNotExistsErrorMessage;
                    var actBeforeDlg = new Action(() =>
                    {
                        // The field is written directly, so the setter does not run Passivate and
                        // no deactivation event is raised while the dialog is open.
                        isPollingActive = false;
                        clipListTimer.Stop();
                    });
                    var actAfterDlg = new Action(() =>
                    {
                        ActivateWithoutRunning();
                        clipListTimer.RunDelay();
                    });

                    Logger.WriteInfo(errorMessage);

                    this.ExecuteUIThreadAction(() =>
                    {
                        actBeforeDlg();

                        this.RaiseError(errorMessage, () =>
                        {
                            actAfterDlg();
                        });
                    });
                }
            }
        }

        #endregion private : EventHandler

        #region private : Polling

        /// <summary>
        /// Stops only the clip-list timer; the root-retry and NAS-config timers are left running.
        /// </summary>
        private void StopPolling()
        {
            if (clipListTimer != null)
            {
                clipListTimer.Stop();
            }
        }

        /// <summary>
        /// Starts the timer only when its status is Stop; a timer in any other state is left as it
        /// is.
        /// </summary>
        private void RunPolling()
        {
            if (clipListTimer != null && clipListTimer.Status == PollingTimerStatus.Stop)
            {
                clipListTimer.Run();
            }
        }

#endregion private : Polling

        #endregion private


        #endregion Method


        #region private

        private Messenger errorMessenger;
        private Messenger autoHightErrorMessenger;
        private Command<UrmMediaTreeViewItemViewModel> selectedItemChangedCommand;
        private Command<UrmMediaTreeViewItemViewModel> selectItemCommand;
        private Command<UrmMediaTreeViewItemViewModel> refreshCommand;
        private UrmMediaTreeViewItemViewModel selectedItem;
        private IngestManager ingestManager;
        private PollingTimer clipListTimer;
        private PollingTimer getRootTimer;
        private PollingTimer nasConfigListTimer;
        private bool isDisplayedErrorDialog;
        private bool isLoading;
        /// <summary>
        /// Starts true, so the first Activate call skips the setter and goes straight to starting
        /// or waiting.
        /// </summary>
        private bool isPollingActive = true;

        /// <summary>
        /// Period in milliseconds used by all three timers: 3 × 1000 = 3000.
        /// </summary>
        private static readonly int PollingPeriod = 3 * 1000;

        #endregion private
    }
}
