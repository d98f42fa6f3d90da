/*
 * Backs a dialog that confirms transfer destinations: a main and a sub destination, each with a
 * primary path and a backup path, edited through four SelectPathTextControlViewModel instances.
 * Setting ServerId pushes the id into all four. When OK is clicked, the paths are right-trimmed
 * and validated by rules chosen from the server model that ServerConnectionManager reports for
 * ServerId. On failure, a checker message goes to InputErrorMessage and the dialog stays open. On
 * success, the trimmed values are written back and CloseWindowAction is invoked. Dispose releases
 * the four path view models.
 */
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.Behaviors;
using RecControl.Models;
using RecControl.Models.Checker;
using RecControl.MVVM;
using System;
using System.Linq;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 転送先確認ダイアログのViewModel
    /// </summary>
    public class DestinationConfirmationDialogViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;
        /// <summary>
        /// キャプション
        /// </summary>
        private string caption;
        /// <summary>
        /// OKButtonのContent
        /// </summary>
        private object okbuttonContent;
        /// <summary>
        /// CancelButtonのContent
        /// </summary>
        private object cancelButtonContent;
        /// <summary>
        /// 同時サーバー転送か否か
        /// </summary>
        private bool isSimultaneous;
        /// <summary>
        /// メッセージボックスが表示されるメイン画面のサーバーID
        /// </summary>
        private int serverId;
        /// <summary>
        /// PWS-100(Partial)の転送先設定かどうか
        /// </summary>
        private bool isPWSSeries;
        /// <summary>
        /// エラー確認のメッセンジャー
        /// </summary>
        private Messenger pathErrorConfirmMessenger = null;
        /// <summary>
        /// 入力チェックエラーメッセージ
        /// </summary>
        private string inputErrorMessage;
        /// <summary>
        /// メインパスビューモデル
        /// </summary>
        private SelectPathTextControlViewModel mainPathVM;
        /// <summary>
        /// メインバックアップパスビューモデル
        /// </summary>
        private SelectPathTextControlViewModel mainBackupPathVM;
        /// <summary>
        /// サブパスビューモデル
        /// </summary>
        private SelectPathTextControlViewModel subPathVM;
        /// <summary>
        /// サブバックアップパスビューモデル
        /// </summary>
        private SelectPathTextControlViewModel subBackupPathVM;
        /// <summary>
        /// OKCommand
        /// </summary>
        private Command okcommand;
        /// <summary>
        /// 転送先フォルダ（ファイル）名チェッカー
        /// </summary>
        private TransferFolderNameChecker nameChecker = new TransferFolderNameChecker();
        /// <summary>
        /// URM転送先フォルダ（ファイル）名チェッカー
        /// </summary>
        private CcuTransferFolderNameChecker ccuNameChecker = new CcuTransferFolderNameChecker();

        #endregion

        #region Construction
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DestinationConfirmationDialogViewModel()
        {
            // The four path view models must exist before ServerId is first set, because its
            // setter writes into each of them.
            this.MainPathVM = new SelectPathTextControlViewModel();
            this.MainBackupPathVM = new SelectPathTextControlViewModel();
            this.SubPathVM = new SelectPathTextControlViewModel();
            this.SubBackupPathVM = new SelectPathTextControlViewModel();
        }

        #endregion

        #region Properties
        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set
            {
                if (value != this.message)
                {
                    this.message = value;
                    this.NotifyPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// キャプション
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (value != this.caption)
                {
                    this.caption = value;
                    this.NotifyPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// OKButtonのContent
        /// </summary>
        public object OkButtonContent
        {
            get { return this.okbuttonContent; }
            set
            {
                if (value != this.okbuttonContent)
                {
                    this.okbuttonContent = value;
                    this.NotifyPropertyChanged("OkButtonContent");
                }
            }
        }

        /// <summary>
        /// CancelButtonのContent
        /// </summary>
        public object CancelButtonContent
        {
            get { return this.cancelButtonContent; }
            set
            {
                if (value != this.cancelButtonContent)
                {
                    this.cancelButtonContent = value;
                    this.NotifyPropertyChanged("CancelButtonContent");
                }
            }
        }

        /// <summary>
        /// 同時サーバー転送か否か
        /// </summary>
        public bool IsSimultaneous
        {
            get { return this.isSimultaneous; }
            set
            {
                if (value != this.isSimultaneous)
                {
                    this.isSimultaneous = value;
                    this.NotifyPropertyChanged("IsSimultaneous");
                }
            }
        }

        /// <summary>
        ///インジェストを行うサーバーのId
        /// </summary>
        public int ServerId
        {
            get { return this.serverId; }
            set
            {
                if (value != this.serverId)
                {
                    this.serverId = value;
                    // The id is propagated before the notification, so listeners of ServerId see
                    // the path view models already updated.
                    this.SetServerIdToPathVM(value);
                    this.NotifyPropertyChanged("ServerId");
                }
            }
        }

        /// <summary>
        ///PWS-100(Partial)の設定かどうか
        /// </summary>
        public bool IsPWSSeries
        {
            get { return this.isPWSSeries; }
            set
            {
                if (value != this.isPWSSeries)
                {
                    this.isPWSSeries = value;
                    this.NotifyPropertyChanged("IsPWSSeries");
                }
            }
        }

        /// <summary>
        /// 入力エラーメッセージ
        /// </summary>
        public string InputErrorMessage
        {
            get { return this.inputErrorMessage; }
            set
            {
                if (value != this.inputErrorMessage)
                {
                    this.inputErrorMessage = value;
                    this.NotifyPropertyChanged("InputErrorMessage");
                }
            }
        }

        /// <summary>
        /// エラー確認のメッセンジャー
        /// </summary>
        public Messenger PathErrorConfirmMessenger
        {
            get
            {
                // The Messenger is created on first access and reused afterwards.
                return this.pathErrorConfirmMessenger ?? (this.pathErrorConfirmMessenger = new Messenger());
            }
        }

        /// <summary>
        /// ウインドウを閉じるデリゲートメソッド
        /// </summary>
        public Action CloseWindowAction { get; set; }

        /// <summary>
        /// メインパスビューモデル
        /// </summary>
        public SelectPathTextControlViewModel MainPathVM
        {
            get { return this.mainPathVM; }
            set
            {
                if (this.mainPathVM != value)
                {
                    this.mainPathVM = value;
                    this.NotifyPropertyChanged("MainPathVM");
                }
            }
        }

        /// <summary>
        /// メインバックアップパスビューモデル
        /// </summary>
        public SelectPathTextControlViewModel MainBackupPathVM
        {
            get { return this.mainBackupPathVM; }
            set
            {
                if (this.mainBackupPathVM != value)
                {
                    this.mainBackupPathVM = value;
                    this.NotifyPropertyChanged("MainBackupPathVM");
                }
            }
        }

        /// <summary>
        /// サブパスビューモデル
        /// </summary>
        public SelectPathTextControlViewModel SubPathVM
        {
            get { return this.subPathVM; }
            set
            {
                if (this.subPathVM != value)
                {
                    this.subPathVM = value;
                    this.NotifyPropertyChanged("SubPathVM");
                }
            }
        }

        /// <summary>
        /// サブバックアップパスビューモデル
        /// </summary>
        public SelectPathTextControlViewModel SubBackupPathVM
        {
            get { return this.subBackupPathVM; }
            set
            {
                if (this.subBackupPathVM != value)
                {
                    this.subBackupPathVM = value;
                    this.NotifyPropertyChanged("SubBackupPathVM");
                }
            }
        }

        /// <summary>
        /// OKCommand
        /// </summary>
        public Command OkCommand
        {
            get
            {
                // Created on first read and cached, so bindings always get the same command.
                if (this.okcommand == null) this.okcommand = new Command(this.OkAction);
                return this.okcommand;
            }
        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// ログ出力用の文字列
        /// </summary>
        /// <returns> Main: パスコンテンツ/バックアップパスコンテンツ, Sub: 同左 </returns>
        public override string ToString()
        {
            // A null path view model is rendered as an empty string, so the log line is still
            // built; the output has the form "Main: a/b, Sub: c/d".
            string main = this.MainPathVM != null ? this.MainPathVM.PathContent : string.Empty;
            string mainBackup = this.MainBackupPathVM != null ? this.MainBackupPathVM.PathContent : string.Empty;

            string sub = this.SubPathVM != null ? this.SubPathVM.PathContent : string.Empty; 
            string subBackup = this.SubBackupPathVM != null ? this.SubBackupPathVM.PathContent : string.Empty;
            
            return $"Main: {main}/{mainBackup}, Sub: {sub}/{subBackup}";
        }
        #endregion

        #region protected method

        /// <summary>
        /// 資源を解放します
        /// </summary>
        /// <param name="disposing">マネージ資源、アンマネージ資源の解放要求があるかどうか</param>
        protected override void Dispose(bool disposing)
        {
            // Path view models are released only on a managed dispose, and before the base class
            // runs its own disposal.
            if (disposing)
            {
                this.DisposeViewModel(ref this.mainPathVM);
                this.DisposeViewModel(ref this.mainBackupPathVM);
                this.DisposeViewModel(ref this.subPathVM);
                this.DisposeViewModel(ref this.subBackupPathVM);
            }

            base.Dispose(disposing);
        }
        #endregion

        #region private method

        /// <summary>
        /// OKボタンクリック時
        /// </summary>
        private void OkAction()
        {
            // The log records the paths as entered, before trimming and validation.
            Logger.WriteOperation("Clicked DestinationConfirmation Dialog OK. {0}", this.ToString());
            // CloseWindowAction must be assigned by whoever creates this view model; it is called
            // only when every check passes, otherwise the dialog stays open and shows
            // InputErrorMessage.
            if (this.CheckInputValue()) this.CloseWindowAction();
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckInputValue()
        {
            // The model of the server identified by ServerId chooses which rule set below is
            // applied.
            ServerModel serverModel = ServerConnectionManager.GetInstance().GetServerModel(this.ServerId);
            switch (serverModel)
            {
                // For these three models only the main and sub primary paths are checked, with the
                // CCU checker; backup paths are neither validated nor rewritten.
                case ServerModel.HDCU3500:
                case ServerModel.HDCU5500:
                case ServerModel.HDCU5000:
                    string mainPath = this.TrimTransferDestination(this.MainPathVM.PathContent);
                    string subPath = this.TrimTransferDestination(this.subPathVM.PathContent);

                    // Both checks run before the combined test, so if both fail, the sub path's
                    // message overwrites the main path's message in InputErrorMessage.
                    bool isValidMain = this.CheckValidUrmTransferDestination(mainPath);
                    bool isValidSub = this.CheckValidUrmTransferDestination(subPath);
                    if (isValidMain && isValidSub)
                    {
                        // Write-back is skipped for a null original, so a path that was never
                        // entered stays null instead of becoming an empty string.
                        if (this.MainPathVM.PathContent != null)
                        {
                            this.MainPathVM.PathContent = mainPath;
                        }
                        if (this.SubPathVM.PathContent != null)
                        {
                            this.SubPathVM.PathContent = subPath;
                        }
                    }
                    return isValidMain && isValidSub;
                default:
                    break;
            }

            // For all other models, validation runs in two stages joined with &&, so the first
            // failing check supplies the only error message shown.
            bool isValid = false;

            string mainPrimaryPath = this.TrimTransferDestination(this.MainPathVM.PathContent);
            string mainBackupPath = this.TrimTransferDestination(this.MainBackupPathVM.PathContent);
            string subPrimaryPath = this.TrimTransferDestination(this.SubPathVM.PathContent);
            string subBackupPath = this.TrimTransferDestination(this.SubBackupPathVM.PathContent);

            // The first stage checks each primary/backup pair together through IsValidPaths, the
            // main pair before the sub pair.
            isValid = this.CheckPrimaryDestination(mainPrimaryPath, mainBackupPath) && this.CheckPrimaryDestination(subPrimaryPath, subBackupPath);

            if (isValid)
            {
                // The second stage checks each name on its own; empty paths pass this stage
                // because CheckValidTransferDestination skips them.
                isValid = this.CheckValidTransferDestination(mainPrimaryPath) &&
                    this.CheckValidTransferDestination(mainBackupPath) &&
                    this.CheckValidTransferDestination(subPrimaryPath) &&
                    this.CheckValidTransferDestination(subBackupPath);
            }

            if (isValid)
            {
                // As in the CCU branch, only paths that were non-null are replaced with their
                // trimmed form.
                if (this.MainPathVM.PathContent != null)
                {
                    this.MainPathVM.PathContent = mainPrimaryPath;
                }
                if (this.MainBackupPathVM.PathContent != null)
                {
                    this.MainBackupPathVM.PathContent = mainBackupPath;
                }
                if (this.SubPathVM.PathContent != null)
                {
                    this.SubPathVM.PathContent = subPrimaryPath;
                }
                if (this.SubBackupPathVM.PathContent != null)
                {
                    this.SubBackupPathVM.PathContent = subBackupPath;
                }
            }

            return isValid;
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <param name="destinationPath">転送先ファイルパス</param>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckValidTransferDestination(string destinationPath)
        {
            // A null or empty path counts as valid here; only non-empty names reach IsValidName.
            if (!string.IsNullOrEmpty(destinationPath) && !this.nameChecker.IsValidName(destinationPath))
            {
                // Takes the checker's first message; FirstOrDefault yields null if the checker
                // listed none.
                this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                return false;
            }
            return true;
        }

        /// <summary>
        /// URM用の入力値チェック
        /// </summary>
        /// <param name="destinationPath">転送先ファイルパス</param>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckValidUrmTransferDestination(string destinationPath)
        {
            // Same rule as CheckValidTransferDestination, using the CCU-specific checker and its
            // messages.
            if (!string.IsNullOrEmpty(destinationPath) && !ccuNameChecker.IsValidName(destinationPath))
            {
                this.InputErrorMessage = ccuNameChecker.ErrorMessages.FirstOrDefault();
                return false;
            }
            return true;
        }

        /// <summary>
        /// プライマリー転送先の入力値チェック
        /// </summary>
        /// <param name="destinationPrimaryPath">転送先ファイルプライマリーパス</param>
        /// <param name="destinationBackupPath">転送先ファイルバックアップパス</param>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckPrimaryDestination(string destinationPrimaryPath, string destinationBackupPath)
        {
            // Unlike the single-name checks, the pair is passed to the checker even when empty, so
            // the checker decides whether an empty primary or backup is acceptable.
            if (!this.nameChecker.IsValidPaths(destinationPrimaryPath, destinationBackupPath))
            {
                this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 転送先の文字列の右トリム
        /// </summary>
        /// <param name="path">転送先</param>
        /// <returns>右トリム後の転送先</returns>
        private string TrimTransferDestination(string path)
        {
            // Null and empty input both become an empty string; only trailing whitespace is
            // removed, so "  Clips  " becomes "  Clips".
            string destPath = string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                destPath = path.TrimEnd();
            }
            return destPath;
        }

        /// <summary>
        /// ViewModelにサーバーIdを指定
        /// </summary>
        /// <param name="serverId">サーバID</param>
        private void SetServerIdToPathVM(int serverId)
        {
            // All four path view models receive the same id and must be non-null here; the
            // constructor creates them for that reason.
            this.MainPathVM.ServerId = serverId;
            this.MainBackupPathVM.ServerId = serverId;
            this.SubPathVM.ServerId = serverId;
            this.SubBackupPathVM.ServerId = serverId;
        }

        #endregion
    }
}
