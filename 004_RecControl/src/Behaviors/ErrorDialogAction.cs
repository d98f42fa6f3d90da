/*
 * Shows a modal error dialog when its trigger fires and reports how the user closed it. Caption
 * and OK button content always come from this action's bindable properties. The message and the
 * follow-up depend on whether the trigger passes a MessageEventArgs. Without one, the bound
 * Message is shown and the bound Command runs only after a true result. With one, the carried
 * message's body is shown, and its callback receives the result whether it is true or false.
 */
using RecControl.ViewModels;
using RecControl.Views;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class ErrorDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// All five properties default to null; a null Command just skips the follow-up call.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ErrorDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(ErrorDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message", typeof(String), typeof(ErrorDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(String), typeof(ErrorDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty OKButtonContentProperty = DependencyProperty.Register(
            "OKButtonContent", typeof(object), typeof(ErrorDialogAction), new UIPropertyMetadata(null));

        public ErrorDialogAction()
        {
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public object OKButtonContent
        {
            get { return GetValue(OKButtonContentProperty); }
            set { SetValue(OKButtonContentProperty, value); }
        }

        public String Caption
        {
            get { return (String)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// A new dialog view model is made on each invocation, and the using block disposes it only
        /// after ShowDialog has returned, so it lives exactly as long as the dialog.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            MessageEventArgs eventArgs = parameter as MessageEventArgs;
            using (ErrorDialogViewModel viewModel = new ErrorDialogViewModel())
            {
                viewModel.Caption = Caption;
                viewModel.OKButtonContent = OKButtonContent;
                if (eventArgs == null)
                {
                    viewModel.Message = this.Message;
                    var view = new ErrorDialog()
                    {
                        DataContext = viewModel,
                        Owner = Application.Current.MainWindow
                    };
                    bool? res = view.ShowDialog();
                    // A false or missing result leaves the Command unexecuted, and so does a null
                    // Command.
                    if (res.HasValue && res.Value == true && this.Command != null)
                    {
                        this.Command.Execute(this.CommandParameter);
                    }
                }
                else
                {
                    // A body that is not a string leaves the dialog message null.
                    viewModel.Message = eventArgs.Message.Body as string;
                    var view = new ErrorDialog()
                    {
                        DataContext = viewModel,
                        Owner = Application.Current.MainWindow
                    };
                    bool? res = view.ShowDialog();
                    // Unlike the branch above, a false result is reported too. Response is set to
                    // the dialog result and the same message object is passed back to the
                    // callback. Without a callback the result is dropped.
                    if (res.HasValue && eventArgs.Callback != null)
                    {
                        eventArgs.Message.Response = res.Value;
                        eventArgs.Callback(eventArgs.Message);
                    }
                }
            }
        }
    }
}
