/*
 * Lists the clip names of the server behind the ports pane's selected port, sorted, and lets the
 * user load one of them into that pane or cancel. Load calls OpenClip and then closes the dialog
 * with true; Cancel closes it with false.
 */
using System.Collections.ObjectModel;
using System.Linq;

using LangResource;
using Utility;

using RecControl.MVVM;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ポート一覧から、再生ポートに読み込むクリップを選ぶダイアログのViewModel
    /// </summary>
    public class MediaListDialogViewModel : DialogViewModelBase
    {
        #region Fields

        private PortsPaneViewModel portsPaneVM;

        private string selectedMedia;

        private Command loadCommand;

        private Command cancelCommand;

        #endregion

        #region Constructor

        public MediaListDialogViewModel(PortsPaneViewModel portsPaneVM)
        {
            this.portsPaneVM = portsPaneVM;
            this.Caption = XmlResources.GetXmlResources().MediaListDialogCaption;
            this.LoadButtonContent = XmlResources.GetXmlResources().MediaListDialogLoadButton;
            this.CancelButtonContent = XmlResources.GetXmlResources().MediaListDialogCancelButton;

            // With no pane, or no selected port, the list starts empty.
            var port = portsPaneVM != null ? portsPaneVM.SelectedViewPort : null;
            // The names are sorted with the default string comparer and copied into a new
            // collection once, here; this class does not update the collection afterwards.
            this.MediaList = port != null
                ? portsPaneVM.GetClipList(port.ServerId).OrderBy(x => x).ToObservableCollection()
                : new ObservableCollection<string>();
        }

        #endregion

        #region Properties

        public string Caption { get; private set; }

        public object LoadButtonContent { get; private set; }

        public object CancelButtonContent { get; private set; }

        /// <summary>
        /// 対象サーバのクリップ名一覧
        /// </summary>
        public ObservableCollection<string> MediaList { get; private set; }

        /// <summary>
        /// 選択中のクリップ名
        /// </summary>
        public string SelectedMedia
        {
            get { return this.selectedMedia; }
            set
            {
                if (value != this.selectedMedia)
                {
                    this.selectedMedia = value;
                    this.NotifyPropertyChanged("SelectedMedia");
                }
            }
        }

        /// <summary>
        /// 選択したクリップをポートに読み込んで閉じる
        /// </summary>
        public Command LoadCommand
        {
            get { return this.loadCommand ?? (this.loadCommand = new Command(this.LoadAction)); }
        }

        public Command CancelCommand
        {
            get { return this.cancelCommand ?? (this.cancelCommand = new Command(() => this.CloseDialog(false))); }
        }

        #endregion

        #region Private Methods

        private void LoadAction()
        {
            Logger.WriteOperation("Clicked MediaListDialog Load. clip: {0}", this.SelectedMedia);
            // With no clip selected or no pane, the click is ignored and the dialog stays open.
            if (string.IsNullOrEmpty(this.SelectedMedia) || this.portsPaneVM == null)
            {
                return;
            }

            // The clip is opened before the dialog closes, so closing with true always follows an
            // OpenClip call.
            this.portsPaneVM.OpenClip(this.SelectedMedia);
            this.CloseDialog(true);
        }

        #endregion
    }
}
