/*
 * Base for trigger actions that open a window of type T, with a view model from CreateViewModel,
 * and pass the user's result back. With IsModal the window blocks, and the result reaches
 * ResultAction after ShowDialog returns, before the view model is disposed. Otherwise the window
 * stays open beside the app, its view model is kept in DialogVM, and the result is delivered when
 * the view model calls CloseDialogAction. The dialog field holds the open window and is cleared
 * when it closes, which is how a later Invoke knows whether one exists.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using RecControl.MVVM;

namespace RecControl.Behaviors
{
    public abstract class DialogActionBase<T> : TriggerAction<FrameworkElement> where T : Window, new()
    {
        public static readonly DependencyProperty OkCommandProperty
            = DependencyProperty.Register(nameof(OkCommand),
                typeof(ICommand), typeof(DialogActionBase<T>), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CancelCommandProperty
            = DependencyProperty.Register(nameof(CancelCommand),
                typeof(ICommand), typeof(DialogActionBase<T>), new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsModalCommandProperty
            = DependencyProperty.Register(nameof(IsModal),
                typeof(bool), typeof(DialogActionBase<T>), new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsSingletonCommandProperty
            = DependencyProperty.Register(nameof(IsSingleton),
                typeof(bool), typeof(DialogActionBase<T>), new UIPropertyMetadata(true));

        /// <summary>
        /// When Owner is null, the action hooks the main window's Closing event instead, so that
        /// the dialog still closes with the app.
        /// </summary>
        public static readonly DependencyProperty OwnerProperty
            = DependencyProperty.Register(nameof(Owner),
                typeof(Window), typeof(DialogActionBase<T>), new PropertyMetadata { PropertyChangedCallback = null });

        public ICommand OkCommand
        {
            get { return (ICommand)GetValue(OkCommandProperty); }
            set { SetValue(OkCommandProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public bool IsModal
        {
            get { return (bool)GetValue(IsModalCommandProperty); }
            set { SetValue(IsModalCommandProperty, value); }
        }

        public bool IsSingleton
        {
            get { return (bool)GetValue(IsSingletonCommandProperty); }
            set { SetValue(IsSingletonCommandProperty, value); }
        }

        public Window Owner
        {
            get { return (Window)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        /// <summary>
        /// Window currently open from this action, or null. It is set when the window is created
        /// and cleared by CloseAction.
        /// </summary>
        private T dialog;
        /// <summary>
        /// View model of the modeless window. It outlives a single Invoke and is disposed here only
        /// when a new modeless window replaces it.
        /// </summary>
        protected RecControl.MVVM.DialogViewModelBase DialogVM { get; set; }

        protected override void Invoke(object parameter)
        {
            // An existing window is brought forward, but the call still goes on below.
            if (dialog != null)
            {
                dialog.Activate();
            }

            MessageEventArgs args = parameter as MessageEventArgs;

            if (IsModal)
            {
                // The view model is disposed when ShowDialog returns, so the commands and Callback
                // receive it while it is still live.
                using (RecControl.MVVM.DialogViewModelBase vm = CreateViewModel(args))
                {
                    dialog = new T
                    {
                        DataContext = vm,
                    };
                    dialog.Closing += OnClosingDialog;
                    dialog.Owner = Owner;
                    if (Owner == null)
                    {
                        // Removing the handler before adding it keeps a single handler on the main
                        // window however often Invoke runs.
                        Application.Current.MainWindow.Closing -= OnMainClosingDialog;
                        Application.Current.MainWindow.Closing += OnMainClosingDialog;
                    }

                    ShowModalDialog(args, vm);
                }
            }
            else
            {
                if (dialog == null)
                {
                    // Disposes the view model of an earlier modeless window before a new one is
                    // created.
                    if (DialogVM != null)
                    {
                        DialogVM.Dispose();
                    }

                    DialogVM = CreateViewModel(args);

                    dialog = new T
                    {
                        DataContext = DialogVM,
                    };
                    dialog.Closing += OnClosingDialog;
                    dialog.Owner = Owner;
                    if (Owner == null)
                    {
                        Application.Current.MainWindow.Closing -= OnMainClosingDialog;
                        Application.Current.MainWindow.Closing += OnMainClosingDialog;
                    }

                    ShowModelessDialog(args, DialogVM);
                }
                else
                {
                    // With IsSingleton, an open window is restored from minimized and focused.
                    // Without it, Show runs again on the same window, and a new close action that
                    // uses these args is bound to the same DialogVM.
                    if (IsSingleton)
                    {
                        if (dialog.WindowState == WindowState.Minimized) { dialog.WindowState = WindowState.Normal; }
                        dialog.Activate();
                    }
                    else
                    {
                        ShowModelessDialog(args, DialogVM);
                    }
                }
            }
        }

        protected abstract RecControl.MVVM.DialogViewModelBase CreateViewModel(MessageEventArgs args);
        protected abstract void Callback(RecControl.MVVM.DialogViewModelBase vm, MessageEventArgs args, bool result);

        /// <summary>
        /// Any close, whether asked for by the view model or made with the window's own controls,
        /// clears the dialog field here without setting a result.
        /// </summary>
        protected virtual void OnClosingDialog(object sender, CancelEventArgs e)
        {
            CloseAction(false);
        }

        protected virtual void OnMainClosingDialog(object sender, CancelEventArgs e)
        {
            // The dialog is closed only when no earlier handler has cancelled the main window's
            // close.
            if ((dialog != null) && (e.Cancel == false))
            {
                dialog.Close();
            }
        }

        /// <summary>
        /// fromVM is true when the view model asked to close. A modal window then gets DialogResult,
        /// which ends ShowDialog with that value; a modeless window has none and is closed instead.
        /// </summary>
        protected void CloseAction(bool fromVM, bool result = false)
        {
            if (dialog != null)
            {
                if (fromVM && !IsModal)
                {
                    var modeless = dialog;
                    dialog = null;
                    modeless.Close();
                    return;
                }
                if (fromVM)
                {
                    dialog.DialogResult = result;
                }
                dialog = null;
            }
        }

        private void ShowModelessDialog(MessageEventArgs args, DialogViewModelBase vm)
        {
            // The result is delivered before the dialog field is cleared.
            vm.CloseDialogAction = (result) =>
            {
                if (vm != null)
                {
                    this.ResultAction(args, vm, result);
                }
                CloseAction(fromVM: true, result: result);
            };
            dialog.Show();
        }

        private void ShowModalDialog(MessageEventArgs args, DialogViewModelBase vm)
        {
            vm.CloseDialogAction = (result) =>
            {
                CloseAction(fromVM: true, result: result);
            };

            var showed = dialog.ShowDialog();

            if (showed.HasValue)
            {
                ResultAction(args, vm, showed.Value);
            }
        }

        /// <summary>
        /// Without a MessageEventArgs, OkCommand gets the view model on true, and CancelCommand
        /// gets it on false or when OkCommand is null. With one, the subclass's Callback handles
        /// the result.
        /// </summary>
        private void ResultAction(MessageEventArgs args, DialogViewModelBase vm, bool result)
        {
            if (args == null)
            {
                if (result && OkCommand != null)
                {
                    OkCommand.Execute(vm);
                }
                else
                {
                    if (CancelCommand != null)
                    {
                        CancelCommand.Execute(vm);
                    }
                }
            }
            else
            {
                Callback(vm, args, result);
            }
        }
    }
}
