/*
 * Coordinates a list area made of a server list pane, a media list pane and a URM media list pane,
 * all built around one IngestManager. The transfer and retrieve buttons pass a FileInfoViewModel
 * collection as the command parameter. Each action checks the current server ID, gathers file
 * names, picks a target directory and hands the work to a child control's common method. A
 * selection change or refresh in the URM tree copies the selected path into the server list
 * control's urmDstPath. This view model owns the three child panes and disposes them with itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RecControl.Behaviors;
using RecControl.Models;
using Ingest;
using Ingest.Device;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using Utility;
using LangResource;

namespace RecControl.ViewModels
{
    internal class ListPaneViewModel : ViewModelBase
    {
        private Command<object> transferCommand;
        private Command<object> retrieveCommand;
        private Messenger errorMessenger;
        /// <summary>
        /// Backing fields for the series flags. The constructor selects the PWS4000 series and
        /// leaves the URM series unselected.
        /// </summary>
        private bool isUrmSeriesSelected;
        private bool isPWS4000SeriesSelected;

        #region Properties

        public ServerListPaneViewModel ServerListPaneVM { get; set; }

        public MediaListPaneViewModel MediaListPaneVM { get; set; }

        public UrmMediaListPaneViewModel UrmMediaListPaneVM2 { get; set; }

        public IngestManager IngestManager { get; set; }

        #endregion Properties

        #region Binding

        /// <summary>
        /// TransferCommand
        /// </summary>
        public Command<object> TransferCommand {
            get { return this.transferCommand ?? (this.transferCommand = new Command<object>(TransferAction)); }
        }

        /// <summary>
        /// RetrieveCommand
        /// </summary>
        public Command<object> RetrieveCommand {
            get { return this.retrieveCommand ?? (this.retrieveCommand = new Command<object>(RetrieveAction)); }
        }

        /// <summary>
        /// Error Messenger.
        /// </summary>
        public Messenger ErrorMessenger {
            // The messenger is created on first read. RaiseErrorMessenger is its only sender in
            // this class.
            get { return this.errorMessenger ?? (this.errorMessenger = new Messenger()); }
        }

        public bool IsUrmSeriesSelected {
            get { return this.isUrmSeriesSelected; }
            set { this.isUrmSeriesSelected = value;
                RaisePropertyChanged(() => IsUrmSeriesSelected);
            }
        }

        public bool IsPWS4000SeriesSelected {
            get { return this.isPWS4000SeriesSelected; }
            set {
                this.isPWS4000SeriesSelected = value;
                RaisePropertyChanged(() => IsPWS4000SeriesSelected);
            }
        }
        #endregion Binding

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ingestManager"></param>
        public ListPaneViewModel(IngestManager ingestManager)
        {
            this.IngestManager = ingestManager;
            // Every child pane receives the same IngestManager instance passed in here.
            this.ServerListPaneVM = new ServerListPaneViewModel(ingestManager);
            this.MediaListPaneVM = new MediaListPaneViewModel(ingestManager);
            this.IsUrmSeriesSelected = false;
            this.IsPWS4000SeriesSelected = true;
            this.UrmMediaListPaneVM2 = new UrmMediaListPaneViewModel(ingestManager);
            // Both selection changes and refreshes in the URM tree go to MediaSelectedChange, so
            // the server list's destination path follows the tree after a refresh too.
            this.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.SelectedChanged += new System.EventHandler<SelectedMediaChangedEventArg>(MediaSelectedChange);
            this.UrmMediaListPaneVM2.UrmMediaTreeViewControlVM.Refreshed += new System.EventHandler<SelectedMediaChangedEventArg>(MediaSelectedChange);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Child panes are released only on the disposing path. The null checks skip panes that
            // were never assigned.
            if (disposing) {
                if (this.ServerListPaneVM != null) {
                    this.ServerListPaneVM.Dispose();
                }
                if (this.MediaListPaneVM != null) {
                    this.MediaListPaneVM.Dispose();
                }
                if (this.UrmMediaListPaneVM2 != null) {
                    this.UrmMediaListPaneVM2.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region TransferCommand Action

        /// <summary>
        /// TransferAction
        /// </summary>
        /// <param name="param"></param>
        private void TransferAction(object param)
        {
            Logger.WriteOperation("Clicked transfer button.");
            // A param that is not an ObservableCollection<FileInfoViewModel> becomes null through
            // the as-cast. Like a negative current server ID, this ends the action after an error
            // log.
            var cvFileInfos = param as ObservableCollection<FileInfoViewModel>;
            int currentServerId = ServerConnectionManager.GetInstance().CurrentServerID;
            if (currentServerId < 0 || cvFileInfos == null) {
                Logger.WriteError("TransferAction Error.");
                return;
            }

            List<string> fileList = new List<string>();
            foreach (var cvFileInfo in cvFileInfos) {
                // A single item that is retrieving or cancelling a retrieve rejects the whole
                // batch with an error message, and nothing is transferred.
                if (cvFileInfo.TransferStatus == TransferStatus.Retrieving
                    || cvFileInfo.TransferStatus == TransferStatus.Cancelling_Retrieve) {
                    RaiseErrorMessenger(XmlResources.GetXmlResources().ServerListTransferRetrieveErrorMessage);
                    return;
                }
                fileList.Add(cvFileInfo.Name);
            }

            ServerModel serverModel = IngestManager.GetServerModel(currentServerId);
            string targetDir = "";
            // PWS2K, XDCAM and URM models take the target from the URM media list's current
            // directory. Every other model uses the regular media list's directory.
            if (serverModel == ServerModel.PWS2K || serverModel == ServerModel.XDCAM || ServerModelUtil.IsUrm(serverModel)) {
                targetDir = UrmMediaListPaneVM2.UrmMediaListControlVM.CurrentDirectory;
            }
            else {
                targetDir = MediaListPaneVM.MediaListControlVM.CurrentDirectory;
            }
            // An empty target directory, or a name list for which NotAny holds, ends the action
            // silently with no error message.
            if (string.IsNullOrEmpty(targetDir) || fileList.NotAny()) {
                return;
            }
            // The transfer always goes through MediaListControlVM, even when the directory came
            // from the URM pane.
            MediaListPaneVM.MediaListControlVM.TransferActionCommon(currentServerId, fileList, targetDir);
        }

        /// <summary>
        /// RetrieveAction
        /// </summary>
        /// <param name="param"></param>
        private void RetrieveAction(object param)
        {
            Logger.WriteOperation("Clicked retrieve button.");
            var cvFileInfos = param as ObservableCollection<FileInfoViewModel>;
            int currentServerId = ServerConnectionManager.GetInstance().CurrentServerID;
            if (currentServerId < 0 || cvFileInfos == null) {
                Logger.WriteError("RetrieveAction Error.");
                return;
            }

            List<string> fileList = new List<string>();
            foreach (var cvFileInfo in cvFileInfos) {
                // Only entries of type File are collected. Any other entries are dropped without
                // notice.
                if (cvFileInfo.Type == FileSystemType.File) {
                    fileList.Add(cvFileInfo.Name);
                }
            }
            // Unlike transfer, retrieve always uses the regular media list's directory, whatever
            // the server model.
            string targetDir = MediaListPaneVM.MediaListControlVM.CurrentDirectory;
            if (string.IsNullOrEmpty(targetDir) || fileList.NotAny()) {
                return;
            }
            ServerListPaneVM.ServerListControlVM.RetrieveActionCommon(currentServerId, fileList, targetDir);
        }

        private void MediaSelectedChange(object sender, SelectedMediaChangedEventArg e)
        {
            // The path is copied only when both the server list pane and its control exist.
            if (this.ServerListPaneVM != null && this.ServerListPaneVM.ServerListControlVM != null) {
                this.ServerListPaneVM.ServerListControlVM.urmDstPath = e.SelectedPath;
            }
        }
        #endregion

        #region Other Action

        private void RaiseErrorMessenger(string message)
        {
            // The message is raised inside ExecuteUIThreadAction. Its callback is empty, so no
            // follow-up runs afterwards.
            ExecuteUIThreadAction(() => {
                string content = message;
                this.ErrorMessenger.Raise(new Message(content), m => {
                });
            });
        }

        #endregion
    }
}
