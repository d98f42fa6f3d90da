/*
 * View model of the modeless warning list window. It holds the list's view model and keeps the
 * warning count that the list reports; OkCommand closes the window.
 */
using Ingest;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using Utility;
using static RecControl.ViewModels.PortsPaneViewModel;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ワーニング一覧ダイアログのViewModel
    /// </summary>
    public class WarningListDialogViewModel : DialogViewModelBase
    {
        private WarningListControlViewModel warningListControlVM;
        /// <summary>
        /// Kept as text for display; it starts from WarningDatas and then follows each
        /// WarningListUpdated.
        /// </summary>
        private string warningCount;
        private Command okCommand;

        public WarningListDialogViewModel(IngestManager ingestManager, WarningDatas warningDatas)
        {
            this.warningListControlVM = new WarningListControlViewModel(ingestManager, warningDatas);
            this.warningListControlVM.WarningListUpdated += this.OnWarningListUpdated;
            // Read from warningDatas directly because the list's first Refresh ran inside its
            // constructor, before the handler above was added; with no warningDatas it shows "0".
            this.WarningCount = warningDatas != null ? warningDatas.WarningCount.ToString() : "0";
        }

        /// <summary>ワーニング一覧のViewModel</summary>
        public WarningListControlViewModel WarningListControlVM
        {
            get { return this.warningListControlVM; }
        }

        /// <summary>ワーニング件数</summary>
        public string WarningCount
        {
            get { return this.warningCount; }
            // PropertyChanged is raised only when the text differs, so an update with the same
            // count notifies nothing.
            private set { if (value != this.warningCount) { this.warningCount = value; this.NotifyPropertyChanged("WarningCount"); } }
        }

        /// <summary>OKボタンのコマンド</summary>
        public Command OkCommand
        {
            // Created on first access and reused afterwards.
            get { return this.okCommand ?? (this.okCommand = new Command(this.OkAction)); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.warningListControlVM != null)
            {
                this.warningListControlVM.WarningListUpdated -= this.OnWarningListUpdated;
                // The handler is removed first, so no count update reaches this dialog while the
                // list's view model is being disposed.
                this.DisposeViewModel(ref this.warningListControlVM);
            }
            base.Dispose(disposing);
        }

        private void OnWarningListUpdated(object sender, WarningDatasEventArg e)
        {
            this.WarningCount = e.WarningCount;
        }

        private void OkAction()
        {
            Logger.WriteOperation("Clicked WarningListDialog OK.");
            // Closes the window after the click has been logged.
            this.CloseDialog(true);
        }
    }
}
