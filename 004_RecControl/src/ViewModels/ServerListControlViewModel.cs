/*
 * Keeps one server's clip list in step with IngestManager and turns list commands into
 * IngestManager requests. The constructor subscribes to four IngestManager events and Dispose
 * removes those subscriptions. InitializeFileCollection asks for the list asynchronously, and the
 * completion handler merges the result into FileInfoCollection on the UI thread, then raises
 * FileCountChanged and RefreshRequest. Callers push play and record state through
 * UpdatePlaybackStatus and UpdateRecordingStatus, while transfer state arrives through
 * TransferStatusListChanged. Each command checks SelectedFileInfoCollection, the lock and the item
 * states, asks for confirmation through a Messenger where needed, then calls IngestManager; delete
 * and rename completions reload the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ingest;
using Ingest.Device;
using LangResource;
using Utility;

using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.Models.Checker;
using RecControl.MVVM;
using RecControl.Utilitys;

using TransferStatusListChangedEventArgs = Ingest.MWA.TransferStatusListChangedEventArgs;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバのクリップ一覧のViewModel
    /// </summary>
    public class ServerListControlViewModel : EventSwitchViewModelBase, ISelectorViewModel
    {
        #region Fields

        /// <summary>
        /// Every server operation goes through this manager, and its events are subscribed in the
        /// constructor and removed in Dispose.
        /// </summary>
        private IngestManager ingestManager;
        private bool isLocked;
        private string renameTargetName;
        /// <summary>
        /// Maps port ID to display position and is replaced as a whole by
        /// InitializedPlaybackCollectionComplate; while it is empty, GetActivePortIdList falls back
        /// to the manager's port info.
        /// </summary>
        private Dictionary<int, int> playbackPortDictionary = new Dictionary<int, int>();

        private Messenger errorMessenger;
        private Messenger deleteConfirmMessenger;
        private Messenger renameMessenger;
        private Messenger partialTransferMessenger;
        private Messenger transferStopConfirmMessenger;

        private Command deleteConfirmCommand;
        private Command renameConfirmCommand;
        private Command partialTransferConfirmCommand;
        private Command<int> openPlayCommand;
        private Command selectAllItemCommand;
        private Command refreshCommand;
        private Command transferStopCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// The events arrive for every server, so each handler drops events whose ServerId is not
        /// this instance's ServerId.
        /// </summary>
        public ServerListControlViewModel(IngestManager ingestManager, int serverId)
        {
            this.ingestManager = ingestManager;
            this.ServerId = serverId;
            this.FileInfoCollection = new ObservableCollection<FileInfoViewModel>();
            this.SelectedFileInfoCollection = new ObservableCollection<FileInfoViewModel>();

            // These subscriptions make ingestManager hold a reference to this instance until
            // Dispose removes them.
            this.ingestManager.GetClipListCompleted += this.OnIngestManagerGetClipListCompleted;
            this.ingestManager.DeleteCompleted += this.OnIngestManagerDeleteCompleted;
            this.ingestManager.RenameCompleted += this.OnIngestManagerRenameCompleted;
            this.ingestManager.TransferStatusListChanged += this.OnIngestManagerTransferStatusListChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// 一覧を取得し直した時に、ポートが掴んでいるファイルの状態の再通知を要求するイベント
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> RefreshRequest;

        /// <summary>
        /// ファイル数が変わった時に起こるイベント
        /// </summary>
        public event EventHandler<ServerRequestEventArgs> FileCountChanged;

        /// <summary>
        /// ファイルを削除した時に起こるイベント
        /// </summary>
        public event EventHandler<ServerFileDeletedEventArg> FileDeleted;

        #endregion

        #region Properties

        public int ServerId { get; private set; }

        public ObservableCollection<FileInfoViewModel> FileInfoCollection { get; private set; }

        public ObservableCollection<FileInfoViewModel> SelectedFileInfoCollection { get; private set; }

        /// <summary>
        /// 外部メディアで選択中の転送先（部分転送の転送先）
        /// </summary>
        public string urmDstPath { get; set; }

        /// <summary>
        /// パネルのロック中は、クリップの削除・名前変更・再生を行わない
        /// </summary>
        public bool IsLocked
        {
            get { return this.isLocked; }
            set
            {
                // PropertyChanged is raised only when the value actually changes, so setting the
                // same lock state twice notifies once.
                if (value != this.isLocked)
                {
                    this.isLocked = value;
                    this.NotifyPropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        /// 名前変更の対象クリップ名（TextInputServerDialogAction.InputText）
        /// </summary>
        public string RenameTargetName
        {
            get { return this.renameTargetName; }
            private set
            {
                if (value != this.renameTargetName)
                {
                    this.renameTargetName = value;
                    this.NotifyPropertyChanged("RenameTargetName");
                }
            }
        }

        public Messenger ErrorMessenger
        {
            // Each messenger and command is created on first get and then reused, so every binding
            // sees the same instance.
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
        /// 新しい名前の入力（TextInputServerDialogAction）
        /// </summary>
        public Messenger RenameMessenger
        {
            get { return this.renameMessenger ?? (this.renameMessenger = new Messenger()); }
        }

        /// <summary>
        /// 部分転送の範囲入力（PartialTransferDialogAction）。Bodyは記録中かどうか
        /// </summary>
        public Messenger PartialTransferMessenger
        {
            get { return this.partialTransferMessenger ?? (this.partialTransferMessenger = new Messenger()); }
        }

        /// <summary>
        /// 転送中断の確認（ConfirmDialogAction）
        /// </summary>
        public Messenger TransferStopConfirmMessenger
        {
            get { return this.transferStopConfirmMessenger ?? (this.transferStopConfirmMessenger = new Messenger()); }
        }

        public Command DeleteConfirmCommand
        {
            get { return this.deleteConfirmCommand ?? (this.deleteConfirmCommand = new Command(this.DeleteConfirmAction)); }
        }

        public Command RenameConfirmCommand
        {
            get { return this.renameConfirmCommand ?? (this.renameConfirmCommand = new Command(this.RenameConfirmAction)); }
        }

        public Command PartialTransferConfirmCommand
        {
            get { return this.partialTransferConfirmCommand ?? (this.partialTransferConfirmCommand = new Command(this.PartialTransferConfirmAction)); }
        }

        /// <summary>
        /// 選択したクリップを指定したポートで開く（パラメータはポートID）
        /// </summary>
        public Command<int> OpenPlayCommand
        {
            get { return this.openPlayCommand ?? (this.openPlayCommand = new Command<int>(this.OpenPlayAction)); }
        }

        public Command SelectAllItemCommand
        {
            get { return this.selectAllItemCommand ?? (this.selectAllItemCommand = new Command(this.SelectAllItemAction)); }
        }

        public Command RefreshCommand
        {
            get { return this.refreshCommand ?? (this.refreshCommand = new Command(this.RefreshAction)); }
        }

        public Command TransferStopCommand
        {
            get { return this.transferStopCommand ?? (this.transferStopCommand = new Command(this.TransferStopConfirmAction)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 表示対象にします。
        /// </summary>
        public void Activate()
        {
            Logger.WriteInfo("Activate serverId: {0}", this.ServerId);
            // Sets the base-class flag that Passivate clears again.
            this.IsRaisedPropertyChanged = true;
        }

        /// <summary>
        /// 表示対象から外します。
        /// </summary>
        public void Passivate()
        {
            Logger.WriteInfo("Passivate serverId: {0}", this.ServerId);
            this.IsRaisedPropertyChanged = false;
            // 一覧の表示から外れると選択は見えなくなるため、選択も解除して一覧と転送対象をそろえる
            ExecuteUIThreadAction(() => this.SelectedFileInfoCollection.Clear());
        }

        /// <summary>
        /// クリップ一覧を取得し直します。
        /// </summary>
        public void InitializeFileCollection()
        {
            // An undefined server ID has no clip list, so no request is sent and the collection
            // stays as it is.
            if (this.ServerId == Ingest.Data.ServerInfo.UndefinedServerId)
            {
                return;
            }

            // Only connected servers are queried. The result arrives later through
            // OnIngestManagerGetClipListCompleted, which does the actual update.
            if (ServerConnectionManager.GetInstance().IsConnected(this.ServerId))
            {
                this.ingestManager.GetClipListAsync(this.ServerId);
            }
        }

        /// <summary>
        /// すべてのクリップの再生/記録状態を初期状態にします。
        /// </summary>
        public void InitializeStatus()
        {
            // Clears the recording and playback bits on every item but leaves TransferStatus
            // untouched.
            this.ExecuteUIThreadAction(() => this.FileInfoCollection.Foreach(x => x.ServerStatus = ServerStatus.None));
        }

        /// <summary>
        /// 再生ポートの並び（ポートIDと表示位置）を受け取ります。
        /// </summary>
        public void InitializedPlaybackCollectionComplate(Dictionary<int, int> playbackPortDictionary)
        {
            // The dictionary is copied, so later changes by the caller do not reach this instance;
            // null becomes an empty dictionary, which makes GetActivePortIdList use the manager's
            // port info instead.
            this.playbackPortDictionary = playbackPortDictionary != null ? new Dictionary<int, int>(playbackPortDictionary) : new Dictionary<int, int>();
        }

        /// <summary>
        /// クリップの再生状態を反映します。
        /// </summary>
        public void UpdatePlaybackStatus(string fileName, bool isPlayback, bool isOpen)
        {
            this.ExecuteUIThreadAction(() =>
            {
                var item = this.FindItem(fileName);
                if (item == null)
                {
                    return;
                }

                // Only the recording bit survives; any earlier playback or loading bit is dropped,
                // and then at most one is set, with Playback winning when both flags are true.
                // Example: a recording item with isPlayback false and isOpen true becomes
                // RecordingFlag | Loading.
                var status = item.ServerStatus & ServerStatus.RecordingFlag;
                if (isPlayback)
                {
                    status |= ServerStatus.Playback;
                }
                else if (isOpen)
                {
                    status |= ServerStatus.Loading;
                }
                item.ServerStatus = status;
            });
        }

        /// <summary>
        /// クリップの記録状態を反映します。
        /// </summary>
        public void UpdateRecordingStatus(string fileName, bool isRecording)
        {
            this.ExecuteUIThreadAction(() =>
            {
                var item = this.FindItem(fileName);
                if (item == null)
                {
                    return;
                }

                // Sets or clears only the recording bit, leaving any playback or loading bit as it
                // was.
                item.ServerStatus = isRecording
                    ? item.ServerStatus | ServerStatus.RecordingFlag
                    : item.ServerStatus & ~ServerStatus.RecordingFlag;
            });
        }

        /// <summary>
        /// 再生ポートのポートID一覧（表示順）を返します。
        /// </summary>
        public List<int> GetActivePortIdList()
        {
            if (this.playbackPortDictionary.Any())
            {
                // Ports are ordered by display position, not by port ID. Example: {5:1, 3:0} gives
                // [3, 5].
                return this.playbackPortDictionary.OrderBy(x => x.Value).Select(x => x.Key).ToList();
            }

            // Fallback when no port order was given: the displayed clip player ports, sorted by
            // port ID.
            return this.ingestManager.GetClipPlayerPortInfoDicitionary(this.ServerId).Where(x => x.Value.IsDisplay).Select(x => x.Key).OrderBy(x => x).ToList();
        }

        /// <summary>
        /// RPポートのポートID一覧を返します。
        /// </summary>
        public List<int> GetRPPortIdList()
        {
            return this.ingestManager.GetRpPortInfoDictionary(this.ServerId).Where(x => x.Value.IsDisplay).Select(x => x.Key).OrderBy(x => x).ToList();
        }

        /// <summary>
        /// PCのファイルをサーバへ受け取ります（リトリーブ）。
        /// </summary>
        public void RetrieveActionCommon(int serverId, List<string> files, string srcDir)
        {
            Logger.WriteInfo("Retrieve serverId: {0}, srcDir: {1}, files: {2}", serverId, srcDir, files.SumString(string.Empty, ", ", string.Empty));

            var model = this.ingestManager.GetServerModel(serverId);
            // One server model refuses retrieval entirely, so the error is shown before any file
            // name is checked.
            if (model == ServerModel.BPU4800)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().RetrieveBPU4800ErrorMessage);
                return;
            }

            var checker = new RetrieveFileNameChecker();
            // Stops at the first invalid name and shows only the checker's first message; no job
            // is registered, even for the valid files.
            foreach (var file in files)
            {
                if (!checker.IsValidName(file))
                {
                    this.RaiseErrorMessenger(checker.ErrorMessages.FirstOrDefault());
                    return;
                }
            }

            // With MOV files on this model there are two outcomes. If no MXF file is present, an
            // error is shown and the method stops. Otherwise a message is still shown, but the job
            // goes ahead with the list returned by ExtractMxfFiles.
            if (model == ServerModel.PWS4400 && TransferHelper.CheckContainMovFile(files))
            {
                if (!TransferHelper.CheckContainMxfFile(files))
                {
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().RetrieveMovPWS4400ErrorMessage);
                    return;
                }

                this.RaiseErrorMessenger(XmlResources.GetXmlResources().RetrieveMovMxfPWS4400ErrorMessage);
                files = TransferHelper.ExtractMxfFiles(files);
            }

            // Uses the serverId parameter rather than this.ServerId, so the job can be registered
            // for a different server than the one this list shows.
            this.ingestManager.RegisterRetrieveJobAsync(serverId, files, srcDir, false, string.Empty, TransferHelper.GetIntermediateFilePath(srcDir));
        }

        public void ChangeSelection(object itemObj)
        {
            ListControlHelper.ChangeSelection(this.SelectedFileInfoCollection, itemObj);
        }

        public void SetSelectedItems(IList items)
        {
            ListControlHelper.SetSelectedItems(this.SelectedFileInfoCollection, items);
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns here, so the unsubscription and item disposal run at most
            // once.
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.ingestManager != null)
                {
                    this.ingestManager.GetClipListCompleted -= this.OnIngestManagerGetClipListCompleted;
                    this.ingestManager.DeleteCompleted -= this.OnIngestManagerDeleteCompleted;
                    this.ingestManager.RenameCompleted -= this.OnIngestManagerRenameCompleted;
                    this.ingestManager.TransferStatusListChanged -= this.OnIngestManagerTransferStatusListChanged;
                }

                // The item view models belong to this list, so each one is disposed along with it.
                this.FileInfoCollection.Foreach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private FileInfoViewModel FindItem(string fileName)
        {
            // A null or empty name never matches an item.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // Items are matched by exact Name; if two items share a name, the first one wins.
            return this.FileInfoCollection.FirstOrDefault(x => x.Name == fileName);
        }

        private void OnIngestManagerGetClipListCompleted(object sender, GetClipListCompletedEventArgs e)
        {
            // Other servers, failed requests and missing lists are ignored, and the current
            // collection is left unchanged.
            if (e == null || e.ServerId != this.ServerId || e.Exception != null || e.ClipList == null)
            {
                return;
            }

            // Only File and Directory entries are shown; entries of any other type never enter the
            // collection.
            var clips = e.ClipList.Where(x => x.Type == FileInfoType.File || x.Type == FileInfoType.Directory).ToList();
            // The collection is bound to the view, so every change to it is routed through
            // ExecuteUIThreadAction.
            this.ExecuteUIThreadAction(() =>
            {
                int beforeCount = this.FileInfoCollection.Count;
                bool isAdded = false;

                // 無くなったクリップを外す
                this.FileInfoCollection.Where(x => !clips.Any(y => y.Name == x.Name)).ToList().Foreach(x =>
                {
                    // The item is also removed from the selection, so no command can act on a clip
                    // that has gone, and its view model is disposed.
                    this.FileInfoCollection.Remove(x);
                    this.SelectedFileInfoCollection.Remove(x);
                    x.Dispose();
                });

                // 既存のクリップは状態を残したまま更新し、新しいクリップは追加する
                foreach (var clip in clips)
                {
                    var item = this.FindItem(clip.Name);
                    if (item == null)
                    {
                        this.FileInfoCollection.Add(ListControlHelper.CreateFileInfo(clip));
                        isAdded = true;
                    }
                    else
                    {
                        ListControlHelper.UpdateFileInfo(item, clip);
                    }
                }

                // Only the total count is compared. Example: one clip removed and one added leaves
                // the count unchanged, so FileCountChanged is not raised, but RefreshRequest still
                // fires because isAdded is true.
                if (beforeCount != this.FileInfoCollection.Count)
                {
                    this.FileCountChanged?.Invoke(this, new ServerRequestEventArgs(this.ServerId));
                }

                if (isAdded)
                {
                    // New items start with no play or record state, so listeners are asked to
                    // report the state of the files their ports hold.
                    this.RefreshRequest?.Invoke(this, new ServerRequestEventArgs(this.ServerId));
                }
            });
        }

        private void OnIngestManagerTransferStatusListChanged(object sender, TransferStatusListChangedEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId || e.TransferStatusList == null)
            {
                return;
            }

            var statuses = TransferHelper.MergeServerStatus(e.TransferStatusList);
            this.ExecuteUIThreadAction(() =>
            {
                foreach (var item in this.FileInfoCollection)
                {
                    TransferStatus status;
                    // An item with no entry in the merged statuses is reset to None, which clears
                    // the state of transfers that have finished.
                    item.TransferStatus = statuses.TryGetValue(item.Name, out status) ? status : TransferStatus.None;
                }
            });
        }

        private void OnIngestManagerDeleteCompleted(object sender, StorageInfoEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId)
            {
                return;
            }

            // The error is shown, but the list is reloaded in either case so that it matches what
            // is on the server.
            if (e.Exception != null)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListDeleteNotExistErrorMessage);
            }

            this.InitializeFileCollection();
        }

        private void OnIngestManagerRenameCompleted(object sender, StorageInfoEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId)
            {
                return;
            }

            // As with delete, a failed rename still reloads the list, so the old name stays
            // visible.
            if (e.Exception != null)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListRenameErrorMessage);
            }

            this.InitializeFileCollection();
        }

        private void DeleteConfirmAction()
        {
            Logger.WriteOperation("Clicked ServerList Delete.");

            // Only File items are considered, so selected directories are silently left out. An
            // empty target list or a locked panel returns before any dialog is shown.
            var targets = this.SelectedFileInfoCollection.Where(x => x.Type == FileSystemType.File).ToList();
            if (targets.NotAny() || this.IsLocked)
            {
                return;
            }

            this.DeleteConfirmMessenger.Raise(new Message(XmlResources.GetXmlResources().ServerListDeleteConfirmDlgMessage), m =>
            {
                // Any response other than true cancels, including false, null or a non-bool value.
                var result = m.Response as bool?;
                if (result != true)
                {
                    return;
                }

                var deleted = new List<string>();
                foreach (var target in targets)
                {
                    // Each target is checked on its own: a blocked target shows an error and is
                    // skipped while the others are still deleted. Any play, load or record bit
                    // blocks deletion.
                    if (target.ServerStatus != ServerStatus.None)
                    {
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListDeleteRecPlayErrorMessage);
                        continue;
                    }

                    if (target.TransferStatus == TransferStatus.Waiting || target.TransferStatus == TransferStatus.Transferring)
                    {
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListDeleteTransferErrorMessage);
                        continue;
                    }

                    if (target.TransferStatus == TransferStatus.Retrieving || target.TransferStatus == TransferStatus.Cancelling_Retrieve)
                    {
                        this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListDeleteRetrieveErrorMessage);
                        continue;
                    }

                    Logger.WriteOperation("Delete clip: {0}, serverId: {1}", target.Name, this.ServerId);
                    // The request is asynchronous; OnIngestManagerDeleteCompleted reloads the list
                    // once it finishes.
                    this.ingestManager.DeleteAsync(this.ServerId, target.Name);
                    deleted.Add(target.Name);
                }

                if (deleted.Any())
                {
                    // FileDeleted carries the names whose deletion was requested, before any
                    // completion arrives, and is raised only when at least one name was requested.
                    this.FileDeleted?.Invoke(this, new ServerFileDeletedEventArg(this.ServerId, deleted));
                }
            });
        }

        private void RenameConfirmAction()
        {
            Logger.WriteOperation("Clicked ServerList Rename.");

            var target = this.SelectedFileInfoCollection.FirstOrDefault();
            // The Count check runs first, so when nothing is selected the null target is never
            // dereferenced.
            if (this.SelectedFileInfoCollection.Count != 1 || target.Type != FileSystemType.File || this.IsLocked)
            {
                return;
            }

            // Only recording blocks a rename; a clip that is loaded or playing can still be
            // renamed.
            if (target.ServerStatus.HasFlag(ServerStatus.RecordingFlag))
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListRenameErrorByRecordingMessage);
                return;
            }

            // A rename is allowed only with no transfer or after a transfer or retrieve error.
            if (target.TransferStatus != TransferStatus.None && target.TransferStatus != TransferStatus.Error && target.TransferStatus != TransferStatus.Error_Retrieve)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListRenameErrorByTransferringMessage);
                return;
            }

            var oldName = target.Name;
            // Set before the dialog opens so that the dialog's input text shows the current name.
            this.RenameTargetName = oldName;
            this.RenameMessenger.Raise(new Message(oldName), m =>
            {
                var newName = m.Response as string;
                // An empty answer or an unchanged name is treated as a cancel.
                if (string.IsNullOrEmpty(newName) || newName == oldName)
                {
                    return;
                }

                // The name rules depend on the server model; IsUrm picks which checker is used.
                NameChecker checker = ServerModelUtil.IsUrm(this.ingestManager.GetServerModel(this.ServerId))
                    ? (NameChecker)new UrmRenameChecker()
                    : new PWS4400RenameChecker();
                if (!checker.IsValidName(newName))
                {
                    // Falls back to the generic rename message when the checker gives no message.
                    this.RaiseErrorMessenger(checker.ErrorMessages.FirstOrDefault() ?? XmlResources.GetXmlResources().ServerListRenameErrorMessage);
                    return;
                }

                Logger.WriteOperation("Rename clip: {0} -> {1}, serverId: {2}", oldName, newName, this.ServerId);
                this.ingestManager.RenameAsync(this.ServerId, oldName, newName);
            });
        }

        private void PartialTransferConfirmAction()
        {
            Logger.WriteOperation("Clicked ServerList PartialTransfer.");

            var target = this.SelectedFileInfoCollection.FirstOrDefault();
            // A destination must already be set in urmDstPath from outside; without one the
            // command does nothing.
            if (this.SelectedFileInfoCollection.Count != 1 || target.Type != FileSystemType.File || string.IsNullOrEmpty(this.urmDstPath))
            {
                return;
            }

            var clipName = target.Name;
            // The clip name and destination are captured now, so the callback uses them even if
            // the selection or destination changes while the dialog is open.
            var dstPath = this.urmDstPath;
            bool isRecording = target.ServerStatus.HasFlag(ServerStatus.RecordingFlag);
            this.PartialTransferMessenger.Raise(new Message(isRecording), m =>
            {
                var range = m.Response as PartialTransferDialogViewModel.PartialTransferRange;
                if (range == null)
                {
                    return;
                }

                Logger.WriteOperation("Partial transfer clip: {0}, dst: {1}, start: {2}, count: {3}", clipName, dstPath, range.StartFrame, range.FrameCount);
                // Registers one clip with the partial flag set, passing the frame range and
                // timecode string from the dialog.
                this.ingestManager.RegisterTransferJobAsync(this.ServerId, new List<string> { clipName }, dstPath, true, range.StartFrame, range.FrameCount, range.PartialTCString);
            });
        }

        private void OpenPlayAction(int portId)
        {
            var target = this.SelectedFileInfoCollection.FirstOrDefault();
            if (this.SelectedFileInfoCollection.Count != 1 || target.Type != FileSystemType.File || this.IsLocked)
            {
                return;
            }

            // Only an ongoing or cancelling retrieve blocks opening; a clip that is being
            // transferred out can still be opened.
            if (target.TransferStatus == TransferStatus.Retrieving || target.TransferStatus == TransferStatus.Cancelling_Retrieve)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListPlayRetrieveErrorMessage);
                return;
            }

            Logger.WriteOperation("Open file: {0}, serverId: {1}, portId: {2}", target.Name, this.ServerId, portId);
            this.ingestManager.OpenClipAsync(this.ServerId, portId, "0", target.Name);
        }

        private void SelectAllItemAction()
        {
            Logger.WriteOperation("Clicked ServerList SelectAll.");
            // Replaces the selection with every item, using the same path the view uses to set the
            // selection.
            this.SetSelectedItems(this.FileInfoCollection.ToList());
        }

        private void RefreshAction()
        {
            Logger.WriteOperation("Clicked ServerList Refresh.");
            this.InitializeFileCollection();
        }

        private void TransferStopConfirmAction()
        {
            Logger.WriteOperation("Clicked ServerList TransferStop.");

            var target = this.SelectedFileInfoCollection.FirstOrDefault();
            // Only Waiting, Transferring and Retrieving can be stopped. Other states, or a
            // selection that is not exactly one item, return without a dialog.
            if (this.SelectedFileInfoCollection.Count != 1
                || (target.TransferStatus != TransferStatus.Waiting && target.TransferStatus != TransferStatus.Transferring && target.TransferStatus != TransferStatus.Retrieving))
            {
                return;
            }

            var fileName = target.Name;
            var status = target.TransferStatus;
            this.TransferStopConfirmMessenger.Raise(new Message(XmlResources.GetXmlResources().ServerListTransferStopConfirmMessage), m =>
            {
                var result = m.Response as bool?;
                if (result != true)
                {
                    return;
                }

                Logger.WriteOperation("Cancel transfer: {0}, serverId: {1}, status: {2}", fileName, this.ServerId, status);
                // The status captured at click time is passed by its enum name.
                this.ingestManager.CancelTransferJobAsync(this.ServerId, fileName, status.ToString());
            });
        }

        private void RaiseErrorMessenger(string message)
        {
            // Error dialogs go through the UI thread because the manager's event handlers also
            // call this method; the response is ignored.
            this.ExecuteUIThreadAction(() =>
            {
                this.ErrorMessenger.Raise(new Message(message), m => { });
            });
        }

        #endregion
    }
}
