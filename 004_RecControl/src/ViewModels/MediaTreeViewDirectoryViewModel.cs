/*
 * Builds and maintains one node of a media browsing tree that mirrors a directory on disk,
 * optionally listing files whose full path matches a regex pattern. Construction sets the header,
 * fills children to a given depth through ReferenceChildren, then starts a FileSystemWatcher on
 * the path. Watcher events for creation, deletion and rename arrive off the UI thread; their
 * handlers read disk state there and push every change to Children through ExecuteUIThreadAction.
 * Unexpanded nodes hold a single dummy child as a placeholder, added or cleared as subdirectories
 * appear or vanish, and SortChildren keeps the order stable after each change.
 */
using RecControl.Properties;
using RecControl.Utilitys;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utility;
using Regex = System.Text.RegularExpressions.Regex;
using RegexOptions = System.Text.RegularExpressions.RegexOptions;
using Settings = RecControl.Properties.Settings;

namespace RecControl.ViewModels
{
    /// <summary>
    /// One tree node for a drive, directory or file; directory nodes own a watcher that keeps their
    /// children in step with the disk.
    /// </summary>
    public class MediaTreeViewDirectoryViewModel : MediaTreeViewItemViewModel
    {
        /// <summary>
        /// Watcher on Path; it is replaced by each StartWatchDirectory call and unhooked and
        /// disposed in Dispose.
        /// </summary>
        private FileSystemWatcher watcher;
        /// <summary>
        /// Whether matching files are listed as children, and whether the watcher reports file-name
        /// changes besides directory-name changes.
        /// </summary>
        private bool isFileVisible;
        /// <summary>
        /// Used as a case-insensitive regex against a file's full path, not as a bare extension;
        /// the default empty pattern matches every path.
        /// </summary>
        private string visibleExtension;

        /// <summary>
        /// Same as the other constructor with an empty volume label, so the header is just the
        /// directory name.
        /// </summary>
        public MediaTreeViewDirectoryViewModel(MediaTreeViewItemViewModel parent, string path, MediaTypes type, int searchDepth = 0, bool isFileVisible = false, string visibleExtension = "")
            : this(parent, path, string.Empty, type, searchDepth, isFileVisible, visibleExtension)
        {
            this.isFileVisible = isFileVisible;
            this.visibleExtension = visibleExtension;
        }

        public MediaTreeViewDirectoryViewModel(MediaTreeViewItemViewModel parent, string path, string volumeLabel, MediaTypes type, int searchDepth = 0, bool isFileVisible = false, string visibleExtension = "")
            : base(false, "")
        {
            this.Children = null;
            this.Parent = parent;
            this.Path = path;
            this.VolumeLabel = volumeLabel;
            this.MediaType = type;

            // For a drive root such as "D:\", DirectoryInfo.Name is "D:\", and removing its last
            // character gives a header like "Label (D:)".
            DirectoryInfo di = new DirectoryInfo(path);
            if (!string.IsNullOrEmpty(volumeLabel))
            {
                this.Header = string.Format("{0} ({1})", volumeLabel, di.Name.Remove(di.Name.Length - 1));
            }
            else
            {
                this.Header = di.Name;
            }

            // This runs before the two fields below are set, so it relies on the arguments passed
            // in rather than on the fields.
            ReferenceChildren(searchDepth, isFileVisible, visibleExtension);

            this.isFileVisible = isFileVisible;
            this.visibleExtension = visibleExtension;
            // The watcher is started last, once Path is set, and it reads isFileVisible to choose
            // its notify filter.
            StartWatchDirectory(path);
        }

        /// <summary>
        /// While true, the next Created event expands this node and selects the new child, then the
        /// flag resets to false.
        /// </summary>
        public bool IsCreated { get; set; }

        /// <summary>
        /// Fills Children to searchDepth levels. Depth 0 leaves Children untouched; depth 1 adds at
        /// most a dummy; depth 2 builds real subdirectory nodes, each with depth 1 so it gets its
        /// own dummy. Returns this only when the directory listing comes back null, otherwise null.
        /// </summary>
        public MediaTreeViewItemViewModel ReferenceChildren(int searchDepth, bool isFileVisible = false, string visibleExtension = "")
        {
            // Depth 0 is used for file nodes, which never get children.
            if (searchDepth == 0)
            {
                return null;
            }

            var dirList = new ObservableCollection<MediaTreeViewItemViewModel>();
            var fileList = new ObservableCollection<MediaTreeViewItemViewModel>();
            var dirs = Utility.FileSystemUtils.GetDirectories(this.Path);
            var files = Utility.FileSystemUtils.GetFiles(this.Path);
            if (dirs != null)
            {
                // With depth 1 no subdirectory nodes are built; only a placeholder is considered
                // in the else branch.
                if (searchDepth - 1 != 0)
                {
                    dirs.ToList().ForEach(sub =>
                    {
                        // パスの長さ確認
                        if (!Utils.IsValidDirectoryPathLength(sub.FullName))
                        {
                            return;
                        }

                        if (Utility.FileSystemUtils.IsExistDirectory(sub.FullName))
                        {
                            // Hidden subdirectories are skipped here and are ignored by the
                            // placeholder check below.
                            if ((sub.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)  // hiddenならスキップ
                            {
                                return;
                            }
                            Logger.WriteInfo("Create tree item instance. path={0}", sub.FullName);
                            try
                            {
                                var dirInfo = new MediaTreeViewDirectoryViewModel(this, sub.FullName, MediaTypes.Directory, searchDepth - 1, isFileVisible, visibleExtension);
                                dirList.Add(dirInfo);
                                Logger.WriteInfo("Create tree item instance completed. path={0}", sub.FullName);
                            }
                            catch (UnauthorizedAccessException)
                            {
                            }
                            catch (PathTooLongException pte)
                            {
                                Logger.WriteDebug("exception: {0}", pte);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    });
                }
                else if (dirs.ToList().Any(x => (x.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden))
                {
                    // Placeholder so the unexpanded node still offers an expander; it is added
                    // only if at least one subdirectory is not hidden.
                    dirList.Add(new MediaTreeViewDummyViewModel());
                }
            }
            else
            {
                // A null directory listing means the folder could not be read, so any earlier
                // children are removed.
                if (this.Children != null)
                {
                    ClearChildren();
                }

                return this;
            }

            // Files are gathered separately so they can be sorted by header and appended after all
            // directory nodes.
            if (files != null && isFileVisible)
            {
                files.ToList().ForEach(sub =>
                {
                    // Example: with the pattern "\.mxf$", "C:\clips\A.MXF" matches because case is
                    // ignored.
                    var regex = new Regex(visibleExtension, RegexOptions.IgnoreCase);
                    if (regex.IsMatch(sub.FullName))
                    {
                        try
                        {
                            // File nodes use depth 0, so they have no children.
                            var dirInfo = new MediaTreeViewDirectoryViewModel(this, sub.FullName,
MediaTypes.File, 0, isFileVisible, visibleExtension);
                            fileList.Add(dirInfo);
                            Logger.WriteInfo("Create tree item instance completed. path={0}",
sub.FullName);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // 重いので出力しない
                        }
                        catch (PathTooLongException pte)
                        {
                            Logger.WriteDebug("exception: {0}", pte);
                        }
                        catch (Exception)
                        {
                        }
                    }
                });
            }

            // Children is replaced as a whole; directories are sorted first and files are appended
            // afterwards, which keeps files after folders whatever SortChildren would make of
            // their types.
            this.Children = dirList;

            SortChildren();

            // Each pass moves the file that belongs at index i into place, so after the loop
            // fileList is in header order.
            if (fileList != null && isFileVisible)
            {
                var sortedList = fileList.OrderBy(x => x.Header).ToList();
                for (int i = 0; i < sortedList.Count; i++)
                {
                    fileList.Move(fileList.IndexOf(sortedList[i]), i);
                }
                for (int i = 0; i < fileList.Count; i++)
                {
                    this.Children.Add(fileList[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// （PropertyChanged通知）破棄
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // 更に派生先があるかもしれないので、基本クラスのDisposed判定を使用
            if (Disposed) { return; }

            // フラグがtrueならマネージオブジェクトを解放する
            if (disposing)
            {
                // ディレクトリ監視オブジェクト
                if (this.watcher != null)
                {
                    // The handlers are detached before disposal so no event can reach this node
                    // while the watcher shuts down.
                    this.watcher.Created -= OnFileSystemWatcherCreated;
                    this.watcher.Deleted -= OnFileSystemWatcherDeleted;
                    this.watcher.Renamed -= OnFileSystemWatcherRenamed;
                    this.watcher.Dispose();
                }
            }

            // Dispose
            base.Dispose(disposing);
        }

        /// <summary>
        /// Renames are applied only to an expanded node; an unexpanded node shows at most a
        /// placeholder, which a rename does not affect.
        /// </summary>
        private void OnFileSystemWatcherRenamed(object sender, RenamedEventArgs e)
        {
            Logger.WriteDebug("Renamed By Watcher.");

            // Any empty old or new path or name aborts the update.
            if (string.IsNullOrEmpty(e.OldFullPath) || string.IsNullOrEmpty(e.OldName) || string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            if (this.IsExpanded)
            {
                // すでに展開済みの場合、ファイルリストを更新する
                RenameListItem(e.OldFullPath, e.OldName, e.FullPath, e.Name);
            }
        }

        /// <summary>
        /// Handles a rename in this directory: retitles the matching child, removes a file that no
        /// longer matches the pattern, or adds a file that now matches.
        /// </summary>
        private void RenameListItem(string oldFullPath, string oldName, string fullPath, string name)
        {
            var regex = new Regex(this.visibleExtension, RegexOptions.IgnoreCase);

            if (this.IsExpanded)
            {
                // ディレクトリ・ファイル問わず一致するオブジェクトを取得する
                var children = this.Children.Select(x => x as MediaTreeViewDirectoryViewModel).ToList();
                // Non-directory children such as the dummy turn into null in the cast and are
                // skipped by these lookups.
                var child = children.FirstOrDefault(x => x != null && x.Path == oldFullPath);
                // The selected header is saved before any change so that selection can be
                // restored, under the new name if the selected item was the renamed one.
                string selectedHeader = children.Where(x => x != null && x.IsSelected).Select(x => x.Header.ToString()).FirstOrDefault();
                if (selectedHeader != null && selectedHeader.Equals(oldName))
                {
                    selectedHeader = name;
                }
                if (child != null)
                {
                    // A file renamed to a name outside the pattern leaves the list instead of
                    // being retitled.
                    if ((child.MediaType == MediaTypes.File) && !regex.IsMatch(fullPath))
                    {
                        this.RemoveListItem(child.Path);
                    }
                    else
                    {
                        // Watcher path, Path and Header all move to the new name so later events
                        // for that child match by path.
                        this.ExecuteUIThreadAction(() =>
                        {
                            if (child.watcher != null)
                            {
                                child.watcher.Path = fullPath;
                            }
                            child.Path = fullPath;
                            child.Header = name;
                            // Rebuilding at depth 2 with files hidden refreshes the child's
                            // subtree under its new path.
                            child.ReferenceChildren(2, false);
                            if (!string.IsNullOrEmpty(selectedHeader)  && selectedHeader != null)
                            {
                                // 名前の変更対象が選択肢の場合、もう一度選択状態にする
                                this.Children.ToList().Where(x => x.Header.ToString().Equals(selectedHeader)).Foreach(x => x.IsSelected = true);
                            }
                            this.SortChildren();
                        });
                    }
                }
                else if (this.isFileVisible)
                {
                    // The old name was not listed, so the rename may have turned a non-matching
                    // file into a matching one.
                    if (regex.IsMatch(fullPath) && Utility.FileSystemUtils.IsExistFile(fullPath))
                    {
                        children = this.Children.Select(x => x as MediaTreeViewDirectoryViewModel).ToList();
                        // Checked so a file that is already shown is not added twice.
                        bool hasItem = children.Any(x => x != null && x.Path.Equals(fullPath));
                        this.ExecuteUIThreadAction(() =>
                        {
                            if (!hasItem)
                            {
                                this.Children.Add(new MediaTreeViewDirectoryViewModel(this, fullPath, MediaTypes.File, 1, false));
                                this.SortChildren();
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// For an expanded node the deleted child is removed; for an unexpanded one the placeholder
        /// is cleared when no subdirectory remains.
        /// </summary>
        private void OnFileSystemWatcherDeleted(object sender, FileSystemEventArgs e)
        {
            Logger.WriteDebug("Deleted By Watcher.");

            if (string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            if (this.IsExpanded)
            {
                // すでに展開済みの場合、ファイルリストを更新する
                this.RemoveListItem(e.FullPath);
            }
            else
            {
                // 展開されていない場合、ディレクトリが全て消えていたらダミーに置き換える
                if (Utility.FileSystemUtils.IsExistDirectory(this.Path))
                {
                    try
                    {
                        var dir = new DirectoryInfo(this.Path);
                        // The wait cursor covers the disk query; both the normal path and the
                        // catch block reset it to null.
                        this.ExecuteUIThreadAction(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait);
                        // 子Dir有無
                        if (!dir.GetDirectoriesEx().Any())
                        {
                            this.ExecuteUIThreadAction(() =>
                            {
                                // No subdirectories left, so the dummy is removed and the expander
                                // goes away.
                                this.ClearChildren();
                            });
                        }
                        this.ExecuteUIThreadAction(() => System.Windows.Input.Mouse.OverrideCursor = null);
                    }
                    catch (Exception ex)
                    {
                        // If the listing fails the node is treated as empty and its children are
                        // cleared.
                        Logger.WriteWarn("Exception has occured! exception={0}", ex.ToString());
                        this.ExecuteUIThreadAction(() => System.Windows.Input.Mouse.OverrideCursor = null);
                        this.ExecuteUIThreadAction(() =>
                        {
                            this.ClearChildren();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Matches by exact Path; a path with no matching child does nothing.
        /// </summary>
        private void RemoveListItem(string fullPath)
        {
            var children = this.Children.Select(x => x as MediaTreeViewDirectoryViewModel).ToList();
            var rem = children.FirstOrDefault(x => x != null && x.Path.Equals(fullPath));
            if (rem != null)
            {
                this.ExecuteUIThreadAction(() =>
                {
                    this.RemoveChild(rem);
                });
            }
        }

        /// <summary>
        /// Created events arrive for files and folders alike; AddListItem tells them apart by
        /// checking the disk.
        /// </summary>
        private void OnFileSystemWatcherCreated(object sender, FileSystemEventArgs e)
        {
            Logger.WriteDebug("Created By Watcher.");

            if (string.IsNullOrEmpty(e.FullPath) || string.IsNullOrEmpty(e.Name))
            {
                return;
            }

            // This branch runs even when the node is collapsed, and it expands the node so the new
            // child can be selected.
            if (this.IsCreated)
            {
                this.AddListItem(e.FullPath);
                this.ExecuteUIThreadAction(() =>
                {
                    this.IsExpanded = true;
                    this.IsSelected = false;
                    var created = this.Children.FirstOrDefault(x => x.Path == e.FullPath);
                    if (created != null)
                    {
                        created.IsSelected = true;
                    }
                });
                // Reset at once, so only the first Created event after the flag is set gets this
                // treatment.
                this.IsCreated = false;
            }
            else if (this.IsExpanded)
            {
                // すでに展開済みの場合、ファイルリストを更新する
                this.AddListItem(e.FullPath);
            }
            else
            {
                // 展開されていない場合、ダミーであれば子に配列権が加わった事を示すダミーに置き換える
                if (Children.Count == 0)
                {
                    // A collapsed node with no children gains a placeholder so the new entry can
                    // be reached by expanding.
                    this.ExecuteUIThreadAction(() =>
                    {
                        this.Children.Add(new MediaTreeViewDummyViewModel());
                    });
                }
            }
        }

        /// <summary>
        /// Adds a directory node with depth 1, or, when files are visible, a file node that matches
        /// the pattern; the duplicate check runs inside the UI action so repeated events add the
        /// item only once.
        /// </summary>
        private void AddListItem(string fullPath)
        {
            if (Utility.FileSystemUtils.IsExistDirectory(fullPath))
            {
                this.ExecuteUIThreadAction(() =>
                {
                    var children = this.Children.Select(x => x as MediaTreeViewDirectoryViewModel).ToList();
                    bool hasItem = children.Any(x => x != null && x.Path.Equals(fullPath));
                    if (!hasItem)
                    {
                        this.Children.Add(new MediaTreeViewDirectoryViewModel(this, fullPath, MediaTypes.Directory, 1, this.isFileVisible, this.visibleExtension));
                        this.SortChildren();
                    }
                });
            }

            // A new directory's full path can also match the pattern, but IsExistFile stops it
            // from being added a second time as a file.
            var regex = new Regex(this.visibleExtension, RegexOptions.IgnoreCase);
            if (this.isFileVisible)
            {
                if (regex.IsMatch(fullPath) && Utility.FileSystemUtils.IsExistFile(fullPath))
                {
                    this.ExecuteUIThreadAction(() =>
                    {
                        var children = this.Children.Select(x => x as MediaTreeViewDirectoryViewModel).ToList();
                        bool hasItem = children.Any(x => x != null && x.Path.Equals(fullPath));
                        if (!hasItem)
                        {
                            this.Children.Add(new MediaTreeViewDirectoryViewModel(this, fullPath, MediaTypes.File, 1, false));
                            this.SortChildren();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Orders children by MediaType, then by Header, moving items in place rather than
        /// rebuilding the collection.
        /// </summary>
        private void SortChildren()
        {
            var sortedList = this.Children.OrderBy(x => x.MediaType).ThenBy(x => x.Header).ToList();
            // The selected item is captured first and marked selected again after the moves.
            var sel = this.Children.FirstOrDefault(x => x.IsSelected);
            for (int i = 0; i < sortedList.Count; i++)
            {
                // Example with headers "b","a" of one type: the sorted list is [a,b]; at i=0, "a"
                // moves from index 1 to 0, and at i=1 "b" is already in place.
                this.Children.Move(this.Children.IndexOf(sortedList[i]), i);
            }
            if (sel != null)
            {
                sel.IsSelected = true;
            }
        }

        /// <summary>
        /// ファイル作成・削除・名前変更を監視するFileSystemWatcherを作る
        /// </summary>
        /// <param name="path">監視するパス</param>
        /// <returns>成否</returns>
        private bool StartWatchDirectory(string path)
        {
            // With auto-update turned off in settings no watcher is made, and the tree changes
            // only when children are rebuilt.
            if (!Settings.Default.MediaPaneAutoupdate)
            {
                Logger.WriteWarn("NOT use FileSystemWatcher path={0}", path);

                return false;
            }

            // 既に起動している場合はいったん止める
            if (this.watcher != null)
            {
                // Events are switched off before disposal so the old watcher stops raising events
                // during the swap.
                this.watcher.EnableRaisingEvents = false;
                this.watcher.Dispose();
                this.watcher = null;
            }

            try
            {
                Logger.WriteInfo("Start FileSystemWatcher path={0}", path);
                // Events stay off here; they are switched on only by the background task once the
                // path exists.
                this.watcher = new FileSystemWatcher(path);
                // An empty filter watches every name; which kinds of change are reported is set by
                // NotifyFilter below.
                this.watcher.Filter = string.Empty;
                // With files hidden, only directory-name changes are reported, so file activity
                // does not trigger handlers.
                if (this.isFileVisible)
                {
                    this.watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
                }
                else
                {
                    this.watcher.NotifyFilter = NotifyFilters.DirectoryName;    // ディレクトリー名のフィルター
                }
                this.watcher.Created += this.OnFileSystemWatcherCreated;
                this.watcher.Deleted += this.OnFileSystemWatcherDeleted;
                this.watcher.Renamed += this.OnFileSystemWatcherRenamed;
            }
            catch (Exception ex)
            {
                Logger.WriteInfo("FileSystemWatcher initialization failed. exception={0}", ex.ToString());
            }

            // The existence check runs in the background so the caller does not wait for a
            // directory that is still being created.
            Task.Run(() =>
            {
                try
                {
                    bool exists = Directory.Exists(this.watcher.Path);
                    // 1000 retries at 50 ms apart is about 50 seconds of polling before giving up
                    // with events still off.
                    const int RETRY_LIMIT = 1 * 1000;   // * 50ms = 50秒
                    int retryCount = 0;
                    while (!exists)
                    {
                        if (retryCount >= RETRY_LIMIT)
                        {
                            // 生存50秒なら所詮一時ディレクトリだろう
                            return;
                        }
                        System.Threading.Thread.Sleep(50);
                        exists = Directory.Exists(this.watcher.Path);
                        retryCount++;
                    }

                    Logger.WriteInfo("Start FileSystemWatcher path={0}", path);
                    // From here on the Created, Deleted and Renamed handlers can fire on watcher
                    // threads.
                    this.watcher.EnableRaisingEvents = true;
                }
                catch (Exception ex)
                {
                    Logger.WriteInfo("FileSystemWatcher start failed. exception={0}", ex.ToString());
                }
            });
            // True means only that the watcher was set up and polling was queued, not that events
            // are already being raised.
            return true;
        }
    }

    /// <summary>
    /// Placeholder child with no data, held by a collapsed directory that has subdirectories so the
    /// tree shows an expander.
    /// </summary>
    public class MediaTreeViewDummyViewModel : MediaTreeViewItemViewModel
    {
        public MediaTreeViewDummyViewModel() : base(false, "") { }
    }

    /// <summary>
    /// MediaImageType拡張メソッド
    /// </summary>
    public static class MediaImageTypeEx
    {
        /// <summary>
        /// Maps a media type to a pack URI of an icon inside the RecControl assembly; types not
        /// listed, such as File, give an empty string.
        /// </summary>
        public static string ToImagePath(this MediaTypes type)
        {
            string path = string.Empty;

            switch (type)
            {
                case MediaTypes.RootMedia:
                    path = "/RecControl;component/Images/MGW_icon/media_root.png";
                    break;
                case MediaTypes.Directory:
                    path = "/RecControl;component/Images/MGW_icon/item_folder.png";
                    break;
                case MediaTypes.Drive_Fix:
                    path = "/RecControl;component/Images/MGW_icon/4kserver_root.png";
                    break;
                case MediaTypes.Drive_Removable:
                    path = "/RecControl;component/Images/MGW_icon/media_usb.png";
                    break;
                case MediaTypes.Drive_Network:
                    path = "/RecControl;component/Images/MGW_icon/media_nas.png";
                    break;
            }

            return path;
        }

        /// <summary>
        /// The type is ignored; every media type gets the same loading animation.
        /// </summary>
        public static string ToLoadingPath(this MediaTypes type)
        {
            return "/RecControl;component/Images/MGW_icon/loading_all.gif";
        }
    }
}
