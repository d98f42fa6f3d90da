/*
 * Holds the auto-transfer destination settings for one recording port. It keeps path-selector view
 * models for the main destination and its backup, and for the sub destination and its backup when
 * sub media is shown. The selectors are created in the constructor and released in Dispose.
 * RecPortNumberString formats the port number with a localized prefix. Changing the port raises
 * notification for that string rather than for the number.
 */
using RecControl.MVVM;
using LangResource;

namespace RecControl.ViewModels
{
    public class CCUSettingAutoTransferControlViewModel : ViewModelBase
    {
        int recPortNumber;
        SelectPathTextControlViewModel mainPathVM;
        SelectPathTextControlViewModel mainBackupPathVM;
        SelectPathTextControlViewModel subPathVM;
        SelectPathTextControlViewModel subBackupPathVM;
        bool isSubMediaShow;

        public CCUSettingAutoTransferControlViewModel(int num, bool isSubMediaShow, string serverName = "")
        {
            RecPortNumber = num;
            IsSubMediaShow = isSubMediaShow;
            MainPathVM = new SelectPathTextControlViewModel();
            MainBackupPathVM = new SelectPathTextControlViewModel();
            // The sub selectors are created only when sub media is shown at construction.
            // Otherwise SubPathVM and SubBackupPathVM stay null, and setting IsSubMediaShow to
            // true later does not create them.
            if (isSubMediaShow)
            {
                SubPathVM = new SelectPathTextControlViewModel();
                SubBackupPathVM = new SelectPathTextControlViewModel();
            }
            ServerName = serverName;
        }

        public int RecPortNumber
        {
            get { return recPortNumber; }
            set
            {
                if (recPortNumber != value)
                {
                    recPortNumber = value;
                    // Only RecPortNumberString is announced, so bindings to RecPortNumber itself
                    // are not refreshed by this setter.
                    RaisePropertyChanged(() => RecPortNumberString);
                }
            }
        }

        public SelectPathTextControlViewModel MainPathVM
        {
            get { return mainPathVM; }
            set
            {
                // The comparison is by reference, so assigning a different instance always
                // notifies, even if its contents match.
                if (!object.ReferenceEquals(mainPathVM, value))
                {
                    mainPathVM = value;
                    NotifyPropertyChanged("MainPathVM");
                }
            }
        }

        public SelectPathTextControlViewModel MainBackupPathVM
        {
            get { return mainBackupPathVM; }
            set
            {
                if (!object.ReferenceEquals(mainBackupPathVM, value))
                {
                    mainBackupPathVM = value;
                    NotifyPropertyChanged("MainBackupPathVM");
                }
            }
        }

        public SelectPathTextControlViewModel SubPathVM
        {
            get { return subPathVM; }
            set
            {
                if (!object.ReferenceEquals(subPathVM, value))
                {
                    subPathVM = value;
                    NotifyPropertyChanged("SubPathVM");
                }
            }
        }

        public SelectPathTextControlViewModel SubBackupPathVM
        {
            get { return subBackupPathVM; }
            set
            {
                if (!object.ReferenceEquals(subBackupPathVM, value))
                {
                    subBackupPathVM = value;
                    NotifyPropertyChanged("SubBackupPathVM");
                }
            }
        }

        public bool IsSubMediaShow
        {
            get { return isSubMediaShow; }
            set
            {
                if (value != isSubMediaShow)
                {
                    this.isSubMediaShow = value;
                    NotifyPropertyChanged("IsSubMediaShow");
                }
            }
        }

        public string RecPortNumberString
        {
            get
            {
                // The port number fills the resource's format placeholder. For example, a prefix
                // of "Port {0}" with port 2 gives "Port 2".
                return string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, RecPortNumber);
            }
        }

        public string ServerName { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each field is passed by reference so the helper acts on the field itself. The
                // sub fields may still be null here if sub media was not shown at construction.
                DisposeViewModel(ref mainPathVM);
                DisposeViewModel(ref mainBackupPathVM);
                DisposeViewModel(ref subPathVM);
                DisposeViewModel(ref subBackupPathVM);
            }

            // The owned selectors are released first, then the base class does its own cleanup.
            base.Dispose(disposing);
        }
    }
}
