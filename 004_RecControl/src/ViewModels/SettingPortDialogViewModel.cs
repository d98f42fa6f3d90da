/*
 * Holds the port settings dialog for one server as eight port rows, each with a file naming row, a
 * custom naming rule row and an auto-transfer destination row. SetServerInfo copies a ServerInfo's
 * dictionaries into the rows whose port number matches each key, and MigrateServerInfo writes the
 * edited rows back into the same object, so the caller loads first and migrates after editing.
 * CheckInputValue checks the naming fields first and the transfer paths second, and puts the first
 * failure's text in InputErrorMessage. The close command closes the window only when that check
 * passes, and incrementing the reel number on any naming row runs the check again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ingest.Core;
using Ingest.Core.Utility;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.Models;
using RecControl.Models.Checker;
using RecControl.Utilitys;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    public class SettingPortDialogViewModel : ViewModelBase
    {
        #region Member Values
        /// <summary>エラーメッセージ</summary>
        private string inputErrorMessage;
        /// <summary>ファイル名の命名規則</summary>
        private NamingRuleType namingRuleType;

        /// <summary>
        /// Built lazily by the CloseCommand getter on first access and reused after that.
        /// </summary>
        private Command closeCommand;

        /// <summary>ポート設定数</summary>
        private readonly int settingPortCount = 8;
        /// <summary>転送先フォルダ名をチェックをするためのクラス</summary>
        private TransferFolderNameChecker nameChecker = new TransferFolderNameChecker();
        /// <summary>ファイル名をチェックをするためのクラス</summary>
        private NameChecker renameChecker = new NamingRulesChecker();
        #endregion

        #region Constructor
        /// <summary>
        /// Builds ports 1 through 8 in ascending order. The port number given to each row is the
        /// key that SetServerInfo and MigrateServerInfo use to match dictionary entries, so both
        /// methods depend on these numbers.
        /// </summary>
        public SettingPortDialogViewModel()
        {
            SettingNameRulesCollection = new ObservableCollection<SettingNameRulesControlViewModel>();
            SettingCustomNameRulesCollection = new ObservableCollection<SettingCustomNameRulesControlViewModel>();
            SettingAutoTransferCollection = new ObservableCollection<SettingAutoTransferControlViewModel>();

            for (int i = 1; i <= settingPortCount; ++i)
            {
                // Ports 1 to 4 pass true as the second argument of the auto-transfer row, and
                // ports 5 to 8 pass false.
                bool subCheck = (i <= 4);

                var itemNameRules = new SettingNameRulesControlViewModel(i);
                // Runs the full input check again, so InputErrorMessage follows the new reel
                // number at once instead of waiting for the dialog to close.
                itemNameRules.IncrementReelNumberEvent += (object obj, EventArgs eventArgs) =>
                {
                    CheckInputValue();
                };
                var itemCustom = new SettingCustomNameRulesControlViewModel(i);
                var itemAutoTransfer = new SettingAutoTransferControlViewModel(i, subCheck);
                SettingNameRulesCollection.Add(itemNameRules);
                SettingCustomNameRulesCollection.Add(itemCustom);
                SettingAutoTransferCollection.Add(itemAutoTransfer);
            }
        }
        #endregion

        #region Properties
        /// <summary>エラーメッセージの取得・設定</summary>
        public string InputErrorMessage
        {
            get
            {
                return inputErrorMessage;
            }
            set
            {
                // Comparing first means a change notification is raised only when the text
                // actually differs.
                if (value != inputErrorMessage)
                {
                    inputErrorMessage = value;
                    NotifyPropertyChanged("InputErrorMessage");
                }
            }
        }

        /// <summary>ファイル名の命名規則</summary>
        public NamingRuleType NamingRuleType
        {
            get
            {
                return namingRuleType;
            }
            set
            {
                if (namingRuleType != value)
                {
                    namingRuleType = value;
                    NotifyPropertyChanged("NamingRuleType");
                }
            }
        }

        /// <summary>サーバID</summary>
        public int ServerId { get; set; }

        /// <summary>ファイル命名規則用のコレクション</summary>
        public ObservableCollection<SettingNameRulesControlViewModel> SettingNameRulesCollection { get; set; }

        /// <summary>カスタム命名規則用のコレクション</summary>
        public ObservableCollection<SettingCustomNameRulesControlViewModel> SettingCustomNameRulesCollection { get; set; }

        /// <summary>自動転送設定用のコレクション</summary>
        public ObservableCollection<SettingAutoTransferControlViewModel> SettingAutoTransferCollection { get; set; }

        /// <summary>Window を閉じる</summary>
        public Action CloseWindowAction { get; set; }
        #endregion

        #region Command

        /// <summary>Window を閉じるコマンド</summary>
        public Command CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    this.closeCommand = new Command(this.CloseAction);
                }

                return this.closeCommand;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// サーバ情報を設定する
        /// </summary>
        /// <param name="serverInfo">サーバ情報</param>
        public void SetServerInfo(ServerInfo serverInfo)
        {
            // Stored first because CheckInputValue uses ServerId to look up the server model.
            this.ServerId = serverInfo.ServerId;

            foreach (var transferInfoPair in serverInfo.TransferInfoDictionary)
            {
                // Entries whose key matches no port row are skipped. Rows that have no entry keep
                // their current values.
                var autoTransferControlViewModel = SettingAutoTransferCollection.FirstOrDefault((dic) => dic.RecPortNumber == transferInfoPair.Key);
                if (autoTransferControlViewModel != null)
                {
                    autoTransferControlViewModel.MainPathVM.PathContent = transferInfoPair.Value.MainDestination;
                    autoTransferControlViewModel.MainBackupPathVM.PathContent = transferInfoPair.Value.MainBackupDestination;
                    autoTransferControlViewModel.MainPathVM.ServerId = serverInfo.ServerId;
                    autoTransferControlViewModel.MainBackupPathVM.ServerId = serverInfo.ServerId;
                    // Sub destinations are loaded only into rows that show sub media. For the
                    // other rows the stored sub paths are not shown.
                    if (autoTransferControlViewModel.IsSubMediaShow)
                    {
                        autoTransferControlViewModel.SubPathVM.PathContent = transferInfoPair.Value.SubDestination;
                        autoTransferControlViewModel.SubBackupPathVM.PathContent = transferInfoPair.Value.SubBackupDestination;
                        autoTransferControlViewModel.SubPathVM.ServerId = serverInfo.ServerId;
                        autoTransferControlViewModel.SubBackupPathVM.ServerId = serverInfo.ServerId;
                    }
                }
            }

            foreach (var nameRuleInfoPair in serverInfo.NameRuleInfoDictionary)
            {
                var nameRulesV3ViewModel = SettingNameRulesCollection.FirstOrDefault((dic) => dic.RecPortNumber == nameRuleInfoPair.Key);
                if (nameRulesV3ViewModel != null)
                {
                    nameRulesV3ViewModel.CamId = nameRuleInfoPair.Value.CameraId;
                    // Zero-pads to the fixed widths that CheckReelNo and CheckShotNo require. For
                    // example, ReelNo 7 becomes "007" and ShotNo 12 becomes "0012".
                    nameRulesV3ViewModel.ReelNo = string.Format("{0:D3}", nameRuleInfoPair.Value.ReelNo);
                    // The enum value is held as its name string, and MigrateServerInfo turns it
                    // back into the enum with Enum.TryParse.
                    nameRulesV3ViewModel.CameraPosition = nameRuleInfoPair.Value.CameraPosition.ToString();
                    nameRulesV3ViewModel.ShotNo = string.Format("{0:D4}", nameRuleInfoPair.Value.ShotNo);
                }
            }

            foreach (var customNameRuleInfoPair in serverInfo.CustomNameRuleInfoDictionary)
            {
                var customRulesViewModel = SettingCustomNameRulesCollection.FirstOrDefault((dic) => dic.RecPortNumber == customNameRuleInfoPair.Key);
                // A null or empty stored expression does not overwrite the row, so the row keeps
                // whatever expression it already had.
                if (customRulesViewModel != null && !string.IsNullOrEmpty(customNameRuleInfoPair.Value.RuleExpression))
                {
                    customRulesViewModel.RuleExpression = customNameRuleInfoPair.Value.RuleExpression;
                }
            }

            // Set after every row has been filled, so listeners of NamingRuleType see the rows
            // already loaded.
            NamingRuleType = serverInfo.NamingRuleType;
        }

        /// <summary>
        /// サーバ情報を更新する
        /// </summary>
        /// <param name="serverInfo">サーバ情報</param>
        public void MigrateServerInfo(ref ServerInfo serverInfo)
        {
            // Works on the members of the passed ServerInfo in place and walks only the keys the
            // ServerInfo already holds, so ports without an entry are never added.
            foreach (var transferInfoPair in serverInfo.TransferInfoDictionary)
            {
                var autoTransferControlViewModel = SettingAutoTransferCollection.FirstOrDefault((dic) => dic.RecPortNumber == transferInfoPair.Key);
                if (autoTransferControlViewModel != null) 
                {
                    transferInfoPair.Value.MainDestination = autoTransferControlViewModel.MainPathVM.PathContent;
                    transferInfoPair.Value.MainBackupDestination = autoTransferControlViewModel.MainBackupPathVM.PathContent;
                    // When the row hides sub media, both sub destinations are stored as empty
                    // strings instead of keeping their earlier values.
                    transferInfoPair.Value.SubDestination = autoTransferControlViewModel.IsSubMediaShow ? autoTransferControlViewModel.SubPathVM.PathContent : string.Empty;
                    transferInfoPair.Value.SubBackupDestination = autoTransferControlViewModel.IsSubMediaShow ? autoTransferControlViewModel.SubBackupPathVM.PathContent : string.Empty;

                    // Auto transfer is switched off only when both the main and the sub
                    // destination are empty, and the backups are ignored for this. Nothing here
                    // switches it back on.
                    if (string.IsNullOrEmpty(transferInfoPair.Value.MainDestination) && string.IsNullOrEmpty(transferInfoPair.Value.SubDestination))
                    {
                        transferInfoPair.Value.AutoTransfer = false;
                    }
                }
            }

            // Only the dictionary for the naming rule type currently selected is written back. The
            // other type's stored rules stay as they were.
            if (NamingRuleType == NamingRuleType.F55)
            {
                foreach (var nameRuleInfoPair in serverInfo.NameRuleInfoDictionary)
                {
                    var viewModel = SettingNameRulesCollection.FirstOrDefault((dic) => dic.RecPortNumber == nameRuleInfoPair.Key);
                    if (viewModel != null)
                    {
                        nameRuleInfoPair.Value.CameraId = viewModel.CamId;
                        // int.Parse throws on text that is not a number, so this needs the digit
                        // strings that CheckReelNo and CheckShotNo accept. For example, "007"
                        // becomes 7.
                        nameRuleInfoPair.Value.ReelNo = int.Parse(viewModel.ReelNo);
                        nameRuleInfoPair.Value.ShotNo = int.Parse(viewModel.ShotNo);
                        CameraPosition cp;
                        // If the position text does not parse as a CameraPosition, the stored
                        // position is left unchanged.
                        if (Enum.TryParse<CameraPosition>(viewModel.CameraPosition, out cp))
                        {
                            nameRuleInfoPair.Value.CameraPosition = cp;
                        }
                    }
                }
            }
            else if (NamingRuleType == NamingRuleType.Custom)
            {
                foreach (var customNameRuleInfoPair in serverInfo.CustomNameRuleInfoDictionary)
                {
                    var viewModel = SettingCustomNameRulesCollection.FirstOrDefault((dic) => dic.RecPortNumber == customNameRuleInfoPair.Key);
                    if (viewModel != null)
                    {
                        customNameRuleInfoPair.Value.RuleExpression = viewModel.RuleExpression;
                    }
                }
            }

            // Written last, after the rule dictionaries for that type have been updated.
            serverInfo.NamingRuleType = NamingRuleType;
        }

        /// <summary>入力値をチェックする</summary>
        /// <returns>入力確認結果</returns>
        public bool CheckInputValue()
        {
            //すべてのサーバで通常版の場合
            if (ServerConnectionManager.GetInstance().GetServerModel(ServerId) == ServerModel.Eavs200r2
                || ServerConnectionManager.GetInstance().GetServerModel(ServerId) == ServerModel.Eavs450r1
                || ServerConnectionManager.GetInstance().GetServerModel(ServerId) == ServerModel.Eavs450r3)
            {
                //チェックをスルー
                return true;
            }

            // For the models Eavs200r2, Eavs450r1 and Eavs450r3, the method returns true before
            // this point, runs no checks and leaves InputErrorMessage as it was.
            bool result = true;

            //TransferDestinationしかチェックしていないため、
            //先にCheckInputValueTransferDestinationを呼び出してはいけない。
            // 
            //本当は２つとも呼び出してから AND 演算したいが、
            //上記理由のため、この形式でのみ動作する。
            if (!this.CheckInputValueForNameRoles())
            {
                result = false;
            }
            else if (!this.CheckInputValueForTransferDestination())
            {
                // Runs only after the naming checks pass. When it succeeds it also trims trailing
                // whitespace from the path fields, so a passing CheckInputValue can change bound
                // values.
                result = false;
            }

            return result;
        }
        #endregion

        #region Override
        /// <summary>
        /// Disposes every row in each of the three collections before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SettingNameRulesCollection != null)
                {
                    SettingNameRulesCollection.Foreach((x) => x.Dispose());
                }

                if (SettingCustomNameRulesCollection != null)
                {
                    SettingCustomNameRulesCollection.Foreach((x) => x.Dispose());
                }

                if (SettingAutoTransferCollection != null)
                {
                    SettingAutoTransferCollection.Foreach((x) => x.Dispose());
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods
        /// <summary>ファイル名ルール設定欄の入力値をチェックする</summary>
        /// <returns>入力確認結果</returns>
        private bool CheckInputValueForNameRoles()
        {
            // Defaults to true, so a NamingRuleType other than F55 or Custom passes with no naming
            // checks and leaves InputErrorMessage as it was.
            bool result = true;
            //ファイル命名規則
            if (NamingRuleType == NamingRuleType.F55)
            {
                result = CheckInputValueForNameRulesF55();
            }
            else if (NamingRuleType == NamingRuleType.Custom)
            {
                result = CheckInputValueForNameRulesCustom();
            }
            return result;
        }

        /// <summary>
        /// Walks the rows in port order and stops at the first row that fails, checking the reel
        /// number before the shot number. The message is cleared after each row that passes, so
        /// when every row passes the message ends up empty.
        /// </summary>
        private bool CheckInputValueForNameRulesF55()
        {
            bool bResult = true;
            foreach (var item in SettingNameRulesCollection)
            {
                if (string.IsNullOrEmpty(item.ReelNo) || !CheckReelNo(item.ReelNo))
                {
                    InputErrorMessage = XmlResources.GetXmlResources().PortSettingDlgReelNoInputErrorMessage;
                    bResult = false;
                    break;
                }
                else if (string.IsNullOrEmpty(item.ShotNo) || !CheckShotNo(item.ShotNo))
                {
                    InputErrorMessage = XmlResources.GetXmlResources().PortSettingDlgShotNoInputErrorMessage;
                    bResult = false;
                    break;
                }
                InputErrorMessage = string.Empty;
            }
            return bResult;
        }

        private bool CheckInputValueForNameRulesCustom()
        {
            bool bResult = true;
            // Each expression must first pass NamingRulesMacroManager.Validate for this server's
            // model. It is then converted with an empty third argument, and the resulting name
            // must pass renameChecker. The first message from renameChecker is shown as it is, and
            // the loop stops at the first failing row.
            foreach (var item in SettingCustomNameRulesCollection)
            {
                if (!NamingRulesMacroManager.Validate(item.RuleExpression, ServerConnectionManager.GetInstance().GetServerModel(ServerId)))
                {
                    InputErrorMessage = XmlResources.GetXmlResources().PortSettingDlgRuleExpressionInputErrorMessage;
                    bResult = false;
                    break;
                }
                else
                {
                    //ここに来た場合はvalidの場合
                    string name = NamingRulesMacroManager.Convert(item.RuleExpression, ServerConnectionManager.GetInstance().GetServerModel(ServerId), "");
                    //名前のチェック
                    if (!this.renameChecker.IsValidName(name))
                    {
                        //エラー情報をそのまま画面に表示する。
                        InputErrorMessage = this.renameChecker.ErrorMessages.First();
                        bResult = false;
                        break;
                    }

                    InputErrorMessage = string.Empty;
                }
            }
            return bResult;
        }

        /// <summary>自動転送欄の入力値をチェックする</summary>
        /// <returns>入力確認結果</returns>
        private bool CheckInputValueForTransferDestination()
        {
            // Runs two passes over the rows. The first pass checks each main/backup pair, and the
            // sub pair when it is shown, together with IsValidPaths, and returns at the first bad
            // pair while collecting the trimmed paths. The second pass checks each non-empty
            // collected path on its own with IsValidName.
            bool bResult = true;
            List<string> checkPathList = new List<string>();
            foreach (var item in SettingAutoTransferCollection.ToList())
            {
                //trimされた結果を格納
                checkPathList.Add(item.MainPathVM.PathContent.TrimEnd());
                // Trimmed copies are collected here. For example, "Media  " is checked as "Media",
                // and the row itself is not changed yet.
                checkPathList.Add(item.MainBackupPathVM.PathContent.TrimEnd());

                //環境によって変わるパスのチェック
                if (!nameChecker.IsValidPaths(item.MainPathVM.PathContent.TrimEnd(), item.MainBackupPathVM.PathContent.TrimEnd()))
                {
                    // FirstOrDefault sets the message to null if the checker reports no messages.
                    this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                    return false;
                }

                if (item.IsSubMediaShow)
                {
                    //trimされた結果を格納
                    checkPathList.Add(item.SubPathVM.PathContent.TrimEnd());
                    checkPathList.Add(item.SubBackupPathVM.PathContent.TrimEnd());

                    //環境によって変わるパスのチェック
                    if (!nameChecker.IsValidPaths(item.SubPathVM.PathContent.TrimEnd(), item.SubBackupPathVM.PathContent.TrimEnd()))
                    {
                        this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                        return false;
                    }
                }
            }

            //環境によって変わるパス以外のチェック
            foreach (string path in checkPathList)
            {
                //空欄の場合はエラーではない為、チェックしない
                if (!string.IsNullOrEmpty(path) && !nameChecker.IsValidName(path))
                {
                    // Stops at the first bad path. The stored fields are then left untrimmed, so
                    // the user's text stays as it was typed.
                    bResult = false;
                    this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                    break;
                }
            }

            //名前のチェック（環境によって変わるパス）でエラーが発生していない場合のみ
            if (bResult)
            {
                // Writes the trimmed values back into the bound path fields only after every check
                // has passed.
                foreach (var item in SettingAutoTransferCollection.ToList())
                {
                    item.MainPathVM.PathContent = item.MainPathVM.PathContent.TrimEnd();
                    item.MainBackupPathVM.PathContent = item.MainBackupPathVM.PathContent.TrimEnd();
                    if (item.IsSubMediaShow)
                    {
                        item.SubPathVM.PathContent = item.SubPathVM.PathContent.TrimEnd();
                        item.SubBackupPathVM.PathContent = item.SubBackupPathVM.PathContent.TrimEnd();
                    }
                }
            }
            return bResult;
        }

        /// <summary>Window を閉じる</summary>
        private void CloseAction()
        {
            // The log entry is written before validation, so a close attempt is logged even when
            // validation fails and the window stays open.
            Logger.WriteOperation("Close SettingPortDialog.");
            if (this.CheckInputValue())
            {
                // CloseWindowAction must be set by the owner before the dialog can close, because
                // Invoke is called on it directly.
                this.CloseWindowAction.Invoke();
            }
        }

        /// <summary>リール番号の入力値をチェックする</summary>
        /// <param name="input">入力値</param>
        /// <returns>入力確認結果</returns>
        private bool CheckReelNo(string input)
        {
            // Needs exactly three characters that parse to 0 through 999. For example, "007"
            // passes, "7" fails on length, and "-01" parses to -1 and fails the range.
            bool result = false;
            int tmpInputInt;
            if (!string.IsNullOrEmpty(input) && input.Length == 3
                && int.TryParse(input, out tmpInputInt) && (tmpInputInt >= 0) && (tmpInputInt <= 999))
            {
                result = true;
            }

            return result;
        }

        /// <summary>ショット番号の入力値をチェックする</summary>
        /// <param name="input">入力値</param>
        /// <returns>入力確認結果</returns>
        private bool CheckShotNo(string input)
        {
            // Needs exactly four characters that parse to 1 through 9999. For example, "0001"
            // passes and "0000" fails the range, so a shot number can never be zero.
            bool result = false;
            int tmpInputInt;
            if (!string.IsNullOrEmpty(input) && input.Length == 4
                && int.TryParse(input, out tmpInputInt) && (tmpInputInt >= 1) && (tmpInputInt <= 9999))
            {
                result = true;
            }

            return result;
        }

        #endregion
    }
}
