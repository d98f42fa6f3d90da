/*
 * Builds a tree with one root node whose children are drives, loads folder levels on demand, and
 * keeps SelectedItem in step with the view. Selecting, re-selecting or refreshing a node re-reads
 * its children through Refresh(item) and raises SelectedChanged or Refreshed with the node's path.
 * SearchItem walks a path from drive to leaf, expanding and loading each level on the way, and
 * supports Refresh(path) and SelectItem(path). Missing folders are reported through ErrorMessenger
 * on the UI thread.
 */
namespace RecControl.ViewModels
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;

    using RecControl.MVVM;
    using RecControl.Behaviors;
    using RecControl.InternalEventArgs;

    using Utility;

    using LangResource;

    #endregion using

    /// <summary>
    /// PCのドライブ・フォルダを表示するメディアツリーのViewModel
    /// </summary>
    public class MediaTreeViewControlViewModel : ViewModelBase
    {
        #region Constructor

        public MediaTreeViewControlViewModel(bool isFileVisible = false, string visibleExtension = "")
        {
            // The flags are stored before Initialize runs because Refresh passes these fields to
            // ReferenceChildren; Initialize itself receives them as arguments.
            this.isFileVisible = isFileVisible;
            this.visibleExtension = visibleExtension;
            Initialize(isFileVisible, visibleExtension);
        }

        #endregion Constructor

        #region Property

        public ObservableCollection<MediaTreeViewItemViewModel> Collection { get; set; }

        public Messenger ErrorMessenger
        {
            get
            {
                return errorMessenger ?? (errorMessenger = new Messenger());
            }
        }

        public MediaTreeViewItemViewModel SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (this.selectedItem != value)
                {
                    this.selectedItem = value;
                    this.RaisePropertyChanged(() => SelectedItem);
                    // SelectedChanged is raised only for a new non-null item; assigning the same
                    // item again, or null, raises no event.
                    if (selectedItem != null)
                    {
                        this.OnSelectedChanged(selectedItem);
                    }
                }
            }
        }

        #endregion Property

        #region Event

        public event EventHandler<SelectedMediaChangedEventArg> SelectedChanged;
        public event EventHandler<SelectedMediaChangedEventArg> Refreshed;

        #endregion Event

        #region Command

        public Command<MediaTreeViewItemViewModel> SelectItemCommand
        {
            get
            {
                return selectItemCommand ?? (selectItemCommand = new Command<MediaTreeViewItemViewModel>(SelectItemAction));
            }
        }

        public Command<MediaTreeViewItemViewModel> SelectedItemChangedCommand
        {
            get
            {
                return selectedItemChangedCommand ?? (selectedItemChangedCommand = new Command<MediaTreeViewItemViewModel>(SelectedItemChangedAction));
            }
        }

        public Command<MediaTreeViewItemViewModel> RefreshCommand
        {
            get
            {
                return refreshCommand ?? (refreshCommand = new Command<MediaTreeViewItemViewModel>(RefreshAction));
            }
        }

        #endregion Command

        #region Method

        #region public

        public void Refresh(string path, bool isForcibly = false)
        {
            // Refreshed is raised only when the path resolves and Refresh returns true; an unknown
            // path does nothing and shows no message.
            var item = SearchItem(path);
            if (item != null && Refresh(item, isForcibly))
            {
                OnRefreshed(item);
            }
        }

        public void SelectItem(string path)
        {
            var item = SearchItem(path);
            if (item != null)
            {
                // Both the node's flag and SelectedItem are set; the setter raises
                // SelectedChanged, which the pane turns into a list reload.
                item.IsSelected = true;
                this.SelectedItem = item;
            }
            else
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRefreshFolderNotExistsErrorMessage);
            }
        }

        /// <summary>
        /// ドライブの追加・削除をツリーに反映します。
        /// </summary>
        public void DriveRefresh()
        {
            if (Collection != null && Collection.Any())
            {
                // Only the first root node has its drive children re-read.
                ExecuteUIThreadAction(() => Collection.First().ReferenceDriveChildren());
            }
        }

        public bool Refresh(MediaTreeViewItemViewModel item, bool isForcibly = false)
        {
            if (item == null)
            {
                return false;
            }

            Logger.WriteInfo("Refresh Selected header: {0}", item.Header);

            // ルート
            if (item.MediaType == MediaTypes.RootMedia)
            {
                // The root node just re-reads its drives and always succeeds.
                item.ReferenceDriveChildren();
                return true;
            }

            var directory = item as MediaTreeViewDirectoryViewModel;
            // Non-directory nodes and file nodes have nothing to reload, so they count as success.
            if (directory == null || directory.MediaType == MediaTypes.File)
            {
                return true;
            }

            // A folder that has vanished reports an error with its path and returns false, which
            // makes callers skip the selection change or the Refreshed event.
            if (!FileSystemUtils.IsExistDirectory(directory.Path))
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRefreshFolderNotExistsErrorMessage + Environment.NewLine + directory.Path);
                return false;
            }

            // Children are re-read when the refresh is forced, when they were never loaded, or
            // when they hold only a placeholder (HasDummy); otherwise the loaded children are
            // kept.
            if (isForcibly || directory.Children == null || directory.HasDummy)
            {
                var oldChildren = directory.Children;
                directory.ReferenceChildren(2, this.isFileVisible, this.visibleExtension);
                // Old children are disposed only when ReferenceChildren replaced the collection,
                // so items in a reused collection stay alive.
                if (oldChildren != null && oldChildren != directory.Children)
                {
                    oldChildren.ToList().Foreach(x => x.Dispose());
                }
            }
            return true;
        }

        #endregion public

        #region protected

        protected virtual void Initialize(bool isFileVisible = false, string visibleExtension = "")
        {
            var root = new MediaTreeViewItemViewModel(isFileVisible, visibleExtension)
            {
                IsExpanded = true,
                Header = XmlResources.GetXmlResources().MediaListTitle,
                MediaType = MediaTypes.RootMedia,
            };
            // The root starts expanded, with its drive children already loaded, as the only item
            // of Collection.
            root.ReferenceDriveChildren();
            Collection = new ObservableCollection<MediaTreeViewItemViewModel> { root };
        }

        /// <summary>
        /// パス（例: C:\folder\sub）に対応するツリー項目を、途中の階層を展開しながら探します。
        /// </summary>
        protected MediaTreeViewItemViewModel SearchItem(string path)
        {
            if (string.IsNullOrEmpty(path) || Collection == null || Collection.FirstOrDefault() == null)
            {
                return null;
            }

            var root = Collection.First();
            if (root.Children == null)
            {
                return null;
            }

            // Worked example: "D:\clips\day1\" trims to "D:\clips\day1". A drive node with Path
            // "D:\" trims to "D:" and matches ignoring case. The rest "\clips\day1" splits into
            // ["clips", "day1"] for the recursive walk. The first drive whose trimmed path is a
            // prefix of the input is used.
            var fullPath = path.TrimEnd('\\', '/');
            var foundItem = root.Children
                                .Where(x => x != null && !string.IsNullOrEmpty(x.Path))
                                .FirstOrDefault(x => fullPath.StartsWith(x.Path.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase));
            if (foundItem == null)
            {
                return null;
            }

            var rest = fullPath.Substring(foundItem.Path.TrimEnd('\\', '/').Length);
            var searchList = rest.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            return SearchItem(foundItem, searchList);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The selection is dropped before the nodes are disposed, so SelectedItem no
                // longer holds a disposed node.
                this.selectedItem = null;
                if (this.Collection != null)
                {
                    this.Collection.Where(x => x != null).Foreach(x => x.Dispose());
                }
            }

            base.Dispose(disposing);
        }

        #endregion protected

        #region private

        private MediaTreeViewItemViewModel SearchItem(MediaTreeViewItemViewModel parent, List<string> searchList)
        {
            // An empty remainder means the parent is the target, so a bare drive path returns the
            // drive node.
            if (searchList.NotAny())
            {
                return parent;
            }

            // A collapsed, unloaded or placeholder level is expanded and loaded by a non-forced
            // Refresh; if the refresh fails, Children stays as it was and the lookup below may
            // find nothing.
            if (!parent.IsExpanded || parent.Children == null || parent.HasDummy)
            {
                parent.IsExpanded = true;
                this.Refresh(parent);
            }

            if (parent.Children == null)
            {
                return null;
            }

            // Matching compares the header text, ignoring case, not the node path.
            var nextItem = parent.Children.FirstOrDefault(x => x.Header != null && x.Header.ToString().Equals(searchList.First(), StringComparison.OrdinalIgnoreCase));
            if (nextItem == null)
            {
                return null;
            }

            // The list is consumed in place, so the list built by the path overload is emptied as
            // the walk descends.
            searchList.RemoveAt(0);
            return SearchItem(nextItem, searchList);
        }

        private void SelectedItemChangedAction(MediaTreeViewItemViewModel item)
        {
            if (item == null)
            {
                // Null clears the selection without raising any event.
                this.SelectedItem = item;
                return;
            }

            Logger.WriteOperation("SelectedItemChanged. TreeViewItem: {0}", item.Path);
            // Choosing the node that is already selected raises Refreshed, which the pane turns
            // into a reload of the same folder in the list.
            if (this.selectedItem != null && item == this.selectedItem)
            {
                this.OnRefreshed(item);
            }
            else if (this.Refresh(item))
            {
                // A different node becomes selected only if Refresh succeeds; a missing folder
                // keeps the previous selection.
                this.SelectedItem = item;
            }
        }

        private void SelectItemAction(MediaTreeViewItemViewModel item)
        {
            if (item != null)
            {
                Logger.WriteOperation("SelectItem. TreeViewItem: {0}, IsExpanded: {1}", item.Path, item.IsExpanded);

                // An already selected node only gets a non-forced reload of its children, which
                // raises no event; otherwise only its IsSelected flag is set here.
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

        private void RefreshAction(MediaTreeViewItemViewModel item)
        {
            if (item != null)
            {
                Logger.WriteDebug("RefreshAction Selected header: {0}", item.Header);
                // The click forces its children to be re-read, and Refreshed is raised only if
                // that succeeds.
                if (Refresh(item, true))
                {
                    OnRefreshed(item);
                }
            }
        }

        private void OnSelectedChanged(MediaTreeViewItemViewModel item)
        {
            if (SelectedChanged != null)
            {
                SelectedChanged(this, new SelectedMediaChangedEventArg(item.Path));
            }
        }

        private void OnRefreshed(MediaTreeViewItemViewModel item)
        {
            if (Refreshed != null)
            {
                Refreshed(this, new SelectedMediaChangedEventArg(item.Path));
            }
        }

        private void RaiseErrorMessenger(string message)
        {
            this.ExecuteUIThreadAction(() =>
            {
                this.ErrorMessenger.Raise(new Message(message), m => { });
            });
        }

        #endregion private

        #endregion Method

        #region private

        private Messenger errorMessenger;
        private Command<MediaTreeViewItemViewModel> selectedItemChangedCommand;
        private Command<MediaTreeViewItemViewModel> selectItemCommand;
        private Command<MediaTreeViewItemViewModel> refreshCommand;
        private MediaTreeViewItemViewModel selectedItem;
        /// <summary>
        /// Fixed at construction; every refresh passes them on to ReferenceChildren.
        /// </summary>
        private bool isFileVisible;
        private string visibleExtension;

        #endregion private
    }
}
