/*
 * Shows a modal text-entry dialog for renaming a file on a recording server and reports the result
 * through a message callback. When the trigger fires with MessageEventArgs, Invoke copies the
 * bound dependency properties into a TextInputServerDialogViewModel, splits the extension off
 * InputText so only the base name is edited, and attaches the server model found by ServerId.
 * After the dialog closes, the message's Response is set to the entered name with the old
 * extension put back, or to an empty string on cancel, and then its Callback is called.
 */
using RecControl.ViewModels;
using RecControl.Models;
using RecControl.Utilitys;
using RecControl.Views;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class TextInputServerDialogAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty InputTargetProperty
            = DependencyProperty.Register("InputTarget", typeof(string),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());
        public string InputTarget
        {
            get { return (string)GetValue(InputTargetProperty); }
            set { SetValue(InputTargetProperty, value); }
        }

        public static readonly DependencyProperty InputTextProperty
            = DependencyProperty.Register("InputText", typeof(string),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());
        public string InputText
        {
            get { return (string)GetValue(InputTextProperty); }
            set { SetValue(InputTextProperty, value); }
        }

        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register("Caption", typeof(string),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty YESButtonContentProperty
            = DependencyProperty.Register("YESButtonContent", typeof(object),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());
        public object YESButtonContent
        {
            get { return GetValue(YESButtonContentProperty); }
            set { SetValue(YESButtonContentProperty, value); }
        }

        public static readonly DependencyProperty NOButtonContentProperty
            = DependencyProperty.Register("NOButtonContent", typeof(object),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());
        public object NOButtonContent
        {
            get { return GetValue(NOButtonContentProperty); }
            set { SetValue(NOButtonContentProperty, value); }
        }

        public static readonly DependencyProperty MaxLengthProperty
            = DependencyProperty.Register("MaxLength", typeof(int),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata(255));
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly DependencyProperty ServerIdProperty
            = DependencyProperty.Register("ServerId", typeof(int),
                typeof(TextInputServerDialogAction), new UIPropertyMetadata());
        public int ServerId
        {
            get { return (int)GetValue(ServerIdProperty); }
            set { SetValue(ServerIdProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            var e = parameter as MessageEventArgs;
            // The view model is disposed when Invoke leaves this block, including on the early
            // return below.
            using (var Vm = new TextInputServerDialogViewModel())
            {
                Vm.InputTarget = this.InputTarget;
                Vm.Caption = this.Caption;
                //Vm.InputText は元々の拡張子は削る
                string extension = Utils.GetExtensionOrEmpty(this.InputText);
                Vm.InputText = Utils.GetFileNameWithoutExtensionOrEmpty(this.InputText);
                Vm.YESButtonContent = this.YESButtonContent;
                Vm.NOButtonContent = this.NOButtonContent;
                Vm.MaxLength = this.MaxLength;
                Vm.Model = ServerConnectionManager.GetInstance().GetServerModel(ServerId);

                // Without MessageEventArgs there is no callback to answer, so no dialog is shown,
                // though the view model above is still filled and then disposed.
                if (e == null)
                {
                    return;
                }

                var dlg = new TextInputServerDialog { DataContext = Vm };
                dlg.Owner = Application.Current.MainWindow;
                // Setting DialogResult to true before Close makes ShowDialog return true, while
                // closing the window any other way returns false.
                Vm.CloseWindowAction = new System.Action(() => {
                    dlg.DialogResult = true;
                    dlg.Close();
                });
                var checkResult = dlg.ShowDialog();
                // Accept and cancel both reach the callback, and only the Response differs.
                if ((checkResult.HasValue == true) && (e.Callback != null))
                {
                    string respons = string.Empty;
                    // An accepted but empty entry also gives an empty string, because
                    // GetFileNameHaveExtension returns empty text unchanged, so the callback
                    // cannot tell it apart from cancel.
                    respons = checkResult.Value ? GetFileNameHaveExtension(Vm.InputText, extension) : string.Empty;
                    e.Message.Response = respons;
                    e.Callback(e.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds the full name from the edited text. With ".mxf" kept, "clip2" gives
        /// "clip2.mxf", and "clip2." first loses its trailing dot and also gives "clip2.mxf", since
        /// Path.HasExtension is false for a trailing dot. Text that already has an extension is
        /// kept if that extension matches the old one; otherwise the old one is appended after it.
        /// Null or empty text is returned unchanged.
        /// </summary>
        private string GetFileNameHaveExtension(string fileName, string extension)
        {
            string param = fileName;
            if (!string.IsNullOrEmpty(fileName))
            {
                //拡張子も入れて変更しているかどうか
                if (Path.HasExtension(fileName))
                {
                    if (!Utils.GetExtensionOrEmpty(fileName).Equals(extension))
                    {
                        param = fileName + extension;
                    }
                }
                else
                {
                    if (fileName.Last() == '.')
                    {
                        fileName = fileName.Remove(fileName.Length - 1);
                    }
                    param = fileName + extension;
                }
            }
            return param;
        }
    }
}
