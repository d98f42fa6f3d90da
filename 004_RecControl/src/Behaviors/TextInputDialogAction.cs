/*
 * Shows a modal text-entry dialog used both for renaming media files and for creating folders, and
 * answers the sender through the message callback. Invoke does nothing unless CanInvoke is true.
 * It copies its dependency properties into a TextInputDialogViewModel, takes the current name from
 * the message body, strips its extension for editing and shows the dialog over the main window. On
 * close, Type decides the Response: rename types get the kept extension re-attached, folder types
 * get the text as typed, and cancel always gives an empty string.
 */
using RecControl.ViewModels;
using RecControl.Utilitys;
using RecControl.Views;
using System.IO;
using System.Windows;
using System.Windows.Interactivity;
using System;

namespace RecControl.Behaviors
{
    public class TextInputDialogAction : TriggerAction<FrameworkElement>
    {
        public TextInputDialogAction()
        {
            // A bool dependency property defaults to false, so without this the action would never
            // run unless CanInvoke were set or bound.
            this.CanInvoke = true;
        }

        public static readonly DependencyProperty InputTargetProperty
            = DependencyProperty.Register("InputTarget", typeof(string),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        public string InputTarget
        {
            get { return (string)GetValue(InputTargetProperty); }
            set { SetValue(InputTargetProperty, value); }
        }

        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register("Caption", typeof(string),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty YESButtonContentProperty
            = DependencyProperty.Register("YESButtonContent", typeof(object),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        public object YESButtonContent
        {
            get { return GetValue(YESButtonContentProperty); }
            set { SetValue(YESButtonContentProperty, value); }
        }

        public static readonly DependencyProperty NOButtonContentProperty
            = DependencyProperty.Register("NOButtonContent", typeof(object),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        public object NOButtonContent
        {
            get { return GetValue(NOButtonContentProperty); }
            set { SetValue(NOButtonContentProperty, value); }
        }

        public static readonly DependencyProperty CanInvokeProperty
            = DependencyProperty.Register("CanInvoke", typeof(bool),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        /// <summary>
        /// 起動できるかどうか
        /// </summary>
        public bool CanInvoke
        {
            get { return (bool)GetValue(CanInvokeProperty); }
            set { SetValue(CanInvokeProperty, value); }
        }

        /// <summary>
        /// TextInputDialog.Typeからデータを受け取ってくる
        /// </summary>
        public static readonly DependencyProperty TypeProperty
            = DependencyProperty.Register("Type", typeof(TextInputDialogTypes),
                typeof(TextInputDialogAction), new UIPropertyMetadata());
        public TextInputDialogTypes Type
        {
            get { return (TextInputDialogTypes)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            //指定条件時にのみ、起動する
            if (!CanInvoke)
            {
                return;
            }
            // A parameter that is not MessageEventArgs becomes null and ends Invoke at the check
            // below, after the view model is filled but before any dialog appears.
            var e = parameter as MessageEventArgs;
            using (var Vm = new TextInputDialogViewModel())
            {
                Vm.InputTarget = this.InputTarget;
                Vm.Caption = this.Caption;
                Vm.YESButtonContent = this.YESButtonContent;
                Vm.NOButtonContent = this.NOButtonContent;
                Vm.Type = Type;

                if (e == null)
                {
                    return;
                }
                //FileNameの拡張子はみないし、編集した場合も拡張子は残す
                //なのでいったん、拡張子を預かっておく
                var fileName = e.Message.Body as string;
                string extension = Utils.GetExtensionOrEmpty(fileName);
                var fileNameOnly = Utils.GetFileNameWithoutExtensionOrEmpty(fileName);
                // Falls back to an empty text box when no base name is returned.
                Vm.InputText = (fileNameOnly != null) ? fileNameOnly : string.Empty;

                var dlg = new TextInputDialog { DataContext = Vm };
                dlg.Owner = Application.Current.MainWindow;
                // Setting DialogResult before Close makes ShowDialog return true, while closing
                // the window any other way returns false and so yields an empty Response.
                Vm.CloseWindowAction = new System.Action(() => {
                    dlg.DialogResult = true;
                    dlg.Close();
                });
                var ret = dlg.ShowDialog();
                if((ret.HasValue == true) && (e.Callback != null))
                {
                    // Stays empty for any Type value outside the four handled ones, even when the
                    // dialog was accepted.
                    string respons = string.Empty;
                    if (Type == TextInputDialogTypes.MediaFileRename)
                    {
                        // Rename types re-attach the kept extension, and the folder types below
                        // return the typed text as is.
                        respons = (ret.Value) ? GetFileNameHaveExtension(Vm.InputText, extension) : string.Empty;
                    }
                    else if (Type == TextInputDialogTypes.MediaCreateFolder)
                    {
                        respons = (ret.Value) ? Vm.InputText : string.Empty;
                    }
                    else if (Type == TextInputDialogTypes.UrmMediaFileRename)
                    {
                        respons = (ret.Value) ? GetFileNameHaveExtension(Vm.InputText, extension) : string.Empty;
                    }
                    else if (Type == TextInputDialogTypes.UrmMediaCreateFolder)
                    {
                        respons = (ret.Value) ? Vm.InputText : string.Empty;
                    }
                    e.Message.Response = respons;
                    e.Callback(e.Message);
                }
            }
        }

        /// <summary>
        /// Uses the same rebuild as the server dialog action, except that a trailing dot is not
        /// removed. With ".mxf" kept, "clip2" gives "clip2.mxf" but "clip2." gives "clip2..mxf",
        /// since Path.HasExtension is false for a trailing dot. An edited name whose extension
        /// differs from the kept one has the kept one appended.
        /// </summary>
        private string GetFileNameHaveExtension(string fileName, string extension)
        {
            string param = fileName;
            if(!string.IsNullOrEmpty(fileName))
            {
                //拡張子も入れて変更しているかどうか
                if(Path.HasExtension(fileName))
                {
                    if (!Utils.GetExtensionOrEmpty(fileName).Equals(extension))
                    {
                        param = fileName + extension;
                    }
                }
                else
                {
                    param = fileName + extension;
                }
            }
            return param;
        }
    }
}
