/*
 * Shows a modal error dialog whose text comes either from this action's own properties or from a
 * message carried by the trigger parameter. Each time it fires, a new view model is filled with
 * the caption and the OK button content and attached to a dialog owned by the main window. When
 * the parameter is not a MessageEventArgs, the Message property is shown and Command runs only
 * after a true result. When it is one, the message body is shown and the dialog result goes back
 * through the message callback. The view model is disposed once the dialog has closed and the
 * result has been handled.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// 自己調整高さDialogを開くTigger
    /// </summary>
    public class AutoHightErrorDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// CommandProperty
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(AutoHightErrorDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// CommandParamterProperty
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
                "CommandParameter",
                typeof(object),
                typeof(AutoHightErrorDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="Message"/>
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                "Message",
                typeof(string),
                typeof(AutoHightErrorDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="Caption"/>
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
                "Caption",
                typeof(string),
                typeof(AutoHightErrorDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="OKButtonContent"/>
        /// </summary>
        public static readonly DependencyProperty OKButtonContentProperty =
            DependencyProperty.Register(
                "OKButtonContent",
                typeof(object),
                typeof(AutoHightErrorDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// 表示するメッセージ
        /// </summary>
        public string Message
        {
            // Read only on the path where the trigger parameter is not a MessageEventArgs; on the
            // message path the text comes from the message body.
            get { return (string)GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Commandプロパティ
        /// </summary>
        public ICommand Command
        {
            // Executed with CommandParameter only on the no-message path, and only when the dialog
            // returns true.
            get { return (ICommand)GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// CommandParameterプロパティ
        /// </summary>
        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// OKButtonContent
        /// </summary>
        public object OKButtonContent
        {
            // The wrapper is typed object, but the property is registered as string, so only a
            // string or null can be stored in it.
            get { return this.GetValue(OKButtonContentProperty); }
            set { this.SetValue(OKButtonContentProperty, value); }
        }

        /// <summary>
        /// キャプション
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { this.SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Invoke
        /// </summary>
        /// <param name="parameter">引数</param>
        protected override void Invoke(object parameter)
        {
            // Any parameter that is not a MessageEventArgs, null included, yields null here and
            // selects the property-driven branch below.
            var context = parameter as MessageEventArgs;

            // The using block disposes the view model after ShowDialog returns and the command or
            // callback has run, so both still see a live view model.
            using (AutoHightErrorDialogViewModel vm = new AutoHightErrorDialogViewModel())
            {
#pragma warning disable 0436
                vm.Caption = Caption;
#pragma warning restore 0436

                vm.OKButtonContent = OKButtonContent;

                // For example, an EventTrigger that passes ordinary event args lands here, while a
                // message-driven trigger that passes MessageEventArgs takes the else branch.
                if (context == null)
                {
                    vm.Message = this.Message;

                    var dlg = new AutoHightErrorDialog
                    {
                        DataContext = vm,
                        Owner = Application.Current.MainWindow,
                    };

                    // ShowDialog blocks until the window closes; a false or null result skips the
                    // command entirely.
                    var result = dlg.ShowDialog();
                    if (result.HasValue && result.Value && Command != null)
                    {
                        Command.Execute(this.CommandParameter);
                    }
                }
                else
                {
                    // A body that is not a string leaves Message null, and the dialog still opens.
                    vm.Message = context.Message.Body as string;

                    var dlg = new AutoHightErrorDialog
                    {
                        DataContext = vm,
                        Owner = Application.Current.MainWindow,
                    };
                    var result = dlg.ShowDialog();
                    // Unlike the branch above, false is also reported: Response becomes true or
                    // false, so the sender can tell a confirmation from a dismissal; only a null
                    // result or a missing callback skips it.
                    if (result.HasValue && context.Callback != null)
                    {
                        context.Message.Response = result.Value;
                        // The callback runs synchronously inside the using block, before the view
                        // model is disposed.
                        context.Callback(context.Message);
                    }
                }
            }
        }
    }
}
