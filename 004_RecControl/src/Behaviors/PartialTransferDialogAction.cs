/*
 * Opens the dialog for transferring part of a clip from a server. Invoke builds the view model
 * from ServerId and ClipName, copies in the input target, the caption and the Yes and No button
 * contents, and gives it an action that closes the dialog with a true result. The trigger
 * parameter must be a MessageEventArgs whose body is a bool telling whether recording was under
 * way when the dialog opened; without one, nothing is shown. After the dialog closes, the view
 * model's Output is written to the message response and passed to the callback. The view model is
 * disposed at the end of Invoke. A private helper appends a file extension to a name unless that
 * exact extension is already present.
 */
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using RecControl.Models;
using RecControl.ViewModels;
using RecControl.Views;
using RecControl.Utilitys;
using System.IO;
using Ingest.Device;


namespace RecControl.Behaviors
{
    /// <summary>
    /// 部分転送ダイアログを開くアクション
    /// </summary>
    public class PartialTransferDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>InputTarget</summary>
        public static readonly DependencyProperty InputTargetProperty =
            DependencyProperty.Register(
                "InputTarget",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>ClipName</summary>
        public static readonly DependencyProperty ClipNameProperty =
            DependencyProperty.Register(
                "ClipName",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>StartHour</summary>
        public static readonly DependencyProperty StartHourProperty =
            DependencyProperty.Register(
                "StartHour",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>StartMinute</summary>
        public static readonly DependencyProperty StartMinuteProperty =
            DependencyProperty.Register(
                "StartMinute",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>StartSecond</summary>
        public static readonly DependencyProperty StartSecondProperty =
            DependencyProperty.Register(
                "StartSecond",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>StartFrame</summary>
        public static readonly DependencyProperty StartFrameProperty =
            DependencyProperty.Register(
                "StartFrame",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>EndHour</summary>
        public static readonly DependencyProperty EndHourProperty =
            DependencyProperty.Register(
                "EndHour",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>EndMinute</summary>
        public static readonly DependencyProperty EndMinuteProperty =
            DependencyProperty.Register(
                "EndMinute",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>EndSecond</summary>
        public static readonly DependencyProperty EndSecondProperty =
            DependencyProperty.Register(
                "EndSecond",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>EndFrame</summary>
        public static readonly DependencyProperty EndFrameProperty =
            DependencyProperty.Register(
                "EndFrame",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="Caption"/>
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
                "Caption",
                typeof(string),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="YESButtonContent"/>
        /// </summary>
        public static readonly DependencyProperty YESButtonContentProperty =
            DependencyProperty.Register(
                "YESButtonContent",
                typeof(object),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="NOButtonContent"/>
        /// </summary>
        public static readonly DependencyProperty NOButtonContentProperty =
            DependencyProperty.Register(
                "NOButtonContent",
                typeof(object),
                typeof(PartialTransferDialogAction),
                new UIPropertyMetadata());

        /// <summary>
        /// <see cref="MaxLength"/>
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
           DependencyProperty.Register(
               "MaxLength",
               typeof(int),
               typeof(PartialTransferDialogAction),
               new UIPropertyMetadata(255));

        /// <summary>
        /// <see cref="ServerId"/>
        /// </summary>
        public static readonly DependencyProperty ServerIdProperty =
           DependencyProperty.Register(
               "ServerId",
               typeof(int),
               typeof(PartialTransferDialogAction),
               new UIPropertyMetadata());

        /// <summary>
        /// インプットターゲット
        /// </summary>
        public string InputTarget
        {
            get { return (string)this.GetValue(InputTargetProperty); }
            set { this.SetValue(InputTargetProperty, value); }
        }

        /// <summary>
        /// 対象クリップの物理名
        /// </summary>
        public string ClipName
        {
            get { return (string)this.GetValue(ClipNameProperty); }
            set { this.SetValue(ClipNameProperty, value); }
        }

        /// <summary>
        /// スタートタイムコード時間
        /// </summary>
        public string StartHour
        {
            get { return (string)this.GetValue(StartHourProperty); }
            set { this.SetValue(StartHourProperty, value); }
        }

        /// <summary>
        /// スタートタイムコード分
        /// </summary>
        public string StartMinute
        {
            get { return (string)this.GetValue(StartMinuteProperty); }
            set { this.SetValue(StartMinuteProperty, value); }
        }

        /// <summary>
        /// スタートタイムコード秒
        /// </summary>
        public string StartSecond
        {
            get { return (string)this.GetValue(StartSecondProperty); }
            set { this.SetValue(StartSecondProperty, value); }
        }

        /// <summary>
        /// スタートタイムコードフレーム
        /// </summary>
        public string StartFrame
        {
            get { return (string)this.GetValue(StartFrameProperty); }
            set { this.SetValue(StartFrameProperty, value); }
        }

        /// <summary>
        /// エンドタイムコード時間
        /// </summary>
        public string EndHour
        {
            get { return (string)this.GetValue(EndHourProperty); }
            set { this.SetValue(EndHourProperty, value); }
        }

        /// <summary>
        /// エンドタイムコード分
        /// </summary>
        public string EndMinute
        {
            get { return (string)this.GetValue(EndMinuteProperty); }
            set { this.SetValue(EndMinuteProperty, value); }
        }

        /// <summary>
        /// エンドタイムコード秒
        /// </summary>
        public string EndSecond
        {
            get { return (string)this.GetValue(EndSecondProperty); }
            set { this.SetValue(EndSecondProperty, value); }
        }

        /// <summary>
        /// エンドタイムコードフレーム
        /// </summary>
        public string EndFrame
        {
            get { return (string)this.GetValue(EndFrameProperty); }
            set { this.SetValue(EndFrameProperty, value); }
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
        /// YESButtonセットコンテンツ
        /// </summary>
        public object YESButtonContent
        {
            get { return this.GetValue(YESButtonContentProperty); }
            set { this.SetValue(YESButtonContentProperty, value); }
        }

        /// <summary>
        /// NOButtonセットコンテンツ
        /// </summary>
        public object NOButtonContent
        {
            get { return this.GetValue(NOButtonContentProperty); }
            set { this.SetValue(NOButtonContentProperty, value); }
        }

        /// <summary>
        /// 最大文字数
        /// </summary>
        public int MaxLength
        {
            get { return (int)this.GetValue(MaxLengthProperty); }
            set { this.SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// 部分転送実施サーバのID
        /// </summary>
        public int ServerId
        {
            get { return (int)this.GetValue(ServerIdProperty); }
            set { this.SetValue(ServerIdProperty, value); }
        }

        /// <summary>
        /// Invoke
        /// </summary>
        /// <param name="parameter">引数</param>
        protected override void Invoke(object parameter)
        {
            var context = parameter as MessageEventArgs;

            // ServerId and ClipName are read only here, at construction, so both must be bound
            // before the trigger fires; the using block disposes the view model once the callback
            // has returned.
            using (PartialTransferDialogViewModel viewmodel = new PartialTransferDialogViewModel(this.ServerId, this.ClipName))
            {
#pragma warning disable 0436
                viewmodel.InputTarget = this.InputTarget;
                viewmodel.Caption = this.Caption;
#pragma warning restore 0436
                viewmodel.YESButtonContent = this.YESButtonContent;
                viewmodel.NOButtonContent = this.NOButtonContent;

                // The lookup runs before the context check, so it happens even when Invoke returns
                // without opening a dialog.
                ServerModel servermodel = ServerConnectionManager.GetInstance().GetServerModel(this.ServerId);
                // Without a MessageEventArgs, the view model is built, configured and disposed,
                // but no dialog appears.
                if (context == null)
                {
                    return;
                }
                else
                {

                    // The body must be a boxed bool; the unboxing cast throws for null or for any
                    // other type.
                    viewmodel.IsRecordingWhenOpenedDialog = (bool)context.Message.Body;

                    var dlg = new PartialTransferDialog()
                    {
                        DataContext = viewmodel,
                        Owner = Application.Current.MainWindow,
                    };

                    // ダイアログウィンドウを閉じる処理を定義
                    viewmodel.CloseWindowAction = () =>
                    {
                        dlg.DialogResult = true;
                        dlg.Close();
                    };

                    var result = dlg.ShowDialog();
                    // Both true and false results reach the callback, so the sender receives
                    // Output after a cancel as well; only a null result or a missing callback
                    // skips it.
                    if (result.HasValue && context.Callback != null)
                    {
                        context.Message.Response = viewmodel.Output;
                        context.Callback(context.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Returns null or empty names unchanged. The extension is expected with its leading dot,
        /// since it is concatenated directly. For example, with ".mxf": "clip" becomes "clip.mxf";
        /// "clip." counts as having no extension and becomes "clip.mxf"; "clip.mxf" stays as it is;
        /// and any name whose reported extension differs, including "clip.MXF" under this
        /// case-sensitive comparison, keeps its whole name and gets ".mxf" appended.
        /// </summary>
        private string GetFileNameHaveExtension(string fileName, string extension)
        {
            /// 末尾をチェック
            string outFileName = fileName;

            if (!string.IsNullOrEmpty(fileName))
            {
                if (Path.HasExtension(fileName))
                {
                    /// 拡張子があるかどうかチェック
                    if (!Utils.GetExtensionOrEmpty(fileName).Equals(extension))
                    {
                        outFileName = fileName + extension;
                    }
                }
                else
                {
                    /// 拡張子を除いた部分のファイル名で末尾に”.”があるかどうかをチェック
                    if (fileName.Last() == '.')
                    {
                        // Dropping the trailing dot keeps a name like "clip." from becoming
                        // "clip..mxf".
                        fileName = fileName.Remove(fileName.Length - 1);
                    }
                    // 拡張子の付与
                    outFileName = fileName + extension;
                }
            }

            return outFileName;
        }
    }
}
