/*
 * View model of the transfer job list: one row (TransferJobListItemViewModel) per file of each
 * transfer job (server to a destination) and retrieve job (a local file to a server) that the
 * IngestManager reports. Refresh asks for the list and GetTransferJobListCompleted merges the
 * answer into the rows. TransferCommand retries the selected failed jobs: TransferRetryMessenger
 * opens the retry dialog with the job's data and its reply gives the new destination path (a
 * transfer) or the server to retrieve into (a retrieve), which goes to RegisterTransferJobAsync or
 * RegisterRetrieveJobAsync as a retry of that job. CancelTransferCommand cancels the selected
 * waiting or running jobs. Sorting by column goes through ISorterViewModel, and the selection
 * through ISelectorViewModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using RecControl.Behaviors;
using RecControl.Comparer;
using RecControl.Comparer.TransferJob;
using RecControl.MVVM;
using RecControl.Utilitys;
using Utility;
using IngestTransferStatus = Ingest.MWA.TransferStatus;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 転送ジョブ一覧のViewModel
    /// </summary>
    public class TransferJobListControlViewModel : ViewModelBase, ISorterViewModel<TransferJobListItemViewModel>, ISelectorViewModel
    {
        #region Fields

        /// <summary>
        /// Answers list requests through GetTransferJobListCompleted and takes the retry and cancel
        /// registrations; Dispose unsubscribes from it and sets it to null.
        /// </summary>
        private IngestManager ingestManager;

        /// <summary>行のキー（ジョブID,インデックス）ごとの最新のジョブ情報</summary>
        private Dictionary<string, TransferJobInfo> jobInfoDictionary = new Dictionary<string, TransferJobInfo>();

        /// <summary>
        /// Backs IsLoading; only Refresh sets it, and only before the first answer; every completed
        /// answer clears it.
        /// </summary>
        private bool isLoading;
        /// <summary>一覧を一度受け取ったかどうか（取得中の表示は初回の取得だけ）</summary>
        private bool isLoaded;
        /// <summary>
        /// Each command is created on the first read of its property and reused after that.
        /// </summary>
        private Command refreshCommand;
        private Command transferCommand;
        private Command cancelTransferCommand;

        #endregion

        #region Construction

        /// <summary>
        /// Creates empty row and selection collections and the retry messenger, then subscribes to
        /// the manager; no list is requested until Refresh is called.
        /// </summary>
        public TransferJobListControlViewModel(IngestManager ingestManager)
        {
            this.ingestManager = ingestManager;
            this.TransferJobInfoCollection = new ObservableCollection<TransferJobListItemViewModel>();
            this.SelectedTransferJobInfoCollection = new ObservableCollection<TransferJobListItemViewModel>();
            this.TransferRetryMessenger = new Messenger();

            // The handler stays attached to the manager until Dispose removes it.
            this.ingestManager.GetTransferJobListCompleted += this.OnIngestManagerGetTransferJobListCompleted;
        }

        #endregion

        #region Events

        /// <summary>
        /// 一覧の更新が完了した時に起こるイベント
        /// </summary>
        public event EventHandler Refreshed;

        #endregion

        #region Properties

        /// <summary>転送ジョブ一覧</summary>
        public ObservableCollection<TransferJobListItemViewModel> TransferJobInfoCollection { get; private set; }

        /// <summary>選択中の転送ジョブ</summary>
        public ObservableCollection<TransferJobListItemViewModel> SelectedTransferJobInfoCollection { get; private set; }

        /// <summary>再転送ダイアログ（TransferRetryDialogAction）を開くメッセンジャー</summary>
        public Messenger TransferRetryMessenger { get; private set; }

        /// <summary>初回の一覧の取得中かどうか</summary>
        public bool IsLoading
        {
            get { return this.isLoading; }
            // Notifies only on a real change, so repeated writes of the same value raise nothing.
            set { if (value != this.isLoading) { this.isLoading = value; this.NotifyPropertyChanged("IsLoading"); } }
        }

        /// <summary>更新</summary>
        public Command RefreshCommand
        {
            get { return this.refreshCommand ?? (this.refreshCommand = new Command(this.RefreshAction)); }
        }

        /// <summary>再転送</summary>
        public Command TransferCommand
        {
            get { return this.transferCommand ?? (this.transferCommand = new Command(this.TransferAction)); }
        }

        /// <summary>転送中止</summary>
        public Command CancelTransferCommand
        {
            get { return this.cancelTransferCommand ?? (this.cancelTransferCommand = new Command(this.CancelTransferAction)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 転送ジョブ一覧の取得を要求する
        /// </summary>
        public void Refresh()
        {
            // The loading indicator shows only until the first answer arrives; later refreshes,
            // such as the list dialog's polling, update the rows without it.
            if (!this.isLoaded)
            {
                this.ExecuteUIThreadAction(() => this.IsLoading = true);
            }
            // Only sends the request; the rows change later, in
            // OnIngestManagerGetTransferJobListCompleted.
            this.ingestManager.GetTransferJobListAsync();
        }

        /// <summary>
        /// Gives the sorter the row collection itself, the same one bound to the view.
        /// </summary>
        public ObservableCollection<TransferJobListItemViewModel> GetSortItem()
        {
            return this.TransferJobInfoCollection;
        }

        /// <summary>
        /// Maps a column name to its sorter. A name that does not parse as TransferJobListColumns,
        /// or a column with no case here, gives null. Example: "DestPath" with Descending gives a
        /// DestPathColumnSorter built with Descending.
        /// </summary>
        public ColumnSorterBase<TransferJobListItemViewModel> GetColumnSorter(string columnName, ListSortDirection direction)
        {
            TransferJobListColumns column;
            // Enum.TryParse without the ignoreCase argument is case-sensitive, so the name must
            // match the enum member exactly.
            if (!Enum.TryParse(columnName, out column))
            {
                return null;
            }

            switch (column)
            {
                case TransferJobListColumns.FileName:
                    return new FileNameColumnSorter(direction);
                case TransferJobListColumns.ServerName:
                    return new ServerNameColumnSorter(direction);
                case TransferJobListColumns.DestPath:
                    return new DestPathColumnSorter(direction);
                case TransferJobListColumns.StatusString:
                    return new StatusColumnSorter(direction);
                case TransferJobListColumns.ProgressItem:
                    return new ProgressColumnSorter(direction);
                case TransferJobListColumns.CreateTime:
                    return new CreateTimeColumnSorter(direction);
                case TransferJobListColumns.StartTime:
                    return new StartTimeColumnSorter(direction);
                case TransferJobListColumns.EndTime:
                    return new EndTimeColumnSorter(direction);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns every member of TransferJobListColumns, including any for which GetColumnSorter
        /// returns null.
        /// </summary>
        public Array GetColumns()
        {
            return Enum.GetValues(typeof(TransferJobListColumns));
        }

        /// <summary>
        /// SelectedTransferJobInfoCollection holds the selection that TransferAction and
        /// CancelTransferAction act on.
        /// </summary>
        public void ChangeSelection(object itemObj)
        {
            ListControlHelper.ChangeSelection(this.SelectedTransferJobInfoCollection, itemObj);
        }

        public void SetSelectedItems(IList items)
        {
            ListControlHelper.SetSelectedItems(this.SelectedTransferJobInfoCollection, items);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The null check means a second call does not unsubscribe again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.ingestManager != null)
            {
                this.ingestManager.GetTransferJobListCompleted -= this.OnIngestManagerGetTransferJobListCompleted;
                // A null manager marks the unsubscribe as done.
                this.ingestManager = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void RefreshAction()
        {
            Logger.WriteOperation("Clicked JobList Refresh.");
            this.Refresh();
        }

        /// <summary>
        /// 一覧取得完了時の処理
        /// </summary>
        private void OnIngestManagerGetTransferJobListCompleted(object sender, Ingest.MWA.GetTransferJobListCompletedEventArgs e)
        {
            // A null argument or null list is treated as an empty list, and the merge then removes
            // every row.
            var list = (e != null && e.TransferJobList != null) ? e.TransferJobList : new List<TransferJobInfo>();
            // The merge changes collections bound to the view, so it runs through
            // ExecuteUIThreadAction.
            this.ExecuteUIThreadAction(() =>
            {
                // An answer that comes in after Dispose is dropped.
                if (this.Disposed)
                {
                    return;
                }
                this.UpdateCollection(list);
                // Set after the first answer, so later Refresh calls no longer show the loading
                // indicator.
                this.isLoaded = true;
                this.IsLoading = false;
                // Raised only after the rows are merged; the list dialog uses it to schedule its
                // next poll.
                this.Refreshed?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// 取得したジョブ情報を一覧に反映する（既存行は更新、新しい行は追加、なくなった行は削除）
        /// </summary>
        private void UpdateCollection(List<TransferJobInfo> list)
        {
            // Rows are keyed by job ID and file index together, because one job can hold several
            // files. If the answer repeats a key, its last entry wins.
            var newDictionary = new Dictionary<string, TransferJobInfo>();
            foreach (var info in list)
            {
                newDictionary[ToKey(info.Id, info.Index)] = info;
            }

            // ToList takes the stale rows first, because an ObservableCollection cannot be changed
            // while it is being enumerated. Each stale row also leaves the selection and is
            // disposed.
            foreach (var item in this.TransferJobInfoCollection.Where(x => !newDictionary.ContainsKey(ToKey(x.ID, x.Index))).ToList())
            {
                this.TransferJobInfoCollection.Remove(item);
                this.SelectedTransferJobInfoCollection.Remove(item);
                item.Dispose();
            }

            // Rows whose key is still present are updated in place, so the same objects stay in
            // the view and in the selection. Rows with new keys are appended at the end of the
            // collection.
            foreach (var pair in newDictionary)
            {
                // Finds the row by a linear search of the collection, once for each key of the
                // answer.
                var item = this.TransferJobInfoCollection.FirstOrDefault(x => ToKey(x.ID, x.Index) == pair.Key);
                if (item == null)
                {
                    item = new TransferJobListItemViewModel();
                    SetItem(item, pair.Value);
                    this.TransferJobInfoCollection.Add(item);
                }
                else
                {
                    SetItem(item, pair.Value);
                }
            }

            // Replaced as a whole, so TransferAction looks up job info from the latest answer
            // only.
            this.jobInfoDictionary = newDictionary;
        }

        /// <summary>
        /// 行にジョブ情報を設定する
        /// </summary>
        private static void SetItem(TransferJobListItemViewModel item, TransferJobInfo info)
        {
            // Called for both new and existing rows, so these fields always match the latest
            // answer.
            item.ID = info.Id;
            item.Index = info.Index;
            // 退避ジョブの転送元はローカルのフルパス
            item.FileName = IsRetrieveJob(info) ? Path.GetFileName(info.Src) : info.SrcFileName;
            // Server ID, name and location come from the job's ServerInfo.
            item.ServerId = info.ServerInfo.ServerId;
            item.ServerName = info.ServerInfo.GetName();
            item.LocationName = info.ServerInfo.LocationName;
            item.InputDest = info.InputDest;
            item.DestPath = info.Dest;
            item.TemplateName = info.TemplateName;
            item.CreateTime = info.CreateTime;
            item.StartTime = info.StartTime;
            item.EndTime = info.EndTime;
            item.UpdateTime = info.UpdateTime;
            item.ErrorCode = info.ErrorCode;
            item.CcuErrorMessage = info.ErrorMessage;
            item.Partial = info.Partial;
            item.StartFrameCount = info.StartFrameCount;
            item.Duration = info.Duration;
            item.PartialTCString = info.PartialTCString;
            // Several MWA states collapse into one list state; see ToTransferJobStatus.
            item.Status = ToTransferJobStatus(info.Status);
            // Also passes whether this is a retrieve job, together with the progress figures.
            item.SetProgressItem(info.Progress, info.WrittenBytes, info.TotalBytes, IsRetrieveJob(info));
        }

        /// <summary>
        /// 選択中の失敗したジョブを再転送する
        /// </summary>
        private void TransferAction()
        {
            Logger.WriteOperation("Clicked JobList ReTransfer.");
            // Only selected rows in the Error state are retried; other selected rows are ignored.
            var targets = this.SelectedTransferJobInfoCollection.Where(x => x.Status == TransferJobStatus.Error).ToList();
            foreach (var item in targets)
            {
                TransferJobInfo info;
                // Uses the job info stored from the last answer; a row whose key is not found
                // there is skipped.
                if (!this.jobInfoDictionary.TryGetValue(ToKey(item.ID, item.Index), out info))
                {
                    continue;
                }

                // A retrieve job needs the source path from the job info, while a transfer job
                // needs only the row's fields.
                if (IsRetrieveJob(info))
                {
                    this.RetryRetrieveJob(item, info);
                }
                else
                {
                    this.RetryTransferJob(item);
                }
            }

            // One refresh is requested when at least one selected row was in the Error state.
            if (targets.Any())
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// 転送ジョブ（サーバーから転送先へ）を、転送先を選び直して再転送する
        /// </summary>
        private void RetryTransferJob(TransferJobListItemViewModel item)
        {
            // These keys are what the retry dialog reads. "isArchived" is true here and false in
            // RetryRetrieveJob's body, and the row's input destination goes as "oldDstPath".
            var body = new Dictionary<string, object>
            {
                { "isArchived", true },
                { "oldDstPath", item.InputDest },
                { "serverId", item.ServerId },
                { "partial", item.Partial },
                { "partialTCString", item.PartialTCString },
            };

            // The callback receives the dialog's reply; a null, empty or non-string Response
            // registers nothing.
            this.TransferRetryMessenger.Raise(new Message(body), m =>
            {
                var dstPath = m.Response as string;
                if (string.IsNullOrEmpty(dstPath))
                {
                    return;
                }

                Logger.WriteOperation("Retry transfer job: {0}, file: {1}, dst: {2}", item.ID, item.FileName, dstPath);
                // Registers the same single file from the same server to the chosen path, keeps
                // the partial range and the input destination, and passes the old job ID with true
                // so the job is registered as a retry of that job.
                this.ingestManager.RegisterTransferJobAsync(item.ServerId, new List<string> { item.FileName }, dstPath,
                    item.Partial, item.StartFrameCount, item.Duration, item.PartialTCString, item.InputDest, item.ID, true);
            });
        }

        /// <summary>
        /// 退避ジョブ（ローカルファイルからサーバーへ）を、退避先のサーバーを選び直して再実行する
        /// </summary>
        private void RetryRetrieveJob(TransferJobListItemViewModel item, TransferJobInfo info)
        {
            // The failed job's server is shown as the current destination, formatted as "name
            // (host)".
            var serverInfo = info.ServerInfo;
            // serverInfoList offers only cached servers whose Removed flag is false.
            var body = new Dictionary<string, object>
            {
                { "isArchived", false },
                { "fileName", item.FileName },
                { "destServer", string.Format("{0} ({1})", serverInfo.GetName(), serverInfo.ControlConnectionInfo.Host) },
                { "serverId", item.ServerId.ToString() },
                { "serverInfoList", this.ingestManager.GetCachedServerInfoList().Where(x => !x.Removed).ToList() },
            };

            this.TransferRetryMessenger.Raise(new Message(body), m =>
            {
                int serverId;
                // The reply must parse as an integer server ID; null or any other text cancels the
                // retry. Example: "3" registers the retrieve into server 3.
                if (!int.TryParse(m.Response as string, out serverId))
                {
                    return;
                }

                // The stored local source is split into folder and file name, and the intermediate
                // file path is derived from that folder.
                string srcDir = Path.GetDirectoryName(info.Src);
                string fileName = Path.GetFileName(info.Src);
                Logger.WriteOperation("Retry retrieve job: {0}, file: {1}, serverId: {2}", item.ID, fileName, serverId);
                this.ingestManager.RegisterRetrieveJobAsync(serverId, new List<string> { fileName }, srcDir, true, item.ID,
                    TransferHelper.GetIntermediateFilePath(srcDir));
            });
        }

        /// <summary>
        /// 選択中の待機中・転送中のジョブを中止する
        /// </summary>
        private void CancelTransferAction()
        {
            Logger.WriteOperation("Clicked JobList TransferCancel.");
            // Rows of the same job on the same server collapse into one cancel request, because
            // Distinct compares anonymous types by value. Example: three selected files of one
            // running job send one cancel.
            var targets = this.SelectedTransferJobInfoCollection
                .Where(x => x.Status == TransferJobStatus.InProgress || x.Status == TransferJobStatus.Waiting)
                .Select(x => new { x.ID, x.ServerId })
                .Distinct()
                .ToList();

            foreach (var target in targets)
            {
                Logger.WriteOperation("Cancel transfer job: {0}, serverId: {1}", target.ID, target.ServerId);
                // CCU系の機種はゲートウェイ側で中止する
                if (ServerModelUtil.IsUrm(this.ingestManager.GetServerModel(target.ServerId)))
                {
                    // URM models cancel through the call that takes the server ID; other models
                    // cancel by job ID alone, asynchronously.
                    this.ingestManager.CancelTransferJob(target.ServerId, target.ID);
                }
                else
                {
                    this.ingestManager.CancelTransferJobAsync(target.ID);
                }
            }

            // One refresh is requested when at least one selected row was waiting or in progress.
            if (targets.Any())
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// 退避ジョブ（ローカルからサーバーへ）かどうか
        /// </summary>
        private static bool IsRetrieveJob(TransferJobInfo info)
        {
            // A job counts as a retrieve job when its template name appears, slash-delimited,
            // inside RegisterRetrieveApi; an empty template name never matches. Example: the
            // template "ab" matches "/ab/" but not "/abc/".
            return !string.IsNullOrEmpty(info.TemplateName)
                && Ingest.MWA.TransferJobManager.RegisterRetrieveApi.Contains("/" + info.TemplateName + "/");
        }

        /// <summary>
        /// MWAの転送状態を一覧の状態に変換する
        /// </summary>
        private static TransferJobStatus ToTransferJobStatus(IngestTransferStatus status)
        {
            // The retrieve variants of in-progress, cancelling and error map to the same list
            // states as the transfer ones. Queued and Ready both become Waiting, Completed and
            // ManualCompleted both become Completed, and any other value becomes None.
            switch (status)
            {
                case IngestTransferStatus.Queued:
                case IngestTransferStatus.Ready:
                    return TransferJobStatus.Waiting;
                case IngestTransferStatus.InProgress:
                case IngestTransferStatus.InProgress_Retrieve:
                    return TransferJobStatus.InProgress;
                case IngestTransferStatus.Cancelling:
                case IngestTransferStatus.Cancelling_Retrieve:
                    return TransferJobStatus.Cancelling;
                case IngestTransferStatus.Completed:
                case IngestTransferStatus.ManualCompleted:
                    return TransferJobStatus.Completed;
                case IngestTransferStatus.Cancelled:
                    return TransferJobStatus.Cancelled;
                case IngestTransferStatus.Error:
                case IngestTransferStatus.Error_Retrieve:
                    return TransferJobStatus.Error;
                default:
                    return TransferJobStatus.None;
            }
        }

        /// <summary>
        /// Builds the "ID,index" key used by the rows and by jobInfoDictionary. Example: job "A"
        /// with file index 2 gives "A,2".
        /// </summary>
        private static string ToKey(string id, int index)
        {
            return id + "," + index;
        }

        #endregion
    }
}
