/*
 * Opens the transfer job list as a window of its own over the bound IngestManager and keeps at
 * most one such window in the app. Invoke first looks through every open window for one named
 * transferJobListDialog; if it finds one, it restores and focuses it instead of creating another.
 * Only when there is none does the base class build the window with a new
 * TransferJobListDialogViewModel.
 */
using System.ComponentModel;
using System.Windows;
using Ingest;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;
using Utility;

namespace RecControl.Behaviors
{
    public class TransferJobListDialogAction : DialogActionBase<TransferJobListDialog>
    {
        public static readonly DependencyProperty IngestManagerProperty
            = DependencyProperty.Register(nameof(IngestManager),
                typeof(IngestManager), typeof(TransferJobListDialogAction), new UIPropertyMetadata(null));

        public IngestManager IngestManager
        {
            get { return (IngestManager)GetValue(IngestManagerProperty); }
            set { SetValue(IngestManagerProperty, value); }
        }

        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            return new TransferJobListDialogViewModel(IngestManager);
        }

        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // Passes the message on only when the dialog ended with OK and the message has a
            // callback.
            if (result && args != null && args.Callback != null)
            {
                args.Callback(args.Message);
            }
        }

        protected override void OnClosingDialog(object sender, CancelEventArgs e)
        {
            Logger.WriteOperation("Close JobListDialog.");

            // The base clears the dialog field first. The view model's timer is then stopped and
            // the view model disposed and dropped, so the next opening builds a fresh one.
            base.OnClosingDialog(sender, e);
            if (DialogVM != null && DialogVM is TransferJobListDialogViewModel)
            {
                (DialogVM as TransferJobListDialogViewModel).StopTimer();
                DialogVM.Dispose();
                DialogVM = null;
            }
        }

        private static readonly string JobListName = "transferJobListDialog";

        protected override void Invoke(object parameter)
        {
            bool showflg = true;
            WindowCollection windows = Application.Current.Windows;
            if (windows != null)
            {
                // Every window with that name is restored and activated, because the loop does not
                // stop at the first match.
                for (int i = 0; i < windows.Count; i++)
                {
                    Window window = windows[i];
                    if (window.Name == JobListName)
                    {
                        if (window.WindowState == WindowState.Minimized) { window.WindowState = WindowState.Normal; }
                        showflg = false;
                        window.Activate();
                    }
                }
            }
            if (showflg)
            {
                Logger.WriteOperation("Show JobListDialog.");
                base.Invoke(parameter);
            }
        }
    }
}
