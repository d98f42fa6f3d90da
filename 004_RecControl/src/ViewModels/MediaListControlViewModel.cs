/*
 * Shows the non-hidden folders and files of one PC folder as rows, tags each row with a transfer
 * status gathered from IngestManager events, and runs the delete, rename, new-folder, select-all,
 * refresh and double-click commands against that folder. InitializeFileInfoCollection reads the
 * disk on the calling thread, then inside ExecuteUIThreadAction it swaps the rows, clears the
 * selection and reapplies the statuses. Each transfer event replaces one server's entry in
 * mediaStatuses, then either reloads the folder or only updates the rows' statuses. The
 * dialog-driven commands capture CurrentDirectory before raising their messenger and reload that
 * captured folder after changing the disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Ingest;
using LangResource;
using Utility;

using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models.Checker;
using RecControl.MVVM;
using RecControl.Utilitys;

using TransferStatusListChangedEventArgs = Ingest.MWA.TransferStatusListChangedEventArgs;

namespace RecControl.ViewModels
{
    /// <summary>
    /// PCのフォルダの中身を表示するメディアリストのViewModel
    /// </summary>
    public class MediaListControlViewModel : ViewModelBase, ISelectorViewModel
    {
        #region Static

        /// <summary>
        /// 一覧更新を最後の要求だけ実行するためのスケジューラのキー
        /// </summary>
        public static readonly string InitializeFileInfoCollectionKey = "MediaListControlViewModel.InitializeFileInfoCollection";

        #endregion

        #region Fields

        /// <summary>
        /// Source of the TransferStatusListChanged events and the target of transfer job
        /// registration; the handler is attached in the constructor and detached in Dispose.
        /// </summary>
        private IngestManager ingestManager;
        /// <summary>
        /// Null when the last requested folder was null, empty or missing; every command that
        /// touches the disk returns, or reports an error, in that case.
        /// </summary>
        private string currentDirectory;
        /// <summary>
        /// The messengers and commands below are created on the first read of their property and
        /// then kept for the view model's lifetime.
        /// </summary>
        private Messenger errorMessenger;
        private Messenger deleteConfirmMessenger;
        private Messenger renameMessenger;
        private Messenger newFolderMessenger;
        private Command deleteConfirmCommand;
        private Command renameConfirmCommand;
        private Command newFolderConfirmCommand;
        private Command selectAllItemCommand;
        private Command refreshCommand;
        private Command<FileInfoViewModel> itemDoubleClickCommand;

        /// <summary>サーバごとの、PCのファイル（フルパス）への転送・PCからの取得の状態</summary>
        private Dictionary<int, Dictionary<string, TransferStatus>> mediaStatuses = new Dictionary<int, Dictionary<string, TransferStatus>>();

        #endregion

        #region Constructor

        public MediaListControlViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;
            // Both collections are created only here, and their setters are private, so bindings
            // to them stay valid; a reload clears and refills them instead of replacing them.
            this.FileInfoCollection = new ObservableCollection<FileInfoViewModel>();
            this.SelectedFileInfoCollection = new ObservableCollection<FileInfoViewModel>();
            // The subscription lasts until Dispose removes it, so a disposed list no longer
            // receives status events.
            this.ingestManager.TransferStatusListChanged += this.OnIngestManagerTransferStatusListChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// 一覧を更新した時に起こるイベント（ツリーの更新用）
        /// </summary>
        public event EventHandler<SelectedMediaChangedEventArg> Refreshed;

        /// <summary>
        /// フォルダがダブルクリックされた時に起こるイベント
        /// </summary>
        public event EventHandler<SelectedMediaChangedEventArg> ItemDoubleClicked;

        #endregion

        #region Properties

        public ObservableCollection<FileInfoViewModel> FileInfoCollection { get; private set; }

        public ObservableCollection<FileInfoViewModel> SelectedFileInfoCollection { get; private set; }

        /// <summary>
        /// 表示中のフォルダ
        /// </summary>
        public string CurrentDirectory
        {
            get { return this.currentDirectory; }
            private set
            {
                // Assigning the same folder again skips the change notification, so reloading the
                // shown folder does not re-raise CurrentDirectory.
                if (value != this.currentDirectory)
                {
                    this.currentDirectory = value;
                    this.NotifyPropertyChanged("CurrentDirectory");
                }
            }
        }

        public Messenger ErrorMessenger
        {
            get { return this.errorMessenger ?? (this.errorMessenger = new Messenger()); }
        }

        /// <summary>
        /// 削除確認（ConfirmDialogAction）
        /// </summary>
        public Messenger DeleteConfirmMessenger
        {
            get { return this.deleteConfirmMessenger ?? (this.deleteConfirmMessenger = new Messenger()); }
        }

        /// <summary>
        /// 名前の入力（TextInputDialogAction, MediaFileRename）
        /// </summary>
        public Messenger RenameMessenger
        {
            get { return this.renameMessenger ?? (this.renameMessenger = new Messenger()); }
        }

        /// <summary>
        /// フォルダ名の入力（TextInputDialogAction, MediaCreateFolder）
        /// </summary>
        public Messenger NewFolderMessenger
        {
            get { return this.newFolderMessenger ?? (this.newFolderMessenger = new Messenger()); }
        }

        public Command DeleteConfirmCommand
        {
            get { return this.deleteConfirmCommand ?? (this.deleteConfirmCommand = new Command(this.DeleteConfirmAction)); }
        }

        public Command RenameConfirmCommand
        {
            get { return this.renameConfirmCommand ?? (this.renameConfirmCommand = new Command(this.RenameConfirmAction)); }
        }

        public Command NewFolderConfirmCommand
        {
            get { return this.newFolderConfirmCommand ?? (this.newFolderConfirmCommand = new Command(this.NewFolderConfirmAction)); }
        }

        public Command SelectAllItemCommand
        {
            get { return this.selectAllItemCommand ?? (this.selectAllItemCommand = new Command(this.SelectAllItemAction)); }
        }

        public Command RefreshCommand
        {
            get { return this.refreshCommand ?? (this.refreshCommand = new Command(this.RefreshAction)); }
        }

        public Command<FileInfoViewModel> ItemDoubleClickCommand
        {
            get { return this.itemDoubleClickCommand ?? (this.itemDoubleClickCommand = new Command<FileInfoViewModel>(this.ItemDoubleClickAction)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 指定したフォルダの中身で一覧を作り直します。
        /// </summary>
        public void InitializeFileInfoCollection(string path)
        {
            // Rows are built in a local list, not in the bound collection, so the disk is read on
            // whatever thread calls this; only the swap below goes through ExecuteUIThreadAction.
            var list = new List<FileInfoViewModel>();
            // For a null, empty or missing folder the list stays empty and path becomes null, so
            // CurrentDirectory is cleared and the view shows no rows.
            if (!string.IsNullOrEmpty(path) && FileSystemUtils.IsExistDirectory(path))
            {
                var dirs = FileSystemUtils.GetDirectories(path);
                // A null result from GetDirectories adds no folder rows, but files are still read.
                if (dirs != null)
                {
                    // Entries with the Hidden attribute are dropped; folders are added before
                    // files, so they precede files in FileInfoCollection.
                    dirs.Where(x => (x.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden).Foreach(x =>
                        list.Add(new FileInfoViewModel(FileSystemType.Directory)
                        {
                            Name = x.Name,
                            ModificationTime = x.LastWriteTime,
                            Icon = IconType.Directory,
                        }));
                }

                var files = FileSystemUtils.GetFiles(path);
                if (files != null)
                {
                    // Only file rows get a Size; the MXF icon is chosen by extension ignoring
                    // case, so "CLIP.MXF" and "clip.mxf" both get IconType.MXF and all other files
                    // get IconType.None.
                    files.Where(x => (x.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden).Foreach(x =>
                        list.Add(new FileInfoViewModel(FileSystemType.File)
                        {
                            Name = x.Name,
                            ModificationTime = x.LastWriteTime,
                            Size = x.Length,
                            Icon = string.Equals(x.Extension, ".mxf", StringComparison.OrdinalIgnoreCase) ? IconType.MXF : IconType.None,
                        }));
                }
            }
            else
            {
                path = null;
            }

            // The order matters: the folder is set and the selection cleared before the old rows
            // are removed, so no selection refers to a removed row, and UpdateTransferStatus runs
            // last so it sees both the new rows and the new CurrentDirectory.
            this.ExecuteUIThreadAction(() =>
            {
                this.CurrentDirectory = path;
                this.SelectedFileInfoCollection.Clear();
                ListControlHelper.ClearAndDispose(this.FileInfoCollection);
                list.Foreach(x => this.FileInfoCollection.Add(x));
                this.UpdateTransferStatus();
            });
        }

        /// <summary>
        /// サーバのクリップをPCのフォルダへ転送します。
        /// </summary>
        public void TransferActionCommon(int serverId, List<string> files, string targetDir)
        {
            Logger.WriteInfo("Transfer serverId: {0}, targetDir: {1}, files: {2}", serverId, targetDir, files.SumString(string.Empty, ", ", string.Empty));

            // The check uses whether this server transfers over 1GbE together with the file list:
            // NG_MOV_ONLY reports an error and registers nothing, NG_MOV_AND_MXF reports an error
            // and keeps only the MXF files, and any other result passes the list on unchanged.
            switch (TransferHelper.CheckRegsiterTransferJob(this.ingestManager.IsTransferringBy1GbE(serverId), files))
            {
                case TransferHelper.CheckResult.NG_MOV_ONLY:
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().TransferMov1GbErrorMessage);
                    return;
                case TransferHelper.CheckResult.NG_MOV_AND_MXF:
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().TransferMovMxf1GbErrorMessage);
                    files = TransferHelper.ExtractMxfFiles(files);
                    break;
                default:
                    break;
            }

            // A list emptied by the filtering above, or empty from the start, registers no job.
            if (files.NotAny())
            {
                return;
            }

            this.ingestManager.RegisterTransferJobAsync(serverId, files, targetDir);
        }

        public void ChangeSelection(object itemObj)
        {
            ListControlHelper.ChangeSelection(this.SelectedFileInfoCollection, itemObj);
        }

        public void SetSelectedItems(IList items)
        {
            // SelectAllItemAction also goes through here, passing every row.
            ListControlHelper.SetSelectedItems(this.SelectedFileInfoCollection, items);
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // With disposing false nothing is released; otherwise the event handler is removed and
            // every row still in FileInfoCollection is disposed before the base class runs.
            if (disposing && this.ingestManager != null)
            {
                this.ingestManager.TransferStatusListChanged -= this.OnIngestManagerTransferStatusListChanged;
            }

            if (disposing && this.FileInfoCollection != null)
            {
                this.FileInfoCollection.Foreach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void DeleteConfirmAction()
        {
            Logger.WriteOperation("Clicked MediaList Delete.");

            // The selection is copied now, so selection changes while the dialog is open do not
            // change what gets deleted.
            var targets = this.SelectedFileInfoCollection.ToList();
            // Any folder in the selection aborts the whole delete with an error, so folders are
            // never deleted here, even when files are selected with them.
            if (targets.Any(x => x.Type == FileSystemType.Directory))
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListDeletSelectFolderErrorMessage);
                return;
            }

            targets = targets.Where(x => x.Type == FileSystemType.File).ToList();
            // With no file left or no folder shown, the command returns without a message.
            if (targets.NotAny() || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            // The folder is captured now, so the callback deletes from and reloads the folder that
            // was shown when Delete was clicked, even if CurrentDirectory changes in the meantime.
            var directory = this.CurrentDirectory;
            this.DeleteConfirmMessenger.Raise(new Message(XmlResources.GetXmlResources().MediaListDeleteConfirmDlgMessage), m =>
            {
                // Only an explicit true proceeds; false, null or any non-bool response cancels.
                var result = m.Response as bool?;
                if (result != true)
                {
                    return;
                }

                foreach (var target in targets)
                {
                    var path = Path.Combine(directory, target.Name);
                    try
                    {
                        Logger.WriteOperation("Delete file: {0}", path);
                        // A file that is already gone reports an error, and the loop carries on
                        // with the remaining files.
                        if (!File.Exists(path))
                        {
                            this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListFileNotExistsErrorMessage);
                            continue;
                        }
                        File.Delete(path);
                    }
                    catch (IOException ex)
                    {
                        // An IOException, such as the one File.Delete throws for a file open
                        // elsewhere, gets the in-use message and any other exception gets the
                        // generic delete message; in both cases the remaining files are still
                        // tried.
                        Logger.WriteWarn(ex.Message);
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListDeleteFileOtherUseErrorMessage);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteWarn(ex.Message);
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListDeleteFileErrorMessage);
                    }
                }

                // The captured folder is reloaded even when some deletions failed, so the list
                // shows what actually remains.
                this.InitializeFileInfoCollection(directory);
            });
        }

        private void RenameConfirmAction()
        {
            Logger.WriteOperation("Clicked MediaList Rename.");

            var target = this.SelectedFileInfoCollection.FirstOrDefault();
            // Count is tested first, so with an empty selection the null from FirstOrDefault is
            // never dereferenced; exactly one selected file row is required.
            if (this.SelectedFileInfoCollection.Count != 1 || target.Type != FileSystemType.File || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            var directory = this.CurrentDirectory;
            // The input dialog starts with the current name.
            this.RenameMessenger.Raise(new Message(target.Name), m =>
            {
                var newName = m.Response as string;
                // A cancelled dialog (non-string response), an empty name or the unchanged name
                // does nothing and skips the reload.
                if (string.IsNullOrEmpty(newName) || newName == target.Name)
                {
                    return;
                }

                var checker = new MediaFileNameChecker();
                if (!checker.IsValidName(newName))
                {
                    // The checker's first message is shown, or the generic rename message if the
                    // checker gave none.
                    this.RaiseErrorMessenger(checker.ErrorMessages.FirstOrDefault() ?? XmlResources.GetXmlResources().MediaListRenameErrorMessage);
                    return;
                }

                try
                {
                    var src = Path.Combine(directory, target.Name);
                    var dst = Path.Combine(directory, newName);
                    Logger.WriteOperation("Rename file: {0} -> {1}", src, dst);
                    // If a file or folder already has the new name, the rename is refused and the
                    // callback returns without reloading.
                    if (File.Exists(dst) || Directory.Exists(dst))
                    {
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRenameErrorMessage);
                        return;
                    }
                    File.Move(src, dst);
                }
                catch (Exception ex)
                {
                    // A failed move, for example a source that has vanished, is reported, and the
                    // list is still reloaded below.
                    Logger.WriteWarn(ex.Message);
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRenameErrorMessage);
                }

                this.InitializeFileInfoCollection(directory);
            });
        }

        private void NewFolderConfirmAction()
        {
            Logger.WriteOperation("Clicked MediaList NewFolder.");

            // Unlike delete and rename, this case reports an error because there is no folder to
            // create the new one in.
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().CreateFolderErrorMessage);
                return;
            }

            var directory = this.CurrentDirectory;
            // The input dialog starts with an empty name.
            this.NewFolderMessenger.Raise(new Message(string.Empty), m =>
            {
                var name = m.Response as string;
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                var checker = new MediaFolderNameChecker();
                if (!checker.IsValidName(name))
                {
                    this.RaiseErrorMessenger(checker.ErrorMessages.FirstOrDefault() ?? XmlResources.GetXmlResources().CreateFolderErrorMessage);
                    return;
                }

                try
                {
                    var path = Path.Combine(directory, name);
                    Logger.WriteOperation("Create folder: {0}", path);
                    // An existing folder or file with that name is reported as an overwrite error,
                    // and nothing is created.
                    if (Directory.Exists(path) || File.Exists(path))
                    {
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListNewFolderOrverWriteErrorMessage);
                        return;
                    }
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    Logger.WriteWarn(ex.Message);
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().CreateFolderErrorMessage);
                    // A failure returns before the reload and before the Refreshed event.
                    return;
                }

                // After a successful create, the list is reloaded and Refreshed makes the tree
                // refresh the same folder, so the new folder appears in both.
                this.InitializeFileInfoCollection(directory);
                this.OnRefreshed(directory);
            });
        }

        private void SelectAllItemAction()
        {
            Logger.WriteOperation("Clicked MediaList SelectAll.");
            // A copy of all current rows is passed, which selects every listed folder and file.
            this.SetSelectedItems(this.FileInfoCollection.ToList());
        }

        private void RefreshAction()
        {
            Logger.WriteOperation("Clicked MediaList Refresh.");
            // With no folder shown, a refresh does nothing and shows no message.
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            // A folder deleted since it was shown reports an error, and the stale rows stay in the
            // list.
            if (!FileSystemUtils.IsExistDirectory(this.CurrentDirectory))
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListRefreshFolderNotExistsErrorMessage);
                return;
            }

            // The list is reloaded, and Refreshed makes MediaListPaneViewModel force a tree
            // refresh at the same path.
            this.InitializeFileInfoCollection(this.CurrentDirectory);
            this.OnRefreshed(this.CurrentDirectory);
        }

        private void ItemDoubleClickAction(FileInfoViewModel item)
        {
            // Only folder rows navigate; null items, files, and double-clicks with no folder shown
            // are ignored.
            if (item == null || item.Type != FileSystemType.Directory || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            var path = Path.Combine(this.CurrentDirectory, item.Name);
            Logger.WriteOperation("DoubleClicked folder: {0}", path);
            // The event carries the child folder's full path; the pane selects it in the tree, and
            // the tree's selection change then reloads this list with that folder.
            this.ItemDoubleClicked?.Invoke(this, new SelectedMediaChangedEventArg(path));
        }

        /// <summary>
        /// サーバの転送状態一覧から、PCのファイルの状態を一覧に反映します。表示中のフォルダへの転送が終わったときは、一覧を読み直します。
        /// </summary>
        private void OnIngestManagerTransferStatusListChanged(object sender, TransferStatusListChangedEventArgs e)
        {
            // Null arguments are ignored, and the statuses stored earlier are kept.
            if (e == null || e.TransferStatusList == null)
            {
                return;
            }

            // Keys are normalised by ToPathKey and compared ignoring case, so "C:/Media/clip.mxf"
            // and "c:\media\clip.mxf" share one entry.
            var statuses = new Dictionary<string, TransferStatus>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in TransferHelper.MergeMediaStatus(e.TransferStatusList).Where(x => !string.IsNullOrEmpty(x.Key)))
            {
                TransferStatus current;
                var key = ToPathKey(pair.Key);
                // When several merged entries map to the same key, the first non-None status wins
                // and a stored None is replaced by any later value: None then Transferring stores
                // Transferring, while Transferring then None keeps Transferring.
                if (!statuses.TryGetValue(key, out current) || current == TransferStatus.None)
                {
                    statuses[key] = pair.Value;
                }
            }

            // This server's dictionary is replaced as a whole on the UI thread, and the entries of
            // other servers are left untouched.
            this.ExecuteUIThreadAction(() =>
            {
                Dictionary<string, TransferStatus> old;
                // old is null on a server's first event, so that event never counts as a completed
                // transfer.
                this.mediaStatuses.TryGetValue(e.ServerId, out old);
                this.mediaStatuses[e.ServerId] = statuses;

                var directory = this.CurrentDirectory;
                if (string.IsNullOrEmpty(directory))
                {
                    return;
                }

                // 転送が終わった（状態がなくなった）ファイルが表示中のフォルダにあれば、一覧を読み直す
                var prefix = ToPathKey(directory) + "\\";
                TransferStatus before;
                // Worked example: with CurrentDirectory "C:/media/" the prefix is "C:\media\". The
                // key "C:\media\clip.mxf" qualifies if its status is now None and was missing or
                // non-None in the previous list. "C:\media\sub\clip.mxf" is excluded because a
                // backslash follows the prefix.
                bool isArrived = old != null && statuses.Any(x => x.Value == TransferStatus.None
                    && x.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && x.Key.IndexOf('\\', prefix.Length) < 0
                    && (!old.TryGetValue(x.Key, out before) || before != TransferStatus.None));
                if (isArrived)
                {
                    // The reload is pushed to LastActionScheduler under the same key that the
                    // tree's selection and refresh handlers use, and it captures the folder shown
                    // at this moment.
                    LastActionScheduler.GetInstance().PushTask(InitializeFileInfoCollectionKey, () => this.InitializeFileInfoCollection(directory));
                }
                else
                {
                    // Otherwise only the rows' statuses are updated, without reading the disk.
                    this.UpdateTransferStatus();
                }
            });
        }

        /// <summary>
        /// 表示中のファイルに、いずれかのサーバで進行中・失敗の転送状態を設定します。
        /// </summary>
        private void UpdateTransferStatus()
        {
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            var prefix = ToPathKey(this.CurrentDirectory) + "\\";
            foreach (var item in this.FileInfoCollection)
            {
                // The key is built like the status keys, folder key plus "\" plus name, and the
                // inner dictionaries compare keys ignoring case.
                var key = prefix + item.Name;
                // Servers are scanned in dictionary order and the first non-None status is used;
                // when no server has one, the row gets default(TransferStatus).
                item.TransferStatus = this.mediaStatuses.Values
                    .Select(x => { TransferStatus status; return x.TryGetValue(key, out status) ? status : TransferStatus.None; })
                    .FirstOrDefault(x => x != TransferStatus.None);
            }
        }

        /// <summary>
        /// 転送状態のパス（区切りは \ と / が混在する）を比べられる形にします。
        /// </summary>
        private static string ToPathKey(string path)
        {
            // Example: "C:/media/clip.mxf" becomes "C:\media\clip.mxf" and "C:\media\" becomes
            // "C:\media", so a folder key plus "\" forms the prefix of its direct entries; a null
            // path would throw, so callers pass only non-empty strings.
            return path.Replace('/', '\\').TrimEnd('\\');
        }

        private void OnRefreshed(string path)
        {
            // MediaListPaneViewModel answers this event with a forced tree refresh at the given
            // path.
            this.Refreshed?.Invoke(this, new SelectedMediaChangedEventArg(path));
        }

        private void RaiseErrorMessenger(string message)
        {
            // Errors are raised through ExecuteUIThreadAction, the same route the row updates
            // take, and the empty callback means no response is awaited.
            this.ExecuteUIThreadAction(() =>
            {
                this.ErrorMessenger.Raise(new Message(message), m => { });
            });
        }

        #endregion
    }
}
