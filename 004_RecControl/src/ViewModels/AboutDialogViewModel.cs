/*
 * Holds the text and button contents an About dialog binds to, and raises a change notification
 * through the base class only when a setter gets a new value. The license command is created on
 * first read. When run, it logs the click, reads the EULA path from the XML resources, resolves it
 * against the application folder and opens it with the shell.
 */
using System;
using LangResource;
using RecControl.MVVM;
using System.Diagnostics;

namespace RecControl.ViewModels
{
    public class AboutDialogViewModel : ViewModelBase
    {
        private string caption;
        private string applicationName;
        private string versionNumber;
        private string copyright;
        private object licenseInfoButtonContent;
        private object closeButtonContent;
        private Command showEulaCommand;

        public AboutDialogViewModel()
        {
        }

        public string Caption
        {
            get { return caption; }
            set
            {
                // String inequality compares by value, so assigning equal text raises no
                // notification.
                if (value != caption)
                {
                    caption = value;
                    NotifyPropertyChanged("Caption");
                }
            }
        }

        public string ApplicationName
        {
            get { return applicationName; }
            set
            {
                if (value != applicationName)
                {
                    applicationName = value;
                    NotifyPropertyChanged("ApplicationName");
                }
            }
        }

        public string VersionNumber
        {
            get { return versionNumber; }
            set
            {
                if (value != versionNumber)
                {
                    versionNumber = value;
                    NotifyPropertyChanged("VersionNumber");
                }
            }
        }

        public string Copyright
        {
            get { return copyright; }
            set
            {
                if (value != copyright)
                {
                    copyright = value;
                    NotifyPropertyChanged("Copyright");
                }
            }
        }

        public object LicenseInfoButtonContent
        {
            get { return licenseInfoButtonContent; }
            set
            {
                // For object-typed content, != compares references, so a different but
                // equal-looking instance still notifies.
                if (value != licenseInfoButtonContent)
                {
                    licenseInfoButtonContent = value;
                    NotifyPropertyChanged("LicenseInfoButtonContent");
                }
            }
        }

        public object CloseButtonContent
        {
            get { return closeButtonContent; }
            set
            {
                if (value != closeButtonContent)
                {
                    closeButtonContent = value;
                    NotifyPropertyChanged("CloseButtonContent");
                }
            }
        }

        public Command ShowEulaCommand
        {
            // Built once and cached, so every binding that reads this property gets the same
            // Command instance.
            get { return this.showEulaCommand ?? (this.showEulaCommand = new Command(this.ShowEulaAction)); }
        }
        private void ShowEulaAction()
        {
            // 操作ログ
            Utility.Logger.WriteOperation("Clicked License Information button.");

            // EULAファイルフルパス
            string eulaFilePath = XmlResources.GetXmlResources().EulaPath;
            // This logs the path as stored in the resources, before it is combined with the base
            // directory.
            Utility.Logger.WriteDebug("EULA file full path : {0}", eulaFilePath);

            // EULAファイル実行
            try
            {
                // Path.Combine returns eulaFilePath unchanged when it is already rooted.
                // UseShellExecute lets the file open in the application the system associates with
                // it, rather than being run as an executable.
                Process.Start(new ProcessStartInfo(System.IO.Path.Combine(AppContext.BaseDirectory, eulaFilePath)) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                // Any failure here is only logged and not rethrown, so the dialog stays open with
                // no visible error.
                Utility.Logger.WriteError("Failed open EULA file job. FilePath : {0}, DetailMessage : {1}", eulaFilePath, e.Message);
            }
        }
    }
}
