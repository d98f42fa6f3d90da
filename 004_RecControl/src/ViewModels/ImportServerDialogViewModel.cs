/*
 * Backs a dialog that imports a server definition from a JSON file and also builds a list of
 * transfer-target server labels. OK checks the path and its extension, reads the file as Shift_JIS
 * text, deserializes it into the nested ImportServerDatas contract, requires three fields and
 * rejects an IP address already present in ServerCollection. Any failure sets InputErrorMessage
 * and leaves the dialog open; success closes it with true and leaves the parsed data in
 * serverDatas. Separately, ServerItems turns ServerInfoList into display labels and records each
 * label's server id in serverData.
 */
using Ingest.Data;
using LangResource;
using RecControl.Behaviors;
using RecControl.Models.Checker;
using RecControl.MVVM;
using RecControl.Utilitys;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーインポートダイアログのViewModel
    /// </summary>
    public class ImportServerDialogViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// OKButtonのContent
        /// </summary>
        private object okbuttonContent;
        /// <summary>
        /// CancelButtonのContent
        /// </summary>
        private object cancelButtonContent;
        /// <summary>
        /// エラー確認のメッセンジャー
        /// </summary>
        private Messenger pathErrorConfirmMessenger = null;
        /// <summary>
        /// 入力チェックエラーメッセージ
        /// </summary>
        private string inputErrorMessage;
        /// <summary>
        /// OKCommand
        /// </summary>
        private Command okcommand;
        /// <summary>
        /// 転送先ファイル名チェッカー
        /// </summary>
        private TransferFolderNameChecker nameChecker = new TransferFolderNameChecker();
        /// <summary>
        /// インポートファイルパス
        /// </summary>
        private SelectPathTextControlViewModel importFile;
        /// <summary>
        /// ローカル->転送先取得済みか否か
        /// </summary>
        private bool isRetrieved;
        /// <summary>
        /// ローカルのサーバID
        /// </summary>
        private string serverId;
        /// <summary>
        /// ローカルのサーバ
        /// </summary>
        private string destServer;
        /// <summary>
        /// boolパーシャルtc
        /// </summary>
        private bool partial;
        /// <summary>
        /// Partial転送文字列
        /// </summary>
        private string partialTCString;
        /// <summary>
        /// 転送先サーバーリスト
        /// </summary>
        private List<ServerInfo> serverInfoList;
        /// <summary>
        /// 取得したサーバーデータ
        /// </summary>
        private Dictionary<string, string> serverData;
        /// <summary>
        /// サーバーデータ
        /// </summary>
        public ImportServerDatas serverDatas { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImportServerDialogViewModel()
        {
            // IsFileVisible is enabled and VisibleExtension set to a pattern for names ending in
            // .json; OkAction reuses the same pattern for its own extension check.
            this.importFile = new SelectPathTextControlViewModel();
            this.importFile.IsFileVisible = true;
            this.importFile.VisibleExtension = @"\.json$";
        }

        #endregion

        #region Properties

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
                return this.pathErrorConfirmMessenger ?? (this.pathErrorConfirmMessenger = new Messenger());
            }
        }

        /// <summary>
        /// OKCommand
        /// </summary>
        public Command OkCommand
        {
            get
            {
                if (this.okcommand == null) this.okcommand = new Command(this.OkAction);
                return this.okcommand;
            }
        }

        /// <summary>
        /// インポートファイルパスビューモデル
        /// </summary>
        public SelectPathTextControlViewModel ImportFile
        {
            get { return this.importFile; }
            set
            {
                if (this.importFile != value)
                {
                    this.importFile = value;
                    this.NotifyPropertyChanged("ImportFile");
                }
            }
        }

        /// <summary>
        /// コレクション
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> ServerCollection { get; set; }

        /// <summary>
        /// ローカル->転送先取得済みか否か
        /// </summary>
        public bool IsRetrieved
        {
            get { return isRetrieved; }
            set
            {
                if (value != isRetrieved)
                {
                    this.isRetrieved = value;
                    this.NotifyPropertyChanged("IsRetrieved");
                }
            }
        }

        /// <summary>
        /// ローカルのサーバID
        /// </summary>
        public string ServerId
        {
            get { return serverId; }
            set
            {
                if (value != serverId)
                {
                    this.serverId = value;
                    this.NotifyPropertyChanged("ServerId");
                }
            }
        }

        /// <summary>
        /// ローカルのサーバ
        /// </summary>
        public string DestServer
        {
            get { return this.destServer; }
            set
            {
                if (value != destServer)
                {
                    this.destServer = value;
                    this.NotifyPropertyChanged("DestServer");
                }
            }
        }

        /// <summary>
        /// Partial
        /// </summary>
        public bool Partial
        {
            get { return this.partial; }
            set
            {
                if (value != partial)
                {
                    this.partial = value;
                    this.NotifyPropertyChanged("Partial");
                }
            }
        }

        /// <summary>
        /// Partial転送文字列
        /// </summary>
        public string PartialTCString
        {
            get { return this.partialTCString; }
            set
            {
                if (value != partialTCString)
                {
                    this.partialTCString = value;
                    this.NotifyPropertyChanged("PartialTCString");
                }
            }
        }

        /// <summary>
        /// 転送先サーバーリスト
        /// </summary>
        public List<ServerInfo> ServerInfoList
        { 
            // The list is write-only here; it is read back only through ServerItems.
            set
            {
                if (value != serverInfoList)
                {
                    this.serverInfoList = value;
                    this.NotifyPropertyChanged("ServerInfoList");
                }
            }
        }

        /// <summary>
        /// 転送先サーバーリストから取得したラジオボタンリスト
        /// </summary>
        public String[] ServerItems
        {
            // Recomputed on every read, which also rebuilds serverData.
            get { return this.GetServerItems(); }
        }

        /// <summary>
        /// 転送先対象ファイル名
        /// </summary>
        public String FileName { get; set; }

        #endregion

        #region protected method

        /// <summary>
        /// 資源を解放します
        /// </summary>
        /// <param name="disposing">マネージ資源、アンマネージ資源の解放要求があるかどうか</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The import path view model is released only on a managed dispose.
                this.DisposeViewModel(ref this.importFile);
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
            // The path is logged as entered, before any validation.
            Logger.WriteOperation("Clicked Import Dialog OK. path: {0}", this.ImportFile.PathContent);

            // The empty-path check runs first, so the regex below never receives a null path.
            if (!this.CheckInputValue())
            {
                return;
            }

            // Same pattern as the file filter but case-insensitive, so "servers.JSON" passes,
            // while "servers.json.bak" fails because of the $ anchor.
            Regex filter = new Regex(importFile.VisibleExtension, RegexOptions.IgnoreCase);
            if (!filter.IsMatch(this.ImportFile.PathContent))
            {
                // エラーメッセージ
                InputErrorMessage = XmlResources.GetXmlResources().ServerImportNotCorrectFormatMessage;
                return;
            }

            string json;
            try
            {
                // Any failure while opening or reading, such as a missing file, is reported with
                // the nonexistent-path message.
                StreamReader sr = new StreamReader(this.ImportFile.PathContent, Encoding.GetEncoding("Shift_JIS"));
                json = sr.ReadToEnd();
                sr.Close();
            }
            catch (Exception)
            {
                // エラーメッセージ
                InputErrorMessage = XmlResources.GetXmlResources().ServerImportNotExistFilePathMessage;
                return;
            }

            // JSON Deserialize対応
            json = json.Replace("\n", "");
            // Line breaks are removed and surrounding whitespace trimmed before parsing; this also
            // strips any line breaks inside string values.
            json = json.Replace("\r", "");
            json = json.Trim();

            try
            {
                // JSONの整合性チェック
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ImportServerDatas));
                // The decoded Shift_JIS text is re-encoded as UTF-8, because
                // DataContractJsonSerializer reads JSON bytes in a Unicode encoding.
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                     // serverDatas is assigned here, before the required-field and duplicate
                     // checks, so it can hold data that is then rejected while the dialog stays
                     // open.
                     this.serverDatas = (ImportServerDatas)serializer.ReadObject(ms);

                }
  
            }
            catch (Exception)
            {
                // エラーメッセージ
                InputErrorMessage = XmlResources.GetXmlResources().ServerImportNotCorrectFormatMessage;
                // Malformed JSON or a type mismatch ends here with the same format message used
                // for a wrong extension.
                return;
            }

            // 必須項目チェック
            if (this.serverDatas.CcuModelName == null || this.serverDatas.IpAddr == null || this.serverDatas.FtpUserName == null)
            {
                // エラーメッセージ
                InputErrorMessage = XmlResources.GetXmlResources().ServerImportNotCorrectFormatMessage;
                // Missing ccu_model_name, ip_addr or ftp_user_name keys leave these properties
                // null and end the import here; the serial numbers and iso_model_name may be
                // absent.
                return;
            }
            else
            {
                // 登録済み判定
                for (int i = 0; i < ServerCollection.Count; i++)
                {
                    // Exact, case-sensitive string comparison against each registered IpAddress
                    // with no normalisation; the first match stops the import.
                    if (ServerCollection[i].IpAddress.Equals(this.serverDatas.IpAddr))
                    {
                        // 登録済みエラーメッセージ
                        InputErrorMessage = XmlResources.GetXmlResources().ServerImportExistIpAddressMessage;
                        return;
                    }
                }
            }

            // Reached only after every check has passed; the dialog closes with true.
            this.CloseDialogAction(true);
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckInputValue()
        {

            // Only emptiness is checked here; whether the file exists is found out later when it
            // is opened.
            if (!this.CheckValidPath(this.ImportFile.PathContent))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <param name="Path">インポートファイルパス</param>
        /// <returns>true:OK、false:NG</returns>
        private bool CheckValidPath(string Path)
        {
            // ファイルパス未入力
            if (string.IsNullOrEmpty(Path))
            {
                // Reuses the empty-destination-path message from the re-transfer resources.
                this.InputErrorMessage = XmlResources.GetXmlResources().ReTransferDestPathEmptyErrorMessgae;
                return false;
            }

            return true;
        }

        /// <summary>
        /// サーバーリスト情報を取得
        /// </summary>
        /// <returns>サーバーリスト情報</returns>
        private String[] GetServerItems()
        {
            List<String> serverItems = new List<string>();
            // A null list yields an empty array and leaves serverData as it was.
            if (serverInfoList != null)
            {
                serverData = new Dictionary<string, string>();
                // ResourcesからローカルのサーバIDと結びついたサーバー名を取得
                serverItems.Add(this.destServer);
                // The local server is always the first item; every label must be unique, because
                // Dictionary.Add throws ArgumentException on a duplicate key.
                serverData.Add(this.destServer, this.serverId);

                // ローカルサーバー以外をリストに追加
                foreach (ServerInfo server in serverInfoList)
                {
                    // int.Parse requires ServerId to hold a decimal integer and throws
                    // FormatException otherwise; the local server and XdcamHD servers are skipped.
                    if (server.ServerId != int.Parse(this.serverId) && server.ServerModel != Ingest.Device.ServerModel.XdcamHD)
                    {
                        // DirectExport servers are kept only when
                        // TransferHelper.CheckMovFile(FileName) returns false; all other remaining
                        // models are always kept.
                        if(server.ServerModel != Ingest.Device.ServerModel.DirectExport || false == TransferHelper.CheckMovFile(FileName))
                        {
                            // 転送先(サーバーIP)
                            var item = string.Format("{0} ({1})", server.GetName(), server.ControlConnectionInfo.Host);
                            // The label has the form "Name (host)" and is also the key that maps
                            // back to the server's id in serverData.
                            serverItems.Add(item);
                            serverData.Add(item, server.ServerId.ToString());
                        }
                    }
                }
            }
            return serverItems.ToArray();
        }
        #endregion

        /// <summary>
        /// Data contract for the import file: each DataMember name maps a JSON key to a property,
        /// and keys absent from the file leave the property null.
        /// </summary>
        [DataContract]
        public class ImportServerDatas
        {
            /// <summary>
            /// DataContractJsonSerializer creates instances without running this constructor, so
            /// these explicit nulls apply only to instances created in code.
            /// </summary>
            public ImportServerDatas()
            {
                this.CcuModelName = null;
                this.CcuSerialNum = null;
                this.IsoModelName = null;
                this.IsoSerialNum = null;
                this.IpAddr = null;
                this.FtpUserName = null;
            }

            [DataMember(Name = "ccu_model_name")]
            public string CcuModelName { get; set; }

            [DataMember(Name = "ccu_serial_num")]
            public string CcuSerialNum { get; set; }

            [DataMember(Name = "iso_model_name")]
            public string IsoModelName { get; set; }

            [DataMember(Name = "iso_serial_num")]
            public string IsoSerialNum { get; set; }

            [DataMember(Name = "ip_addr")]
            public string IpAddr { get; set; }

            [DataMember(Name = "ftp_user_name")]
            public string FtpUserName { get; set; }

        }
    }
}
