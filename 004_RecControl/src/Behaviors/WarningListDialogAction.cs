/*
 * Opens the warning list as a window of its own and keeps at most one such window in the app. Its
 * WarningListDialogViewModel is built from the bound IngestManager and WarningDatas. Invoke
 * searches the open windows for the name warningListDialog, then restores and focuses a match
 * instead of creating another; only when none exists does the base class create the window.
 * Closing the window logs it, clears the base's reference and disposes the view model, so the next
 * opening starts fresh.
 */
using System.ComponentModel;
using System.Windows;
using Ingest;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;
using static RecControl.ViewModels.PortsPaneViewModel;
using Utility;

namespace RecControl.Behaviors
{
    public class WarningListDialogAction : DialogActionBase<WarningListDialog>
    {
        public static readonly DependencyProperty IngestManagerProperty
            = DependencyProperty.Register(nameof(IngestManager),
                typeof(IngestManager), typeof(WarningListDialogAction), new UIPropertyMetadata(null));

        public IngestManager IngestManager
        {
            get { return (IngestManager)GetValue(IngestManagerProperty); }
            set { SetValue(IngestManagerProperty, value); }
        }

        public static readonly DependencyProperty WarningVMProperty
            = DependencyProperty.Register(nameof(WarningVM),
                typeof(WarningDatas), typeof(WarningListDialogAction), new UIPropertyMetadata(null));

        /// <summary>
        /// Warning data handed unchanged to each new view model; it is null unless bound.
        /// </summary>
        public WarningDatas WarningVM
        {
            get { return (WarningDatas)GetValue(WarningVMProperty); }
            set { SetValue(WarningVMProperty, value); }
        }

        protected override RecControl.MVVM.DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            return new WarningListDialogViewModel(IngestManager, WarningVM);
        }

        protected override void Callback(RecControl.MVVM.DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // Passes the message on only when the dialog ended with OK and a callback exists.
            if (result && args != null && args.Callback != null)
            {
                args.Callback(args.Message);
            }
        }

        protected override void OnClosingDialog(object sender, CancelEventArgs e)
        {
            Logger.WriteOperation("Close WarningListDialog.");

            base.OnClosingDialog(sender, e);
            if (DialogVM != null && DialogVM is WarningListDialogViewModel)
            {
                DialogVM.Dispose();
                DialogVM = null;
            }
        }

        private static readonly string WarningListName = "warningListDialog";

        protected override void Invoke(object parameter)
        {
            bool showflg = true;
            var windows = Application.Current.Windows;
            if (windows != null)
            {
                for (var i = 0; i < windows.Count; i++)
                {
                    var window = windows[i];
                    if (window.Name == WarningListName)
                    {
                        // A minimized match is first set back to normal size, so it reappears
                        // before it is activated.
                        if (window.WindowState == WindowState.Minimized) { window.WindowState = WindowState.Normal; }
                        showflg = false;
                        window.Activate();
                    }
                }
            }
            if (showflg)
            {
                Logger.WriteOperation("Show WarningListDialog.");
                base.Invoke(parameter);
            }
        }
    }
}
