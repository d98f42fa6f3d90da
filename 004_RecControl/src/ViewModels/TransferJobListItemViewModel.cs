/*
 * Presents one transfer job as a list row: identity, paths, status, times, error text and a
 * progress item. Callers set the job properties and push progress through SetProgressItem.
 * SetProgressItem fills missing values from the last known ones and, when any of them differs,
 * replaces ProgressItem with a new ProgressItemSource built from the job's StartTime, EndTime,
 * UpdateTime and FileName. ProgressItemSource derives percent, speed and remaining time once in
 * its constructor, and orders items with chase items first. The Status and error setters raise
 * notices for the derived StatusString, IsError, IsDisabledItem and ErrorMessage; ErrorMessage
 * resolves codes against XmlResources by reflection.
 */
using System;
using LangResource;
using RecControl.MVVM;
using System.Linq.Expressions;
namespace RecControl.ViewModels
{
    public class TransferJobListItemViewModel : ViewModelBase
    {
        /// <summary>
        /// A snapshot of one progress report. Its figures are computed only in the constructor, so
        /// changes to the job's times do not alter an existing instance.
        /// </summary>
        public class ProgressItemSource : ViewModelBase, IComparable
        {
            /// <summary>
            /// A setProgress of -1 means no percent was supplied. With a file size of zero the item
            /// is a chase item and Progress stays -1. Otherwise percent is transferred size over
            /// file size, truncated: 250 of 1000 gives 25. Any other setProgress is kept as given.
            /// </summary>
            public ProgressItemSource(int setProgress, long setTransferdSize, long setFileSize, DateTime? startTime, DateTime? endTime, string fileName, bool isRetrieve, DateTime? updateTime)
            {
                this.TransferdSize = setTransferdSize;
                this.FileSize = setFileSize;

                if (setProgress == -1 && setFileSize == 0)
                {
                    this.IsChase = true;
                }
                else
                {
                    this.IsChase = false;
                }
                if (setProgress == -1 && setFileSize != 0)
                {
                    this.Progress = (int)(((double)setTransferdSize / (double)setFileSize) * 100);
                }
                else
                {
                    this.Progress = setProgress;
                }
                // Elapsed time runs from startTime to endTime if set, else to updateTime, else to
                // the current clock. With no startTime, speed is 0 and remaining time is -1,
                // meaning unknown.
                if (startTime.HasValue)
                {
                    TimeSpan span;
                    if (endTime != null)
                    {
                        span = (DateTime)endTime - (DateTime)startTime;
                    }
                    else if (updateTime != null)
                    {
                        span = (DateTime)updateTime - (DateTime)startTime;
                    }
                    else
                    {
                        span = DateTime.Now - (DateTime)startTime;
                    }
                    bool isRetrDMY = false;
                    // Applies to retrieve jobs whose name ends in lowercase .mov, because EndsWith
                    // is case-sensitive. Above 50 percent, the transferred size becomes 2T - F:
                    // with F 1000 and T 800 it becomes 600. At 50 percent or below, the item is
                    // flagged so that speed and remaining time are reported as unknown.
                    if (!string.IsNullOrEmpty(fileName) && fileName.EndsWith(".mov") && isRetrieve == true)
                    {
                        if (this.Progress > 50)
                        {
                            this.TransferdSize = (this.TransferdSize * 2) - this.FileSize;
                        }
                        else
                        {
                            isRetrDMY = true;
                        }
                    }

                    // Elapsed time is truncated to whole seconds, so under one second or a
                    // negative span gives speed 0 and remaining -1. Example: T 400 and F 1000 over
                    // 20 seconds gives speed 20 and remaining (1000 - 400) / 20 = 30 seconds.
                    long seconds = (long)span.TotalSeconds;
                    if (seconds > 0 && !isRetrDMY)
                    {
                        this.TransferSpeed = this.TransferdSize / seconds;

                        long second = this.TransferdSize / seconds;
                        // The speed is 0 when fewer units were transferred than seconds elapsed.
                        // Dividing by it would fail, so remaining time is set to -1 instead.
                        if (second > 0)
                        {
                            this.RemainingTime = (int)((this.FileSize - this.TransferdSize) / second);
                        }
                        else
                        {
                            this.RemainingTime = -1;
                        }
                    }
                    else
                    {
                        this.TransferSpeed = 0;
                        this.RemainingTime = -1;
                    }
                    // A reported 100 forces remaining time to 0. The check uses setProgress, not
                    // the computed Progress, and only runs when startTime is present.
                    if (setProgress == 100)
                    {
                        this.RemainingTime = 0;
                    }
                }
                else
                {
                    this.TransferSpeed = 0;
                    this.RemainingTime = -1;
                }
            }

            int progress;
            public int Progress
            {
                set
                {
                    // This setter, like the others in this class, raises a notice only when the
                    // value actually changes.
                    if (value != progress)
                    {
                        progress = value;
                        NotifyPropertyChanged("Progress");
                    }
                }
                get
                {
                    return progress;
                }
            }

            long transferdSize;
            public long TransferdSize
            {
                set
                {
                    if (value != transferdSize)
                    {
                        transferdSize = value;
                        NotifyPropertyChanged("TransferdSize");
                    }
                }
                get
                {
                    return transferdSize;
                }
            }

            bool isChase;
            public bool IsChase
            {
                set
                {
                    if (value != isChase)
                    {
                        isChase = value;
                        NotifyPropertyChanged("IsChase");
                    }
                }
                get
                {
                    return isChase;
                }
            }

            private long fileSize;
            public long FileSize
            {
                set
                {
                    if (value != fileSize)
                    {
                        fileSize = value;
                        NotifyPropertyChanged("FileSize");
                    }
                }
                get
                {
                    return fileSize;
                }
            }

            private long transferSpeed;
            public long TransferSpeed
            {
                set
                {
                    if (value != transferSpeed)
                    {
                        transferSpeed = value;
                        NotifyPropertyChanged("TransferSpeed");
                    }
                }
                get
                {
                    return transferSpeed;
                }
            }

            private int remainingTime;
            public int RemainingTime
            {
                set
                {
                    if (value != remainingTime)
                    {
                        remainingTime = value;
                        NotifyPropertyChanged("RemainingTime");
                    }
                }
                get
                {
                    return remainingTime;
                }
            }

            #region IComparable メンバ

            public int CompareTo(object source)
            {
                // Any argument that is not a ProgressItemSource becomes null and compares as
                // equal, returning 0.
                return this.CompareTo(source as ProgressItemSource);
            }

            public int CompareTo(RecControl.ViewModels.TransferJobListItemViewModel.ProgressItemSource source)
            {
                // A null source counts as equal.
                if (null == source)
                {
                    return 0;
                }

                int result = 0;
                // Two chase items are ordered by transferred size. A chase item sorts before a
                // non-chase one. Two non-chase items are ordered by Progress.
                if (this.IsChase == true && source.IsChase == true)
                {
                    result = this.TransferdSize.CompareTo(source.TransferdSize);
                }
                else if (this.IsChase == true)
                {
                    result = -1;
                }
                else if (source.IsChase == true)
                {
                    result = 1;
                }
                else
                {
                    result = this.Progress.CompareTo(source.Progress);
                }
                return result;
            }

            #endregion
        }
        /// <summary>
        /// The starting item has all zeros and no start time, giving progress 0, speed 0 and
        /// remaining -1.
        /// </summary>
        private ProgressItemSource progressItemSource = new ProgressItemSource(0, 0, 0, null, null, null, false, null);
        /// <summary>
        /// Keeps the raw transferred size last passed in. This can differ from
        /// ProgressItem.TransferdSize after the .mov adjustment; falling back to ProgressItem's
        /// value would feed the adjusted figure back in.
        /// </summary>
        private long lastTransferdSize;

        #region メンバ変数
        private string id;
        private string fileName;
        private string serverName;
        private string destPath;
        private TransferJobStatus status;
        private DateTime createTime;
        private DateTime? startTime;
        private DateTime? endTime;
        private DateTime? updateTime;
        private string errorCode;
        private string ccuErrorMessage;
        private string templateName;
        #endregion メンバ変数

        #region パブリックプロパティ
        /// <summary>
        /// 表示順序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 入力先
        /// </summary>
        public string InputDest { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public string ID { get { return id; } set { if (value != id) { id = value; NotifyPropertyChanged("ID"); } } }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName { get { return fileName; } set { if (value != fileName) { fileName = value; NotifyPropertyChanged("FileName"); } } }

        /// <summary>
        /// サーバ名
        /// </summary>
        public string ServerName { get { return serverName; } set { if (value != serverName) { serverName = value; NotifyPropertyChanged("ServerName"); } } }

        /// <summary>
        /// 出力先
        /// </summary>
        public string DestPath
        {
            get { return destPath; }
            // Raises its notice on every set, even when the value is unchanged.
            set
            {
                if (value != destPath)
                {
                    destPath = value;
                }
                NotifyPropertyChanged("DestPath");
            }
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public TransferJobStatus Status
        {
            get
            {
                return status;
            }
            // On every set, including an unchanged one, raises notices for StatusString, IsError
            // and IsDisabledItem, which are all derived from status.
            set
            {
                if (value != status)
                {
                    status = value;
                }
                // The lambda form names the property without a string literal.
                RaisePropertyChanged(() => this.StatusString);
                RaisePropertyChanged(() => this.IsError);
                RaisePropertyChanged(() => this.IsDisabledItem);
            }
        }

        /// <summary>
        /// 取込ステータス名称
        /// </summary>
        public string StatusString { get { return ConvertToStatusString(status); } }

        /// <summary>
        /// 進捗バーの変更情報
        /// </summary>
        public ProgressItemSource ProgressItem
        {
            get
            {
                return progressItemSource;
            }
            private set
            {
                if (value != progressItemSource)
                {
                    progressItemSource = value;
                    NotifyPropertyChanged("ProgressItem");
                }
            }
        }

        /// <summary>
        /// ジョブ作成日時
        /// </summary>
        public DateTime CreateTime { get { return createTime; } set { if (value != createTime) { createTime = value; NotifyPropertyChanged("CreateTime"); } } }

        /// <summary>
        /// 取込開始日時
        /// </summary>
        public DateTime? StartTime { get { return startTime; } set { if (value != startTime) { startTime = value; NotifyPropertyChanged("StartTime"); } } }

        /// <summary>
        /// 取込終了日時
        /// </summary>
        public DateTime? EndTime { get { return endTime; } set { if (value != endTime) { endTime = value; NotifyPropertyChanged("EndTime"); } } }

        /// <summary>
        /// ステータス変更日時
        /// </summary>
        public DateTime? UpdateTime { get { return updateTime; } set { if (value != updateTime) { updateTime = value; NotifyPropertyChanged("UpdateTime"); } } }

        /// <summary>
        /// エラーコード
        /// </summary>
        public string ErrorCode { get { return errorCode; } set { if (value != errorCode) { errorCode = value; } RaisePropertyChanged(() => this.ErrorMessage); } }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            // A non-empty CCU message takes precedence over the code lookup. Both the ErrorCode
            // and the CcuErrorMessage setters raise this property's notice.
            get
            {
                if (!string.IsNullOrEmpty(CcuErrorMessage))
                {
                    return CcuErrorMessage;
                }

                return ConvertToErrorMessage(errorCode);
            }
        }

        /// <summary>
        /// CCUが出力したエラーメッセージ
        /// </summary>
        public string CcuErrorMessage
        {
            get
            {
                return ccuErrorMessage;
            }
            set
            {
                if (value != ccuErrorMessage) { ccuErrorMessage = value; }
                RaisePropertyChanged(() => this.ErrorMessage);
            }
        }

        /// <summary>
        /// エラー
        /// </summary>
        public bool IsError
        {
            get
            {
                // HasFlag means any status that includes the Error flag counts as an error.
                return Status.HasFlag(TransferJobStatus.Error);
            }
        }

        /// <summary>
        /// 表示を変更するかどうか
        /// </summary>
        public bool IsDisabledItem
        {
            get
            {
                // Uses exact equality, so only a status that is plain Cancelled or plain Completed
                // matches.
                return Status == TransferJobStatus.Cancelled || Status == TransferJobStatus.Completed;
            }
        }

        /// <summary>
        /// サーバID
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// 入力先の名前
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// テンプレート名
        /// </summary>
        public string TemplateName
        {
            get
            {
                return templateName;
            }
            set
            {
                if (value != templateName)
                {
                    templateName = value;
                    NotifyPropertyChanged("TemplateName");
                }
            }
        }

        /// <summary>
        /// Partial読込かどうか
        /// </summary>
        public bool Partial { get; set; }

        /// <summary>
        /// Partialフレーム数
        /// </summary>
        public int StartFrameCount { get; set; }

        /// <summary>
        /// Partialフレーム間
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// PartialTC
        /// </summary>
        public string PartialTCString { get; set; }
        #endregion パブリックプロパティ

        #region override
        public override string ToString()
        {
            return string.Format("serverId: {0}, fileName: {1}, CreateTime: {2}",
                                ServerId, FileName, CreateTime);
        }
        #endregion override

        #region パブリックメソッド
        public void SetProgressItem(int? progress, long? transferdSize, long? fileSize, bool isRetrieve)
        {
            // A null argument falls back to an earlier value: progress and file size come from the
            // current item, and transferred size comes from lastTransferdSize. Completed forces
            // progress to 100, which then sets remaining time to 0 when StartTime is set.
            int progressTmp = progress ?? ProgressItem.Progress;
            long transferdSizeTmp = transferdSize ?? lastTransferdSize;
            lastTransferdSize = transferdSizeTmp;
            long fileSizeTmp = fileSize ?? ProgressItem.FileSize;
            if (Status == TransferJobStatus.Completed)
            {
                progressTmp = 100;
            }

            // The item is rebuilt only when progress, transferred size or file size differs. A
            // change in the times or in isRetrieve alone keeps the existing item and its computed
            // speed.
            if (this.ProgressItem.Progress != progressTmp
                || this.ProgressItem.TransferdSize != transferdSizeTmp
                || this.ProgressItem.FileSize != fileSizeTmp
            )
            {
                // 以前のProgressItemがたまに残ってしまうため削除する
                var oldProgressItem = this.ProgressItem;

                // The new item is assigned, and its change notice raised, before the old one is
                // disposed.
                this.ProgressItem = new ProgressItemSource(progressTmp, transferdSizeTmp, fileSizeTmp, this.StartTime, this.EndTime, this.FileName, isRetrieve, UpdateTime);

                oldProgressItem.Dispose();
            }
            // Exact equality, so a combined status that merely includes Error is not matched. This
            // runs after any rebuild because the constructor would otherwise overwrite the 0, and
            // it also applies when no rebuild happened.
            if (Status == TransferJobStatus.Cancelled || Status == TransferJobStatus.Error)
            {
                this.ProgressItem.RemainingTime = 0;
            }
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// ステータスの文字列を返却する
        /// </summary>
        /// <param name="transferJobStatus">取込ステータス</param>
        /// <returns>ステータスの文字列</returns>
        private string ConvertToStatusString(TransferJobStatus transferJobStatus)
        {
            // Uses the enum name as the text, except that InProgress is shown as "In-Progress".
            string statusString = transferJobStatus.ToString();
            if (transferJobStatus == TransferJobStatus.InProgress)
            {
                statusString = "In-Progress";
            }

            return statusString;
        }

        /// <summary>
        /// エラーコードに該当するエラーメッセージを返却する
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        /// <returns>エラーメッセージ</returns>
        private string ConvertToErrorMessage(string errorCode)
        {
            string errorMessage = string.Empty;

            // A null or empty code gives an empty message.
            if (string.IsNullOrEmpty(errorCode))
            {
                return errorMessage;
            }

            // Dots are removed to form a property name, for example "A.B" becomes "AB". The name
            // is looked up on the XmlResources instance by reflection and its value is cast to
            // string. A code with no matching property gives Error_Default.
            string key = errorCode.Replace(".", string.Empty);

            XmlResources xmlResources = XmlResources.GetXmlResources();
            System.Reflection.PropertyInfo pi = xmlResources.GetType().GetProperty(key);
            if (pi != null)
            {
                errorMessage = (string)pi.GetValue(xmlResources);
            }
            else
            {
                errorMessage = xmlResources.Error_Default;
            }

            return errorMessage;
        }
        #endregion プライベートメソッド
    }
}
