/*
 * Shows the contents of one folder on a server's external medium and keeps it current.
 * InitializeFileInfoCollection stores the folder and medium type and asks the IngestManager for
 * the clip list; the completed handler replaces the rows only when the answer matches the folder
 * still shown. For NAS, the UI path is converted into the server's path with the NAS
 * configuration, which is fetched first if missing, and its arrival repeats the request. A timer
 * repeats the request while the view is active, polling is allowed and the server is connected.
 * New folders are named through NewFolderMessenger, checked, created and reloaded, and errors go
 * through ErrorMessenger.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ingest;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using Utility;

using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.Models.Checker;
using RecControl.MVVM;
using RecControl.Utilitys;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 外部メディア（USB/NAS）のフォルダの中身を表示するメディアリストのViewModel
    /// </summary>
    public class UrmMediaListControlViewModel : ViewModelBase
    {
        #region Static

        /// <summary>
        /// 一覧更新を最後の要求だけ実行するためのスケジューラのキー
        /// </summary>
        public static readonly string InitializeFileInfoCollectionKey = "UrmMediaListControlViewModel.InitializeFileInfoCollection";

        /// <summary>
        /// Milliseconds between list requests while the timer runs.
        /// </summary>
        private static readonly int PollingPeriod = 3 * 1000;

        #endregion

        #region Fields

        /// <summary>
        /// Dispose unsubscribes the three completed handlers that the constructor subscribes.
        /// </summary>
        private IngestManager ingestManager;
        /// <summary>
        /// Created stopped; UpdatePolling is the only place that starts it.
        /// </summary>
        private PollingTimer clipListTimer;
        /// <summary>
        /// Holds the UI form of the path; for NAS it is converted before each request.
        /// </summary>
        private string currentDirectory;
        /// <summary>
        /// Set by InitializeFileInfoCollection; decides whether NAS path conversion applies.
        /// </summary>
        private ExternalMediaType currentMediaType;
        private FileInfoViewModel selectedItem;
        /// <summary>
        /// Polling needs both this and isActive. This starts true, and isActive starts false until
        /// Activate is called.
        /// </summary>
        private bool isPollingActive = true;
        private bool isActive;
        private Messenger errorMessenger;
        private Messenger newFolderMessenger;
        private Command refreshCommand;
        private Command newFolderConfirmCommand;
        private Command<FileInfoViewModel> itemDoubleClickCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes to the manager, then creates the timer and stops it at once, so nothing polls
        /// before Activate.
        /// </summary>
        public UrmMediaListControlViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;
            this.ingestManager.GetExternalClipListCompleted += this.OnIngestManagerGetExternalClipListCompleted;
            this.ingestManager.GetNasTransferDestPathConfigCompleted += this.OnIngestManagerGetNasTransferDestPathConfigCompleted;
            this.ingestManager.NewFolderCompleted += this.OnIngestManagerNewFolderCompleted;
            this.FileInfoCollection = new ObservableCollection<FileInfoViewModel>();

            this.clipListTimer = new PollingTimer(PollingPeriod);
            this.clipListTimer.SetAction(this.RequestClipList, 1);
            this.clipListTimer.Stop();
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

        /// <summary>
        /// Every completed handler drops answers whose server ID differs from this one.
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// Stays null until the NAS configuration arrives; RequestClipList treats null as a reason
        /// to fetch it first.
        /// </summary>
        public List<UrmNasConfigInfo> NasConfigInfoList { get; set; }

        public ObservableCollection<FileInfoViewModel> FileInfoCollection { get; private set; }

        /// <summary>
        /// 表示中のフォルダ（UI表現のパス）
        /// </summary>
        public string CurrentDirectory
        {
            get { return this.currentDirectory; }
            private set
            {
                if (value != this.currentDirectory)
                {
                    this.currentDirectory = value;
                    this.NotifyPropertyChanged("CurrentDirectory");
                }
            }
        }

        public FileInfoViewModel SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (value != this.selectedItem)
                {
                    this.selectedItem = value;
                    this.NotifyPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// ポーリングを行うかどうか（ダイアログ表示中や他のレイアウトでは止める）
        /// </summary>
        public bool IsPollingActive
        {
            get { return this.isPollingActive; }
            set
            {
                if (this.isPollingActive != value)
                {
                    this.isPollingActive = value;
                    // A change re-evaluates the timer at once.
                    this.UpdatePolling();
                }
            }
        }

        public Messenger ErrorMessenger
        {
            get { return this.errorMessenger ?? (this.errorMessenger = new Messenger()); }
        }

        /// <summary>
        /// フォルダ名の入力（TextInputDialogAction, UrmMediaCreateFolder）
        /// </summary>
        public Messenger NewFolderMessenger
        {
            get { return this.newFolderMessenger ?? (this.newFolderMessenger = new Messenger()); }
        }

        public Command RefreshCommand
        {
            get { return this.refreshCommand ?? (this.refreshCommand = new Command(this.RefreshAction)); }
        }

        public Command NewFolderConfirmCommand
        {
            get { return this.newFolderConfirmCommand ?? (this.newFolderConfirmCommand = new Command(this.NewFolderConfirmAction)); }
        }

        public Command<FileInfoViewModel> ItemDoubleClickCommand
        {
            get { return this.itemDoubleClickCommand ?? (this.itemDoubleClickCommand = new Command<FileInfoViewModel>(this.ItemDoubleClickAction)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 指定したフォルダの中身を取得して一覧を作り直します。
        /// </summary>
        public void InitializeFileInfoCollection(string path, ExternalMediaType type)
        {
            Logger.WriteInfo("InitializeFileInfoCollection serverId: {0}, path: {1}, type: {2}", this.ServerId, path, type);
            // The type is stored before the request, so the NAS conversion applies to the new
            // medium.
            this.currentMediaType = type;
            this.ExecuteUIThreadAction(() => this.CurrentDirectory = path);
            this.RequestClipList();
        }

        /// <summary>
        /// 一覧を空にし、未取得を示すダミー行を置きます。
        /// </summary>
        public void ClearFileInfoCollectionAndAddDummy()
        {
            // Leaves one row with an empty name and type None in place of the folder's contents.
            this.ExecuteUIThreadAction(() =>
            {
                this.CurrentDirectory = null;
                this.SelectedItem = null;
                this.ClearFileInfoCollection();
                this.FileInfoCollection.Add(new FileInfoViewModel(FileSystemType.None) { Name = string.Empty });
            });
        }

        /// <summary>
        /// Activate and Passivate flip isActive and re-evaluate the timer right away.
        /// </summary>
        public void Activate()
        {
            Logger.WriteInfo("Activate.");
            this.isActive = true;
            this.UpdatePolling();
        }

        public void Passivate()
        {
            Logger.WriteInfo("Passivate.");
            this.isActive = false;
            this.UpdatePolling();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The Disposed check makes a second call return without unsubscribing again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.clipListTimer != null)
                {
                    this.clipListTimer.Dispose();
                }

                if (this.ingestManager != null)
                {
                    this.ingestManager.GetExternalClipListCompleted -= this.OnIngestManagerGetExternalClipListCompleted;
                    this.ingestManager.GetNasTransferDestPathConfigCompleted -= this.OnIngestManagerGetNasTransferDestPathConfigCompleted;
                    this.ingestManager.NewFolderCompleted -= this.OnIngestManagerNewFolderCompleted;
                }

                // Each row is disposed, but the rows stay in the collection.
                this.FileInfoCollection.Foreach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void UpdatePolling()
        {
            // The timer is started only from the Stop state, so a timer in any other state is left
            // alone. If any condition fails, the timer is stopped.
            if (this.isActive && this.isPollingActive && ServerConnectionManager.GetInstance().IsConnected(this.ServerId))
            {
                if (this.clipListTimer.Status == PollingTimerStatus.Stop)
                {
                    this.clipListTimer.Run();
                }
            }
            else
            {
                this.clipListTimer.Stop();
            }
        }

        /// <summary>
        /// 表示中のフォルダの一覧を要求します。NASはURM表現のパスに変換して要求します。
        /// </summary>
        private void RequestClipList()
        {
            var path = this.CurrentDirectory;
            // Nothing is requested when no folder is shown or the server is not connected.
            if (string.IsNullOrEmpty(path) || !ServerConnectionManager.GetInstance().IsConnected(this.ServerId))
            {
                return;
            }

            if (this.currentMediaType == ExternalMediaType.NAS)
            {
                // With no configuration yet, only the configuration is requested; its handler
                // calls RequestClipList again on first arrival.
                if (this.NasConfigInfoList == null)
                {
                    // NAS情報の取得完了後に再要求する
                    this.ingestManager.GetNasTransferDestPathConfigAsync(this.ServerId);
                    return;
                }

                // A failed conversion is logged, and no request is sent.
                try
                {
                    path = UrmNasConfigUtil.ConvertUiPathToUrmPath(path, this.NasConfigInfoList);
                }
                catch (Exception ex)
                {
                    Logger.WriteWarn("Convert NAS path failed. path={0}, exception={1}", path, ex.Message);
                    return;
                }
            }

            this.ingestManager.GetExternalClipListAsync(this.ServerId, path);
        }

        /// <summary>
        /// Does the same conversion as RequestClipList but lets exceptions reach the caller. A
        /// non-NAS medium, or a NAS with no configuration yet, returns the path unchanged.
        /// </summary>
        private string ToUrmPath(string uiPath)
        {
            if (this.currentMediaType == ExternalMediaType.NAS && this.NasConfigInfoList != null)
            {
                return UrmNasConfigUtil.ConvertUiPathToUrmPath(uiPath, this.NasConfigInfoList);
            }
            return uiPath;
        }

        private void OnIngestManagerGetNasTransferDestPathConfigCompleted(object sender, GetNasTransferDestPathConfigCompletedEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId || e.ConfigList == null)
            {
                return;
            }

            // Only the first configuration triggers a new request; later ones only replace the
            // list.
            bool isFirst = this.NasConfigInfoList == null;
            this.NasConfigInfoList = e.ConfigList;
            if (isFirst && this.currentMediaType == ExternalMediaType.NAS)
            {
                this.RequestClipList();
            }
        }

        private void OnIngestManagerGetExternalClipListCompleted(object sender, GetExternalClipListCompletedEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            string requested;
            try
            {
                // The current folder is converted the same way as in the request, so an answer for
                // a folder that is no longer shown does not match and is dropped. A failed
                // conversion drops the answer too.
                requested = this.ToUrmPath(this.CurrentDirectory);
            }
            catch
            {
                return;
            }

            if (e.DirectoryPath != requested)
            {
                return;
            }

            // On failure the existing rows stay and the failure is logged.
            if (e.Exception != null || e.ClipList == null)
            {
                Logger.WriteWarn("GetExternalClipList failed. path={0}", e.DirectoryPath);
                return;
            }

            // Only directories and files become rows; entries of any other type are left out.
            var list = e.ClipList
                .Where(x => x.Type == FileInfoType.Directory || x.Type == FileInfoType.File)
                .Select(ListControlHelper.CreateFileInfo)
                .ToList();

            this.ExecuteUIThreadAction(() =>
            {
                // The old rows are disposed, so the selection is restored by name on the new rows;
                // if that name is gone, SelectedItem becomes null.
                var selectedName = this.SelectedItem != null ? this.SelectedItem.Name : null;
                this.ClearFileInfoCollection();
                list.Foreach(x => this.FileInfoCollection.Add(x));
                this.SelectedItem = list.FirstOrDefault(x => x.Name == selectedName);
            });

            // Schedules the next poll after an answer, only while the timer is in the Run state.
            if (this.clipListTimer.Status == PollingTimerStatus.Run)
            {
                this.clipListTimer.RunDelay();
            }
        }

        private void ClearFileInfoCollection()
        {
            ListControlHelper.ClearAndDispose(this.FileInfoCollection);
        }

        private void RefreshAction()
        {
            Logger.WriteOperation("Clicked UrmMediaList Refresh.");
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            this.RequestClipList();
            // Raises Refreshed with the current folder so the tree can update as well.
            this.Refreshed?.Invoke(this, new SelectedMediaChangedEventArg(this.CurrentDirectory));
        }

        private void ItemDoubleClickAction(FileInfoViewModel item)
        {
            if (item == null || item.Type != FileSystemType.Directory || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            // Appends the child name to the UI path with "/"; the listener decides whether to open
            // that folder.
            var path = this.CurrentDirectory + "/" + item.Name;
            Logger.WriteOperation("DoubleClicked folder: {0}", path);
            this.ItemDoubleClicked?.Invoke(this, new SelectedMediaChangedEventArg(path));
        }

        private void NewFolderConfirmAction()
        {
            Logger.WriteOperation("Clicked UrmMediaList NewFolder.");
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            // The folder is captured before the dialog opens, so the new folder goes where the
            // command was given even if the shown folder changes meanwhile.
            var directory = this.CurrentDirectory;
            this.NewFolderMessenger.Raise(new Message(string.Empty), m =>
            {
                var name = m.Response as string;
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                // Same checker as the text dialog's UrmMediaCreateFolder type; when it gives no
                // message, the generic new-folder error is shown instead.
                var checker = new UrmMediaFolderNameChecker();
                if (!checker.IsValidName(name))
                {
                    this.RaiseErrorMessenger(checker.ErrorMessages != null && checker.ErrorMessages.Any() ? checker.ErrorMessages.First() : XmlResources.GetXmlResources().NewFolderErrorMessage);
                    return;
                }

                // Exact, case-sensitive comparison against the rows currently shown.
                if (this.FileInfoCollection.Any(x => x.Name == name))
                {
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().MediaListNewFolderOrverWriteErrorMessage);
                    return;
                }

                try
                {
                    // A failed NAS conversion goes to the catch and shows the generic new-folder
                    // error.
                    var path = this.ToUrmPath(directory + "/" + name);
                    Logger.WriteOperation("Create folder: {0}", path);
                    this.ingestManager.NewFolderAsync(this.ServerId, path);
                }
                catch (Exception ex)
                {
                    Logger.WriteWarn(ex.Message);
                    this.RaiseErrorMessenger(XmlResources.GetXmlResources().NewFolderErrorMessage);
                }
            });
        }

        private void OnIngestManagerNewFolderCompleted(object sender, NewFolderCompletedEventArgs e)
        {
            if (e == null || e.ServerId != this.ServerId || string.IsNullOrEmpty(this.CurrentDirectory))
            {
                return;
            }

            // A failed creation shows the generic error and does not reload.
            if (e.Exception != null)
            {
                this.RaiseErrorMessenger(XmlResources.GetXmlResources().NewFolderErrorMessage);
                return;
            }

            // After a successful creation, reloads the folder and raises Refreshed so the tree
            // shows the new folder.
            this.RequestClipList();
            this.Refreshed?.Invoke(this, new SelectedMediaChangedEventArg(this.CurrentDirectory));
        }

        private void RaiseErrorMessenger(string message)
        {
            // The message goes through ExecuteUIThreadAction because this is also called from
            // manager events.
            this.ExecuteUIThreadAction(() =>
            {
                this.ErrorMessenger.Raise(new Message(message), m => { });
            });
        }

        #endregion
    }
}
