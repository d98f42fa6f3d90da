/*
 * Tracks which pane the global menu shows and turns menu clicks into state changes and events.
 * LayoutAction sets four visibility flags, each of which raises a property-change notification.
 * OnSelectionChanged then raises LayoutChanged only when the layout differs from the last one
 * reported. The isMultiServerMode field keeps the last chosen server mode across Home and Settings
 * clicks, so Home reopens the matching home pane. Exit only logs and raises ExitSelected, while
 * the help commands open a help file through the shell or show a modal About dialog filled from
 * language resources and assembly attributes.
 */
using System;
using System.Reflection;
using System.Windows;
using LangResource;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using RecControl.Utilitys;
using RecControl.Views;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// GlobalMenuPaneViewModel
    /// </summary>
    public class GlobalMenuPaneViewModel : ViewModelBase
    {
        /// <summary>
        /// Layout last reported through LayoutChanged. It starts as Single, so a first Single click
        /// raises no event.
        /// </summary>
        private LayoutType selectedLayout;

        /// <summary>
        /// Only the Single and Multi cases change this. Home reads it to choose which home pane to
        /// show, and Settings leaves it untouched.
        /// </summary>
        private bool isMultiServerMode;

        /// <summary>
        /// Raise event if menu selection changed
        /// </summary>
        public event EventHandler<LayoutChangedEventArgs> LayoutChanged;

        /// <summary>
        /// Raise event if menu exit selected
        /// </summary>
        public event EventHandler<EventArgs> ExitSelected;

        #region Commands

        /// <summary>
        /// LayoutCommand
        /// </summary>
        public Command<LayoutType> LayoutCommand {
            // The command is created on first read and then cached, so every binding gets the same
            // instance. The other three commands use the same pattern.
            get { return this.layoutCommand ?? (this.layoutCommand = new Command<LayoutType>(LayoutAction)); }
        }
        private Command<LayoutType> layoutCommand;

        /// <summary>
        /// ExitCommand
        /// </summary>
        public Command ExitCommand {
            get { return this.exitCommand ?? (this.exitCommand = new Command(ExitAction)); }
        }
        private Command exitCommand;

        /// <summary>
        /// HelpCommand
        /// </summary>
        public Command HelpCommand {
            get { return this.helpCommand ?? (this.helpCommand = new Command(HELPAction)); }
        }
        private Command helpCommand;

        /// <summary>
        /// HelpAboutCommand
        /// </summary>
        public Command HelpAboutCommand {
            get { return this.helpAboutCommand ?? (this.helpAboutCommand = new Command(HELPAboutAction)); }
        }
        private Command helpAboutCommand;

        #endregion Commands

        #region Properties

        /// <summary>
        /// Flag : HomePane show
        /// </summary>
        public bool IsHomePaneShow {
            get { return this.isHomePaneShow; }
            // The setter notifies even when the value does not change, and the other three flag
            // setters behave the same way.
            set {
                this.isHomePaneShow = value;
                NotifyPropertyChanged("IsHomePaneShow");
            }
        }
        private bool isHomePaneShow;

        /// <summary>
        /// Flag : SingleServerModeHomePane show
        /// </summary>
        public bool IsSingleServerModeHomePaneShow {
            get { return this.isSingleServerModeHomePaneShow; }
            set {
                this.isSingleServerModeHomePaneShow = value;
                NotifyPropertyChanged("IsSingleServerModeHomePaneShow");
            }
        }
        private bool isSingleServerModeHomePaneShow;

        /// <summary>
        /// Flag : MultiServerModeHomePane show
        /// </summary>
        public bool IsMultiServerModeHomePaneShow {
            get { return this.isMultiServerModeHomePaneShow; }
            set {
                this.isMultiServerModeHomePaneShow = value;
                NotifyPropertyChanged("IsMultiServerModeHomePaneShow");
            }
        }
        private bool isMultiServerModeHomePaneShow;

        /// <summary>
        /// Flag : SettingPane show
        /// </summary>
        public bool IsSettingPaneShow {
            get { return this.isSettingPaneShow; }
            set {
                this.isSettingPaneShow = value;
                NotifyPropertyChanged("IsSettingPaneShow");
            }
        }
        private bool isSettingPaneShow;

        #endregion Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public GlobalMenuPaneViewModel()
        {
            // Fields are set directly rather than through the setters, so no notifications fire
            // here. The start state shows the single-server home pane, with the multi-server home
            // and settings flags and isMultiServerMode left false.
            this.selectedLayout = LayoutType.Single;
            this.isHomePaneShow = true;
            this.isSingleServerModeHomePaneShow = true;
        }

        #region Commands Action

        /// <summary>
        /// LayoutAction
        /// </summary>
        /// <param name="layout"></param>
        private void LayoutAction(LayoutType layout)
        {
            // Each matched case sets all four flags, so either one home variant or the settings
            // pane is marked visible. A value not matched here changes no flags but still reaches
            // OnSelectionChanged.
            switch (layout) {
                case LayoutType.Home:
                    Logger.WriteOperation("Clicked Home button in GlobalMenu.");
                    this.IsHomePaneShow = true;
                    // Example: after Multi and then Channel, isMultiServerMode is still true, so
                    // Home shows the multi-server home pane and hides the single-server one.
                    this.IsSingleServerModeHomePaneShow = !this.isMultiServerMode;
                    this.IsMultiServerModeHomePaneShow = this.isMultiServerMode;
                    this.IsSettingPaneShow = false;
                    break;
                case LayoutType.Single:
                    Logger.WriteOperation("Clicked SingleServer mode button in GlobalMenu.");
                    this.isMultiServerMode = false;
                    this.IsHomePaneShow = true;
                    this.IsSingleServerModeHomePaneShow = true;
                    this.IsMultiServerModeHomePaneShow = false;
                    this.IsSettingPaneShow = false;
                    break;
                case LayoutType.Multi:
                    Logger.WriteOperation("Clicked MultiServer mode button in GlobalMenu.");
                    this.isMultiServerMode = true;
                    this.IsHomePaneShow = true;
                    this.IsSingleServerModeHomePaneShow = false;
                    this.IsMultiServerModeHomePaneShow = true;
                    this.IsSettingPaneShow = false;
                    break;
                // The Settings button sends Channel. It hides both home panes but keeps the server
                // mode for the next Home click.
                case LayoutType.Channel:
                    Logger.WriteOperation("Clicked Settings button in GlobalMenu.");
                    this.IsHomePaneShow = false;
                    this.IsSingleServerModeHomePaneShow = false;
                    this.IsMultiServerModeHomePaneShow = false;
                    this.IsSettingPaneShow = true;
                    break;
            }
            // This runs after the flags are set, so LayoutChanged subscribers already see the new
            // visibility state.
            OnSelectionChanged(layout);
        }

        /// <summary>
        /// MenuExitAction
        /// </summary>
        private void ExitAction()
        {
            Logger.WriteOperation("Clicked Exit button in GlobalMenu.");

            OnExitSelected();
        }

        /// <summary>
        /// HELPAction
        /// </summary>
        private void HELPAction()
        {
            Logger.WriteOperation("Clicked HELP to HELP button in GlobalMenu.");
            // HelpPath is combined with the application base directory below. Path.Combine returns
            // it unchanged if it is already rooted.
            string filePath = XmlResources.GetXmlResources().HelpPath;
            Logger.WriteDebug("Help file full path : {0}", filePath);
            try {
                // UseShellExecute = true makes the shell open the file with its associated
                // program.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(AppContext.BaseDirectory, filePath)) { UseShellExecute = true });
            }
            catch (Exception e) {
                // A failure to start the process is logged and swallowed, so the menu keeps
                // working.
                Logger.WriteError("Failed open HELP file job. FilePath : {0}, DetailMessage : {1}", filePath, e.Message);
            }
        }

        /// <summary>
        /// HELPAboutAction
        /// </summary>
        private void HELPAboutAction()
        {
            Logger.WriteOperation("Clicked About to HELP button in GlobalMenu.");
            var assembly = Assembly.GetExecutingAssembly();
            var versionAttr = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
            var copyrightAttr = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            // ShowDialog blocks until the dialog closes, so the view model is disposed only after
            // the user dismisses it.
            using (var aboutDialogVM = new AboutDialogViewModel()) {
                aboutDialogVM.Caption = XmlResources.GetXmlResources().AboutDlgCaption;
                aboutDialogVM.CloseButtonContent = XmlResources.GetXmlResources().AboutDlgCloseButton;
                aboutDialogVM.LicenseInfoButtonContent = XmlResources.GetXmlResources().AboutDlgLicenceInfoButton;
                aboutDialogVM.ApplicationName = XmlResources.GetXmlResources().ApplicationTitle;
                aboutDialogVM.VersionNumber = versionAttr.Version;
                aboutDialogVM.Copyright = copyrightAttr.Copyright;
                // Owner ties the dialog to the main window, so it stays in front of that window
                // while shown.
                var aboutDlg = new AboutDialog() {
                    DataContext = aboutDialogVM,
                    Owner = Application.Current.MainWindow,
                };
                aboutDlg.ShowDialog();
            }
        }

        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        /// <param name="layout"></param>
        private void OnSelectionChanged(LayoutType layout)
        {
            // With no subscriber, selectedLayout is not updated either, so a later call still
            // compares against the older value.
            if (this.LayoutChanged != null) {
                // Example: clicking Multi twice raises LayoutChanged only on the first click,
                // while Home after Channel raises it because the values differ.
                if (layout != this.selectedLayout) {
                    selectedLayout = layout;
                    this.LayoutChanged(this, new LayoutChangedEventArgs(this.selectedLayout));
                }
            }
        }

        /// <summary>
        /// OnExitSelected
        /// </summary>
        private void OnExitSelected()
        {
            // ExitSelected is raised on every click with no stored state. What exiting means is
            // left to the subscribers.
            if (this.ExitSelected != null) {
                this.ExitSelected(this, new EventArgs());
            }
        }

        #endregion Commands Action
    }
}
