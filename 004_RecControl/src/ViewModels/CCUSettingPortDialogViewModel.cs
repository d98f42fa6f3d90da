/*
 * Backs a dialog that edits, for each CCU, a clip naming rule (F55 fields or a custom macro
 * expression) and auto-transfer destinations for eight recording ports. It covers both the CCU
 * named in the constructor and every CCU in the passed collection. The constructor builds the
 * child view models for all ports. SetServerInfo loads ServerInfo dictionaries into them by port
 * number, and MigrateServerInfo writes the edited values back. CheckInputValue runs on close and
 * on reel-number increments, stops at the first failure and leaves that failure's text in
 * InputErrorMessage. Per-CCU lists are matched to the server collections by index, so callers must
 * keep the same order and length.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using Utility;
using RecControl.Utilitys;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.Models.Checker;
using Ingest.Core.Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// Holds two separate sets of child view models. The Setting* collections belong to the CCU
    /// named in the constructor, and the AllServer* lists hold one set per entry of the server
    /// collection. The two sets are distinct instances, so an edit in one reaches the other only
    /// through a copy-to-all action or through MigrateServerInfo.
    /// </summary>
    public class CCUSettingPortDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Copy of the constructor's collection. Its order maps an AllServer item index to a
        /// ServerInfo in the custom-rule check, and its count bounds both copy-to-all loops.
        /// </summary>
        private ObservableCollection<ServerInfo> serverInfoCollection;
        /// <summary>
        /// Ports are numbered 1 to this count and are matched to ServerInfo dictionary keys through
        /// RecPortNumber.
        /// </summary>
        private readonly int settingPortCount = 8;
        /// <summary>
        /// Checks transfer folder paths, both singly and as main and backup pairs. After a failure,
        /// its first error message becomes the dialog's error text.
        /// </summary>
        private CcuTransferFolderNameChecker nameChecker = new CcuTransferFolderNameChecker();
        /// <summary>
        /// Checks the file name that a custom rule expression produces once NamingRulesMacroManager
        /// has converted its macros.
        /// </summary>
        private RecControl.Models.Checker.NameChecker renameChecker = new NamingRulesChecker();
        /// <summary>
        /// Backing field for the text shown to the user. It is empty after a successful naming
        /// check.
        /// </summary>
        private string inputErrorMessage;
        /// <summary>
        /// Chooses which branch validation, migration and copy-to-all take. A type other than F55
        /// or Custom skips all naming checks and naming writes.
        /// </summary>
        private NamingRuleType namingRuleType;
        private Command closeCommand;
        /// <summary>
        /// Created lazily by the NamingRuleCopyToAllCCU getter.
        /// </summary>
        private ICommand namingRuleCopyToAllCCUCommand;
        private ICommand autoTransferCopyToAllCCUCommand;

        /// <summary>
        /// CCUSettingPortDialogViewModelのコンストラクタ
        /// </summary>
        /// <param name="serverName">選択したCCU名</param>
        /// <param name="serverCollection">ServerInfoコレクション</param>
        public CCUSettingPortDialogViewModel(string serverName, ObservableCollection<ServerInfo> serverCollection)
        {
            // A new collection is made so that later adds or removes on the caller's collection
            // cannot shift the indexes this class relies on.
            this.serverInfoCollection = new ObservableCollection<ServerInfo>(serverCollection);

            // Starts empty and is filled by SetServerInfo.
            this.ServerIdList = new List<int>();

            this.SettingNameRulesCollection = new ObservableCollection<CCUSettingNameRulesControlViewModel>();
            this.SettingCustomNameRulesCollection = new ObservableCollection<CCUSettingCustomNameRulesControlViewModel>();
            this.SettingAutoTransferCollection = new ObservableCollection<CCUSettingAutoTransferControlViewModel>();
            // Creates ports 1 to 8 for the selected CCU. Every name-rule port re-runs the full
            // validation when it raises IncrementReelNumberEvent, so the error text updates
            // without waiting for close.
            for(int i = 1; i <= settingPortCount; ++i)
            {
                var ruleCollection = new CCUSettingNameRulesControlViewModel(i, serverName);
                ruleCollection.IncrementReelNumberEvent += (obj, eventArgs) => { CheckInputValue(); };
                var customRuleCollection = new CCUSettingCustomNameRulesControlViewModel(i, serverName);
                var transferCollection = new CCUSettingAutoTransferControlViewModel(i, true, serverName);
                this.SettingNameRulesCollection.Add(ruleCollection);
                this.SettingCustomNameRulesCollection.Add(customRuleCollection);
                this.SettingAutoTransferCollection.Add(transferCollection);
            }

            // Each Item collection holds only port 1 (index 0) of its full collection, as the same
            // instance, so an edit through either one reaches the same object. Validation and
            // copy-to-all read only this port.
            this.SettingNameRulesItem = new ObservableCollection<CCUSettingNameRulesControlViewModel>();
            this.SettingNameRulesItem.Add(this.SettingNameRulesCollection[0]);
            this.SettingCustomNameRulesItem = new ObservableCollection<CCUSettingCustomNameRulesControlViewModel>();
            this.SettingCustomNameRulesItem.Add(this.SettingCustomNameRulesCollection[0]);
            this.SettingAutoTransferItem = new ObservableCollection<CCUSettingAutoTransferControlViewModel>();
            this.SettingAutoTransferItem.Add(this.SettingAutoTransferCollection[0]);

            // All List
            this.AllServerSettingNameRulesList = new List<ObservableCollection<CCUSettingNameRulesControlViewModel>>();
            this.AllServerSettingCustomNameRulesList = new List<ObservableCollection<CCUSettingCustomNameRulesControlViewModel>>();
            this.AllServerSettingAutoTransferList = new List<ObservableCollection<CCUSettingAutoTransferControlViewModel>>();

            // All Item
            this.AllServerSettingNameRulesItem = new ObservableCollection<CCUSettingNameRulesControlViewModel>();
            this.AllServerSettingCustomNameRulesItem = new ObservableCollection<CCUSettingCustomNameRulesControlViewModel>();
            this.AllServerSettingAutoTransferItem = new ObservableCollection<CCUSettingAutoTransferControlViewModel>();

            // Builds an independent set of eight ports for every CCU in the collection, each named
            // after its CCU. Index i of each AllServer list always corresponds to
            // serverCollection[i].
            for (int i = 0; i < serverCollection.Count; ++i)
            {
                var serverSettingNameRulesCollection = new ObservableCollection<CCUSettingNameRulesControlViewModel>();
                var serverSettingCustomNameRulesCollection = new ObservableCollection<CCUSettingCustomNameRulesControlViewModel>();
                var serverSettingAutoTransferCollection = new ObservableCollection<CCUSettingAutoTransferControlViewModel>();

                for(int j = 1; j <= settingPortCount; ++j)
                {
                    var ruleCollection = new CCUSettingNameRulesControlViewModel(j, serverCollection[i].GetName());
                    // These ports also re-run validation on a reel increment, so an edit to any
                    // CCU refreshes the error text.
                    ruleCollection.IncrementReelNumberEvent += (obj, eventArgs) => { CheckInputValue(); };
                    var customRuleCollection = new CCUSettingCustomNameRulesControlViewModel(j, serverCollection[i].GetName());
                    var transferCollection = new CCUSettingAutoTransferControlViewModel(j, true, serverCollection[i].GetName());
                    serverSettingNameRulesCollection.Add(ruleCollection);
                    serverSettingCustomNameRulesCollection.Add(customRuleCollection);
                    serverSettingAutoTransferCollection.Add(transferCollection);
                }

                this.AllServerSettingNameRulesList.Add(serverSettingNameRulesCollection);
                this.AllServerSettingCustomNameRulesList.Add(serverSettingCustomNameRulesCollection);
                this.AllServerSettingAutoTransferList.Add(serverSettingAutoTransferCollection);

                // Port 1 of each CCU is appended in server order, so item i is the first port of
                // server i. Validation and copy-to-all rely on this.
                this.AllServerSettingNameRulesItem.Add(this.AllServerSettingNameRulesList.Last()[0]);
                this.AllServerSettingCustomNameRulesItem.Add(this.AllServerSettingCustomNameRulesList.Last()[0]);
                this.AllServerSettingAutoTransferItem.Add(this.AllServerSettingAutoTransferList.Last()[0]);
            }
        }

        /// <summary>
        /// InputErrorMessageプロパティ
        /// </summary>
        public string InputErrorMessage
        {
            get
            {
                return inputErrorMessage;
            }
            set
            {
                // Notifies the view only when the text actually changes, so repeated identical
                // errors from re-validation raise no extra notifications.
                if (value != inputErrorMessage)
                {
                    this.inputErrorMessage = value;
                    this.NotifyPropertyChanged("InputErrorMessage");
                }
            }
        }

        /// <summary>
        /// CCUのネーミングルールプロパティ
        /// </summary>
        public NamingRuleType NamingRuleType
        {
            get
            {
                return namingRuleType;
            }

            set
            {
                // Changing the type does not re-validate by itself. The next CheckInputValue call
                // picks up the new branch.
                if (namingRuleType != value)
                {
                    namingRuleType = value;
                    NotifyPropertyChanged("NamingRuleType");
                }
            }
        }

        /// <summary>
        /// ServerIdプロパティ
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// ServerIdリストプロパティ
        /// </summary>
        public List<int> ServerIdList { get; set; }

        /// <summary>
        /// ネーミングルールF55プロパティ
        /// </summary>
        public ObservableCollection<CCUSettingNameRulesControlViewModel> SettingNameRulesCollection { get; set; }

        /// <summary>
        /// ネーミングルールCustomプロパティ
        /// </summary>
        public ObservableCollection<CCUSettingCustomNameRulesControlViewModel> SettingCustomNameRulesCollection { get; set; }

        /// <summary>
        /// 自動転送プロパティ
        /// </summary>
        public ObservableCollection<CCUSettingAutoTransferControlViewModel> SettingAutoTransferCollection { get; set; }

        /// <summary>
        /// ネーミングルールF55プロパティ
        /// </summary>
        public ObservableCollection<CCUSettingNameRulesControlViewModel> SettingNameRulesItem { get; set; }

        /// <summary>
        /// ネーミングルールCustomプロパティ
        /// </summary>
        public ObservableCollection<CCUSettingCustomNameRulesControlViewModel> SettingCustomNameRulesItem { get; set; }

        /// <summary>
        /// 自動転送プロパティ
        /// </summary>
        public ObservableCollection<CCUSettingAutoTransferControlViewModel> SettingAutoTransferItem { get; set; }

        // All
        public List<ObservableCollection<CCUSettingNameRulesControlViewModel>> AllServerSettingNameRulesList { get; set; }
        /// <summary>
        /// Eight ports for each CCU, kept in the order of the constructor's server collection.
        /// </summary>
        public List<ObservableCollection<CCUSettingCustomNameRulesControlViewModel>> AllServerSettingCustomNameRulesList { get; set; }
        public List<ObservableCollection<CCUSettingAutoTransferControlViewModel>> AllServerSettingAutoTransferList { get; set; }

        // All Item
        public ObservableCollection<CCUSettingNameRulesControlViewModel> AllServerSettingNameRulesItem { get; set; }
        /// <summary>
        /// Port 1 of each CCU, in server order. These are the only ports of the other CCUs that
        /// validation and copy-to-all touch.
        /// </summary>
        public ObservableCollection<CCUSettingCustomNameRulesControlViewModel> AllServerSettingCustomNameRulesItem { get; set; }
        public ObservableCollection<CCUSettingAutoTransferControlViewModel> AllServerSettingAutoTransferItem { get; set; }

        /// <summary>
        /// ダイアログクローズ時のアクション
        /// </summary>
        public Action CloseWindowAction { get; set; }
          
        // コマンド //

        /// <summary>
        /// ネーミングルール、自動転送のクローズボタンコマンドプロパティ
        /// </summary>
        public Command CloseCommand
        {
            get
            {
                // The command is created on first access and then reused, so every binding sees
                // the same instance.
                return closeCommand ?? (closeCommand = new Command(CloseAction));
            }
        }
  
        /// <summary>
        /// ネーミングルールのCCUにコピーするコマンドプロパティ
        /// </summary>
        public ICommand NamingRuleCopyToAllCCU
        {
            get
            {
                // Runs namingRuleCopyToAllCCUAction, which copies from the selected CCU's port 1
                // to port 1 of every CCU.
                return this.namingRuleCopyToAllCCUCommand ?? (this.namingRuleCopyToAllCCUCommand = new Command(namingRuleCopyToAllCCUAction));
            }
        }

        /// <summary>
        /// 自動転送のCCUにコピーするコマンドプロパティ
        /// </summary>
        public ICommand AutoTransferCopyToAllCCU
        {
            get
            {
                // Runs autoTransferCopyToAllCCUAction with the same source and targets as the
                // naming copy.
                return this.autoTransferCopyToAllCCUCommand ?? (this.autoTransferCopyToAllCCUCommand = new Command(autoTransferCopyToAllCCUAction));
            }
        }


        /// <summary>
        /// ViewModelからCCUの設定値をセットする
        /// </summary>
        /// <param name="serverInfo">ServerInfo</param>
        public void SetServerInfo(ServerInfo serverInfo, ObservableCollection<ServerInfo> serverCollection)
        {
            // This id later chooses the server model that the selected CCU's custom expression is
            // validated against.
            this.ServerId = serverInfo.ServerId;

            // Only ports that have a dictionary entry are loaded. A key with no matching
            // RecPortNumber is ignored, and ports without an entry keep their constructor
            // defaults.
            foreach (var transferInfoPair in serverInfo.TransferInfoDictionary)
            {
                var settingAutoTransfer =
                    this.SettingAutoTransferCollection.FirstOrDefault(dic => dic.RecPortNumber == transferInfoPair.Key);
                if (settingAutoTransfer != null)
                {
                    settingAutoTransfer.MainPathVM.PathContent = transferInfoPair.Value.MainDestination;
                    settingAutoTransfer.MainBackupPathVM.PathContent = transferInfoPair.Value.MainBackupDestination;

                    // Each path view model is tagged with this CCU's ServerId.
                    settingAutoTransfer.MainPathVM.ServerId = serverInfo.ServerId;
                    settingAutoTransfer.MainBackupPathVM.ServerId = serverInfo.ServerId;

                    // Sub and sub-backup paths are loaded only while the sub media row is shown.
                    // Otherwise they keep whatever they held.
                    if (settingAutoTransfer.IsSubMediaShow)
                    {
                        settingAutoTransfer.SubPathVM.PathContent = transferInfoPair.Value.SubDestination;
                        settingAutoTransfer.SubBackupPathVM.PathContent = transferInfoPair.Value.SubBackupDestination;

                        settingAutoTransfer.SubPathVM.ServerId = serverInfo.ServerId;
                        settingAutoTransfer.SubBackupPathVM.ServerId = serverInfo.ServerId;
                    }
                }
            }

            foreach (var nameRuleInfoPair in serverInfo.NameRuleInfoDictionary)
            {
                var settingNameRule =
                    this.SettingNameRulesCollection.FirstOrDefault(dic => dic.RecPortNumber == nameRuleInfoPair.Key);
                if (settingNameRule != null)
                {
                    settingNameRule.CamId = nameRuleInfoPair.Value.CameraId;
                    // Numbers are zero-padded to the widths that CheckReelNo and CheckShotNo
                    // demand. For example, ReelNo 7 becomes "007" and ShotNo 12 becomes "0012". A
                    // reel above 999 keeps all its digits, for example "1234", and then fails the
                    // length check.
                    settingNameRule.ReelNo = string.Format("{0:D3}", nameRuleInfoPair.Value.ReelNo);
                    // The position is stored as its enum name and turned back into a value by
                    // Enum.TryParse in MigrateServerInfo.
                    settingNameRule.CameraPosition = nameRuleInfoPair.Value.CameraPosition.ToString();
                    settingNameRule.ShotNo = string.Format("{0:D4}", nameRuleInfoPair.Value.ShotNo);
                }
            }

            foreach (var customNameRuleInfoPair in serverInfo.CustomNameRuleInfoDictionary)
            {
                var settingCustomNameRule =
                    this.SettingCustomNameRulesCollection.FirstOrDefault(dic => dic.RecPortNumber == customNameRuleInfoPair.Key);
                // An empty stored expression is skipped, so the port keeps the expression its view
                // model started with.
                if (settingCustomNameRule != null && !string.IsNullOrEmpty(customNameRuleInfoPair.Value.RuleExpression))
                {
                    settingCustomNameRule.RuleExpression = customNameRuleInfoPair.Value.RuleExpression;
                }
            }

            // Loaded after the port values. Validation and migration branch on this value.
            this.NamingRuleType = serverInfo.NamingRuleType;

            // All
            for (int serverCount = 0; serverCount < serverCollection.Count; serverCount++)
            {
                // One id is appended per server on each call, in collection order.
                this.ServerIdList.Add(serverCollection[serverCount].ServerId);

                // Transfer paths for this CCU, with the same port matching and sub-media rule as
                // for the selected CCU.
                foreach (var transferInfoPair in serverCollection[serverCount].TransferInfoDictionary)
                {
                    var settingAutoTransfer =
                        this.AllServerSettingAutoTransferList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == transferInfoPair.Key);
                    if (settingAutoTransfer != null)
                    {
                        settingAutoTransfer.MainPathVM.PathContent = transferInfoPair.Value.MainDestination;
                        settingAutoTransfer.MainBackupPathVM.PathContent = transferInfoPair.Value.MainBackupDestination;

                        settingAutoTransfer.MainPathVM.ServerId = serverCollection[serverCount].ServerId;
                        settingAutoTransfer.MainBackupPathVM.ServerId = serverCollection[serverCount].ServerId;

                        if (settingAutoTransfer.IsSubMediaShow)
                        {
                            settingAutoTransfer.SubPathVM.PathContent = transferInfoPair.Value.SubDestination;
                            settingAutoTransfer.SubBackupPathVM.PathContent = transferInfoPair.Value.SubBackupDestination;

                            settingAutoTransfer.SubPathVM.ServerId = serverCollection[serverCount].ServerId;
                            settingAutoTransfer.SubBackupPathVM.ServerId = serverCollection[serverCount].ServerId;
                        }
                    }
                }

                // Naming values for this CCU, with the same zero-padding as above.
                foreach (var nameRuleInfoPair in serverCollection[serverCount].NameRuleInfoDictionary)
                {
                    var settingNameRule =
                        this.AllServerSettingNameRulesList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == nameRuleInfoPair.Key);
                    if (settingNameRule != null)
                    {
                        settingNameRule.CamId = nameRuleInfoPair.Value.CameraId;
                        settingNameRule.ReelNo = string.Format("{0:D3}", nameRuleInfoPair.Value.ReelNo);
                        settingNameRule.CameraPosition = nameRuleInfoPair.Value.CameraPosition.ToString();
                        settingNameRule.ShotNo = string.Format("{0:D4}", nameRuleInfoPair.Value.ShotNo);
                    }
                }


                // As above, an empty stored expression leaves the port's current expression in
                // place.
                foreach (var customNameRuleInfoPair in serverCollection[serverCount].CustomNameRuleInfoDictionary)
                {
                    var settingCustomNameRule =
                        this.AllServerSettingCustomNameRulesList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == customNameRuleInfoPair.Key);
                    if (settingCustomNameRule != null && !string.IsNullOrEmpty(customNameRuleInfoPair.Value.RuleExpression))
                    {
                        settingCustomNameRule.RuleExpression = customNameRuleInfoPair.Value.RuleExpression;
                    }
                }
            }
        }

        /// <summary>
        /// CCUの設定値をServerInfoに移行する
        /// </summary>
        /// <param name="serverInfo">ServerInfo</param>
        public void MigrateServerInfo(ref ServerInfo serverInfo, ref ObservableCollection<ServerInfo> serverCollection)
        {
            // Writes values back only into entries that already exist in the ServerInfo
            // dictionaries, and creates none for other ports. The stored objects are changed in
            // place, and neither ref parameter is reassigned.
            foreach (var transferInfoPair in serverInfo.TransferInfoDictionary)
            {
                var settingAutoTransfer =
                    this.SettingAutoTransferCollection.FirstOrDefault(dic => dic.RecPortNumber == transferInfoPair.Key);
                if (settingAutoTransfer != null)
                {
                    transferInfoPair.Value.MainDestination = settingAutoTransfer.MainPathVM.PathContent;
                    transferInfoPair.Value.MainBackupDestination = settingAutoTransfer.MainBackupPathVM.PathContent;
                    // While sub media is hidden, the stored sub destinations are cleared to empty
                    // strings rather than keeping their earlier values.
                    transferInfoPair.Value.SubDestination = settingAutoTransfer.IsSubMediaShow ? settingAutoTransfer.SubPathVM.PathContent : string.Empty;
                    transferInfoPair.Value.SubBackupDestination = settingAutoTransfer.IsSubMediaShow ? settingAutoTransfer.SubBackupPathVM.PathContent : string.Empty;

                    // Auto transfer is switched off when neither a main nor a sub destination
                    // remains. It is never switched on here, and a backup path alone does not keep
                    // it on.
                    if (string.IsNullOrEmpty(transferInfoPair.Value.MainDestination) && string.IsNullOrEmpty(transferInfoPair.Value.SubDestination))
                    {
                        transferInfoPair.Value.AutoTransfer = false;
                    }
                }
            }

            // Only the active rule type is written back. The stored values of the inactive type
            // stay as they were.
            if (this.NamingRuleType == NamingRuleType.F55)
            {
                foreach (var nameRuleInfoPair in serverInfo.NameRuleInfoDictionary)
                {
                    var settingNameRule =
                        this.SettingNameRulesCollection.FirstOrDefault(dic => dic.RecPortNumber == nameRuleInfoPair.Key);
                    if (settingNameRule != null)
                    {
                        nameRuleInfoPair.Value.CameraId = settingNameRule.CamId;
                        // int.Parse throws on text that is not a whole number, so valid input is a
                        // precondition. "007" parses to 7, which drops the padding added on load.
                        nameRuleInfoPair.Value.ReelNo = int.Parse(settingNameRule.ReelNo);
                        nameRuleInfoPair.Value.ShotNo = int.Parse(settingNameRule.ShotNo);

                        CameraPosition cameraPosition;
                        // If the text is not a CameraPosition name, the stored position is left
                        // unchanged.
                        if (Enum.TryParse(settingNameRule.CameraPosition, out cameraPosition))
                        {
                            nameRuleInfoPair.Value.CameraPosition = cameraPosition;
                        }
                    }
                }
            }
            else if (this.NamingRuleType == NamingRuleType.Custom)
            {
                foreach (var customNameRuleInfoPair in serverInfo.CustomNameRuleInfoDictionary)
                {
                    var settingCustomNameRule =
                        this.SettingCustomNameRulesCollection.FirstOrDefault(dic => dic.RecPortNumber == customNameRuleInfoPair.Key);
                    if (settingCustomNameRule != null)
                    {
                        customNameRuleInfoPair.Value.RuleExpression = settingCustomNameRule.RuleExpression;
                    }
                }
            }
            // The type is written even when it is neither F55 nor Custom, in which case no rule
            // values were copied.
            serverInfo.NamingRuleType = this.NamingRuleType;

            // All
            for (int serverCount = 0; serverCount < serverCollection.Count; serverCount++)
            {
                // Main, backup and sub destinations follow the same clearing and auto-transfer
                // rule as for the selected CCU.
                foreach (var transferInfoPair in serverCollection[serverCount].TransferInfoDictionary)
                {
                    var settingAutoTransfer =
                        this.AllServerSettingAutoTransferList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == transferInfoPair.Key);
                    if (settingAutoTransfer != null)
                    {
                        transferInfoPair.Value.MainDestination = settingAutoTransfer.MainPathVM.PathContent;
                        transferInfoPair.Value.MainBackupDestination = settingAutoTransfer.MainBackupPathVM.PathContent;
                        transferInfoPair.Value.SubDestination = settingAutoTransfer.IsSubMediaShow ? settingAutoTransfer.SubPathVM.PathContent : string.Empty;
                        transferInfoPair.Value.SubBackupDestination = settingAutoTransfer.IsSubMediaShow ? settingAutoTransfer.SubBackupPathVM.PathContent : string.Empty;

                        if (string.IsNullOrEmpty(transferInfoPair.Value.MainDestination) && string.IsNullOrEmpty(transferInfoPair.Value.SubDestination))
                        {
                            transferInfoPair.Value.AutoTransfer = false;
                        }
                    }
                }

                // As for the selected CCU, only the active rule type is copied back.
                if (this.NamingRuleType == NamingRuleType.F55)
                {
                    foreach (var nameRuleInfoPair in serverCollection[serverCount].NameRuleInfoDictionary)
                    {
                        var settingNameRule =
                            this.AllServerSettingNameRulesList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == nameRuleInfoPair.Key);
                        if (settingNameRule != null)
                        {
                            nameRuleInfoPair.Value.CameraId = settingNameRule.CamId;
                            nameRuleInfoPair.Value.ReelNo = int.Parse(settingNameRule.ReelNo);
                            nameRuleInfoPair.Value.ShotNo = int.Parse(settingNameRule.ShotNo);

                            CameraPosition cameraPosition;
                            if (Enum.TryParse(settingNameRule.CameraPosition, out cameraPosition))
                            {
                                nameRuleInfoPair.Value.CameraPosition = cameraPosition;
                            }
                        }
                    }
                }
                else if (this.NamingRuleType == NamingRuleType.Custom)
                {
                    foreach (var customNameRuleInfoPair in serverCollection[serverCount].CustomNameRuleInfoDictionary)
                    {
                        var settingCustomNameRule =
                            this.AllServerSettingCustomNameRulesList[serverCount].FirstOrDefault(dic => dic.RecPortNumber == customNameRuleInfoPair.Key);
                        if (settingCustomNameRule != null)
                        {
                            customNameRuleInfoPair.Value.RuleExpression = settingCustomNameRule.RuleExpression;
                        }
                    }
                }
                // One naming type applies to all CCUs, so this overwrites whatever type each CCU
                // had before.
                serverCollection[serverCount].NamingRuleType = this.NamingRuleType;
            }
        }

        /// <summary>
        /// 入力エラーチェック
        /// </summary>
        /// <returns>結果</returns>
        public bool CheckInputValue()
        {
            bool ret = true;
            var serverModel = ServerConnectionManager.GetInstance().GetServerModel(this.ServerId);

            // Naming rules are checked first. The transfer check runs only when they pass, and on
            // success it also trims the path fields.
            if (!CheckInputValueForNameRules())
            {
                ret = false;
            }
            else if (!CheckInputValueForTransferDestination())
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes every child view model of both sets. The null checks skip any set that is
            // not present.
            if (disposing)
            {
                if (this.SettingNameRulesCollection != null)
                {
                    this.SettingNameRulesCollection.Foreach(x => x.Dispose());
                }

                if (this.SettingCustomNameRulesCollection != null)
                {
                    this.SettingCustomNameRulesCollection.Foreach(x => x.Dispose());
                }

                if (this.SettingAutoTransferCollection != null)
                {
                    this.SettingAutoTransferCollection.Foreach(x => x.Dispose());
                }

                if (this.AllServerSettingNameRulesList != null)
                {
                    this.AllServerSettingNameRulesList.ForEach(list => list.Foreach(x => x.Dispose()));
                }

                if (this.AllServerSettingCustomNameRulesList != null)
                {
                    this.AllServerSettingCustomNameRulesList.ForEach(list => list.Foreach(x => x.Dispose()));
                }

                if (this.AllServerSettingAutoTransferList != null)
                {
                    this.AllServerSettingAutoTransferList.ForEach(list => list.Foreach(x => x.Dispose()));
                }
            }

            // The base class runs its own disposal after the children have been released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// ネーミングルールの入力エラーチェック
        /// </summary>
        /// <returns>結果</returns>
        private bool CheckInputValueForNameRules()
        {
            bool ret = true;
            // Any other rule type needs no naming input and passes.
            if(this.NamingRuleType == NamingRuleType.F55)
            {
                ret = CheckInputValueForNameRulesF55();
            }
            else if(this.NamingRuleType == NamingRuleType.Custom)
            {
                ret = CheckInputValueForNameRulesCustom();
            }

            return ret;
        }

        /// <summary>
        /// ネーミングルールF55の入力エラーチェック
        /// </summary>
        /// <returns>結果</returns>
        private bool CheckInputValueForNameRulesF55()
        {
            bool ret = true;

            // 選択しているCCUのチェック
            if (string.IsNullOrEmpty(this.SettingNameRulesCollection[0].ReelNo) || !this.CheckReelNo(this.SettingNameRulesCollection[0].ReelNo))
            {
                this.InputErrorMessage = this.SettingNameRulesCollection[0].CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgReelNoInputErrorMessage;
                return false;
            }
            else if (string.IsNullOrEmpty(this.SettingNameRulesCollection[0].ShotNo) || !this.CheckShotNo(this.SettingNameRulesCollection[0].ShotNo))
            {
                this.InputErrorMessage = this.SettingNameRulesCollection[0].CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgShotNoInputErrorMessage;
                return false;
            }

            // その他のCCUのチェック
            foreach (var settingRule in this.AllServerSettingNameRulesItem)
            {
                if (string.IsNullOrEmpty(settingRule.ReelNo) || !this.CheckReelNo(settingRule.ReelNo))
                {
                    this.InputErrorMessage = settingRule.CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgReelNoInputErrorMessage;
                    ret = false;
                    break;
                }
                else if (string.IsNullOrEmpty(settingRule.ShotNo) || !this.CheckShotNo(settingRule.ShotNo))
                {
                    this.InputErrorMessage = settingRule.CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgShotNoInputErrorMessage;
                    ret = false;
                    break;
                }

                this.InputErrorMessage = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// ネーミングルールCustomの入力エラーチェック
        /// </summary>
        /// <returns>結果</returns>
        private bool CheckInputValueForNameRulesCustom()
        {
            bool ret = true;

            // 選択しているCCUのチェック
            if( !NamingRulesMacroManager.Validate(this.SettingCustomNameRulesCollection[0].RuleExpression, ServerConnectionManager.GetInstance().GetServerModel(this.ServerId)) )
            {
                this.InputErrorMessage = this.SettingCustomNameRulesCollection[0].CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgRuleExpressionInputErrorMessage;
                return false;
            }

            var ruleExpression = NamingRulesMacroManager.Convert(this.SettingCustomNameRulesCollection[0].RuleExpression, ServerConnectionManager.GetInstance().GetServerModel(this.ServerId), "");
            if (!renameChecker.IsValidName(ruleExpression))
            {
                // The checker's first error is shown after the CCU name.
                this.InputErrorMessage = this.SettingCustomNameRulesCollection[0].CCUServerName + " : " + renameChecker.ErrorMessages.First();
                return false;
            }

            // その他のCCUのチェック
            foreach (var settingRule in this.AllServerSettingCustomNameRulesItem)
            {
                // The server model is found by the item's position in the AllServer item
                // collection, mapped to the constructor's copy of the server list. Both must be in
                // the same order for each expression to be validated against its own CCU.
                var settingServerModel = ServerConnectionManager.GetInstance().GetServerModel(this.serverInfoCollection[this.AllServerSettingCustomNameRulesItem.IndexOf(settingRule)].ServerId);
                if (!NamingRulesMacroManager.Validate(settingRule.RuleExpression, settingServerModel))
                {
                    this.InputErrorMessage = settingRule.CCUServerName + " : " + LangResource.XmlResources.GetXmlResources().PortSettingDlgRuleExpressionInputErrorMessage;
                    ret = false;
                    break;
                }

                // The converted name of each CCU passes through the same checker as the selected
                // CCU's name.
                ruleExpression = NamingRulesMacroManager.Convert(settingRule.RuleExpression, settingServerModel, "");
                if (!renameChecker.IsValidName(ruleExpression))
                {
                    this.InputErrorMessage = settingRule.CCUServerName + " : " + renameChecker.ErrorMessages.First();
                    ret = false;
                    break;
                }

                // Cleared only after a CCU passes both checks. This matches the F55 loop.
                this.InputErrorMessage = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// 自動転送の入力エラーチェック
        /// </summary>
        /// <returns>結果</returns>
        private bool CheckInputValueForTransferDestination()
        {
            bool ret = true;
            List<string> pathList = new List<string>();
            // TrimEnd is called on every PathContent, so each path field must be non-null before
            // this check runs.
            pathList.Add(this.SettingAutoTransferCollection[0].MainPathVM.PathContent.TrimEnd());

            // 選択しているCCUのチェック
            if (!this.pathCheck(this.SettingAutoTransferCollection[0].MainPathVM.PathContent.TrimEnd(), this.SettingAutoTransferCollection[0].ServerName))
            {
                return false;
            }

            pathList.Add(this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd());
            if (!this.pathCheck(this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd(), this.SettingAutoTransferCollection[0].ServerName))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd()) && !this.nameChecker.IsValidName(this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd()))
            {
                ret = false;
                this.InputErrorMessage = this.nameChecker.ErrorMessages.FirstOrDefault();
                return false;
            }

            // IsValidPaths judges the main and backup paths together, after each one has passed on
            // its own.
            if (!this.nameChecker.IsValidPaths(this.SettingAutoTransferCollection[0].MainPathVM.PathContent.TrimEnd(),  this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd()))
            {
                this.InputErrorMessage = this.SettingAutoTransferCollection[0].ServerName + " : " + this.nameChecker.ErrorMessages.FirstOrDefault();
                return false;
            }

            // Sub paths are validated only when the sub media row is shown. This matches what
            // MigrateServerInfo stores.
            if (this.SettingAutoTransferCollection[0].IsSubMediaShow)
            {
                pathList.Add(this.SettingAutoTransferCollection[0].SubPathVM.PathContent.TrimEnd());
                if (!this.pathCheck(this.SettingAutoTransferCollection[0].SubPathVM.PathContent.TrimEnd(), this.SettingAutoTransferCollection[0].ServerName))
                {
                    return false;
                }

                pathList.Add(this.SettingAutoTransferCollection[0].SubBackupPathVM.PathContent.TrimEnd());
                if (!this.pathCheck(this.SettingAutoTransferCollection[0].SubBackupPathVM.PathContent.TrimEnd(), this.SettingAutoTransferCollection[0].ServerName))
                {
                    return false;
                }

                if (!this.nameChecker.IsValidPaths(this.SettingAutoTransferCollection[0].SubPathVM.PathContent.TrimEnd(), this.SettingAutoTransferCollection[0].SubBackupPathVM.PathContent.TrimEnd()))
                {
                    this.InputErrorMessage = this.SettingAutoTransferCollection[0].ServerName + " : " + this.nameChecker.ErrorMessages.FirstOrDefault();
                    return false;
                }
            }

            // その他のCCUのチェック
            foreach (var settingAutoTransfer in this.AllServerSettingAutoTransferItem.ToList())
            {
                pathList.Add(settingAutoTransfer.MainPathVM.PathContent.TrimEnd());
                if (!this.pathCheck(settingAutoTransfer.MainPathVM.PathContent.TrimEnd(), settingAutoTransfer.ServerName))
                {
                    return false;
                }

                pathList.Add(settingAutoTransfer.MainBackupPathVM.PathContent.TrimEnd());
                if (!this.pathCheck(settingAutoTransfer.MainBackupPathVM.PathContent.TrimEnd(), settingAutoTransfer.ServerName))
                {
                    return false;
                }

                // Pair check for this CCU's main and backup paths.
                if (!this.nameChecker.IsValidPaths(settingAutoTransfer.MainPathVM.PathContent.TrimEnd(), settingAutoTransfer.MainBackupPathVM.PathContent.TrimEnd()))
                {
                    this.InputErrorMessage = settingAutoTransfer.ServerName + " : " + this.nameChecker.ErrorMessages.FirstOrDefault();
                    return false;
                }

                // Sub checks run only when this CCU shows sub media.
                if (settingAutoTransfer.IsSubMediaShow)
                {
                    pathList.Add(settingAutoTransfer.SubPathVM.PathContent.TrimEnd());

                    if (!this.pathCheck(settingAutoTransfer.SubPathVM.PathContent.TrimEnd(), settingAutoTransfer.ServerName))
                    {
                        return false;
                    }

                    pathList.Add(settingAutoTransfer.SubBackupPathVM.PathContent.TrimEnd());
                    if (!this.pathCheck(settingAutoTransfer.SubBackupPathVM.PathContent.TrimEnd(), settingAutoTransfer.ServerName))
                    {
                        return false;
                    }

                    if (!this.nameChecker.IsValidPaths(settingAutoTransfer.SubPathVM.PathContent.TrimEnd(), settingAutoTransfer.SubBackupPathVM.PathContent.TrimEnd()))
                    {
                        this.InputErrorMessage = settingAutoTransfer.ServerName + " : " + this.nameChecker.ErrorMessages.FirstOrDefault();
                        return false;
                    }
                }
            }

            // Trailing whitespace is written back to the fields only after every check has passed,
            // so a failed check leaves the user's input as typed. For example, "D:\Clips  "
            // becomes "D:\Clips".
            if (ret == true)
            {
                this.SettingAutoTransferCollection[0].MainPathVM.PathContent = this.SettingAutoTransferCollection[0].MainPathVM.PathContent.TrimEnd();
                this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent = this.SettingAutoTransferCollection[0].MainBackupPathVM.PathContent.TrimEnd();
                if (this.SettingAutoTransferCollection[0].IsSubMediaShow)
                {
                    this.SettingAutoTransferCollection[0].SubPathVM.PathContent = this.SettingAutoTransferCollection[0].SubPathVM.PathContent.TrimEnd();
                    this.SettingAutoTransferCollection[0].SubBackupPathVM.PathContent = this.SettingAutoTransferCollection[0].SubBackupPathVM.PathContent.TrimEnd();
                }

                // The same trimming is applied to port 1 of every CCU.
                foreach (var settingAutoTransfer in this.AllServerSettingAutoTransferItem.ToList())
                {
                    settingAutoTransfer.MainPathVM.PathContent = settingAutoTransfer.MainPathVM.PathContent.TrimEnd();
                    settingAutoTransfer.MainBackupPathVM.PathContent = settingAutoTransfer.MainBackupPathVM.PathContent.TrimEnd();
                    if (settingAutoTransfer.IsSubMediaShow)
                    {
                        settingAutoTransfer.SubPathVM.PathContent = settingAutoTransfer.SubPathVM.PathContent.TrimEnd();
                        settingAutoTransfer.SubBackupPathVM.PathContent = settingAutoTransfer.SubBackupPathVM.PathContent.TrimEnd();
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// A blank path means no destination and passes. Otherwise nameChecker decides, and a
        /// failure sets the message to the server name, " : ", and the checker's first error.
        /// </summary>
        private bool pathCheck(string path, string serverName)
        {
            bool ret = true;
            if (!string.IsNullOrEmpty(path) && !this.nameChecker.IsValidName(path))
            {
                ret = false;
                this.InputErrorMessage = serverName + " : " + this.nameChecker.ErrorMessages.FirstOrDefault();
            }

            return ret;
        }

        /// <summary>
        /// Closeボタンのクリック処理
        /// </summary>
        private void CloseAction()
        {
            // The window closes only when every check passes. Otherwise it stays open and shows
            // InputErrorMessage. CloseWindowAction must be assigned before this command runs.
            Logger.WriteOperation("Close CCUSettingPortDialog.");
            if (CheckInputValue())
            {
                this.CloseWindowAction();
            }
        }

        /// <summary>
        /// REEL番号の入力エラーチェック
        /// </summary>
        /// <param name="input">REEL番号</param>
        /// <returns>結果</returns>
        private bool CheckReelNo(string input)
        {
            bool ret = false;

            // Requires exactly three characters that parse to 0 through 999. "000" and "042" pass.
            // "42" fails on length, and "-05" parses to -5 and fails the range.
            if (!string.IsNullOrEmpty(input) && input.Length == 3 && int.TryParse(input, out int num) && num >= 0 && num <= 999)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// SHOT番号の入力エラーチェック
        /// </summary>
        /// <param name="input">SHOT番号</param>
        /// <returns>結果</returns>
        private bool CheckShotNo(string input)
        {
            bool ret = false;

            // Requires exactly four characters that parse to 1 through 9999. "0001" passes, "0000"
            // fails the range, and "123" fails on length.
            if (!string.IsNullOrEmpty(input) && input.Length == 4 && int.TryParse(input, out int num) && num >= 1 && num <= 9999)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// ネーミングルールのCCUにコピーする処理
        /// </summary>
        private void namingRuleCopyToAllCCUAction()
        {
            // Copies from the selected CCU's port 1 into port 1 of each CCU. The loop bound equals
            // the item count because both were built from the same collection in the constructor.
            // Nothing is re-validated until the next check.
            for (int serverCount = 0; serverCount < serverInfoCollection.Count; serverCount++)
            {
                if (NamingRuleType == NamingRuleType.F55)
                {
                    // Camera position, reel number and shot number are copied. The camera ID is
                    // not.
                    this.AllServerSettingNameRulesItem[serverCount].CameraPosition = this.SettingNameRulesItem[0].CameraPosition;
                    this.AllServerSettingNameRulesItem[serverCount].ReelNo = this.SettingNameRulesItem[0].ReelNo;
                    this.AllServerSettingNameRulesItem[serverCount].ShotNo = this.SettingNameRulesItem[0].ShotNo;
                }
                else if (NamingRuleType == NamingRuleType.Custom)
                {
                    // In Custom mode only the rule expression is copied.
                    this.AllServerSettingCustomNameRulesItem[serverCount].RuleExpression = this.SettingCustomNameRulesItem[0].RuleExpression;
                }
            }
        }

        /// <summary>
        /// 自動転送のCCUにコピーする処理
        /// </summary>
        private void autoTransferCopyToAllCCUAction()
        {
            // Copies the main and backup paths and the sub media visibility to port 1 of each CCU.
            // Sub paths are copied only when the source shows sub media. Targets whose sub media
            // is hidden keep their old sub paths, which MigrateServerInfo then clears.
            for(int serverCount = 0; serverCount < serverInfoCollection.Count; ++serverCount)
            {
                this.AllServerSettingAutoTransferItem[serverCount].MainPathVM.PathContent = this.SettingAutoTransferItem[0].MainPathVM.PathContent;
                this.AllServerSettingAutoTransferItem[serverCount].MainBackupPathVM.PathContent = this.SettingAutoTransferItem[0].MainBackupPathVM.PathContent;
                // Visibility is copied before the sub paths, so each target shows or hides its sub
                // row to match the source.
                this.AllServerSettingAutoTransferItem[serverCount].IsSubMediaShow = this.SettingAutoTransferItem[0].IsSubMediaShow;
                if (this.SettingAutoTransferItem[0].IsSubMediaShow)
                {
                    this.AllServerSettingAutoTransferItem[serverCount].SubPathVM.PathContent = this.SettingAutoTransferItem[0].SubPathVM.PathContent;
                    this.AllServerSettingAutoTransferItem[serverCount].SubBackupPathVM.PathContent = this.SettingAutoTransferItem[0].SubBackupPathVM.PathContent;
                }
            }
        }
    }
}
