/*
 * Asks for confirmation before the application closes. It shows the closing dialog at a set
 * position, with a ViewModel built around the bound IngestManager. Only a confirmed result is
 * reported, by returning the message to its sender through the message callback. A dialog that is
 * not confirmed, or a plain trigger without a message, sends nothing, so no reply means the close
 * was not confirmed.
 */
using Ingest;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;
using System.Windows;

namespace RecControl.Behaviors
{
    /// <summary>
    /// 終了確認ダイアログを表示するTriggerAction
    /// </summary>
    public class ClosingDialogAction : DialogActionBase<ClosingDialog>
    {
        #region コンストラクタ

        public ClosingDialogAction()
        {

        }

        #endregion

        #region 依存関係プロパティ

        #region IngestManager

        /// <summary>
        /// IngestManagerの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty IngestManagerProperty =
            DependencyProperty.Register("IngestManager", typeof(IngestManager),
                                        typeof(ClosingDialogAction),
                                        new PropertyMetadata());

        /// <summary>
        /// IngestManager
        /// </summary>
        public IngestManager IngestManager
        {
            // Handed to the ClosingDialogViewModel constructor each time the dialog opens;
            // whatever value is bound at that moment is used.
            get { return (IngestManager)GetValue(IngestManagerProperty); }
            set { SetValue(IngestManagerProperty, value); }
        }

        #endregion

        #region 表示位置

        /// <summary>
        /// Topの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(int),
                                        typeof(ClosingDialogAction),
                                        new PropertyMetadata(0));

        /// <summary>
        /// ダイアログの上端位置
        /// </summary>
        public int Top
        {
            // Copied into the ViewModel's Top together with Left when the dialog opens; if left
            // unset, both are 0.
            get { return (int)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        /// <summary>
        /// Leftの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(int),
                                        typeof(ClosingDialogAction),
                                        new PropertyMetadata(0));

        /// <summary>
        /// ダイアログの左端位置
        /// </summary>
        public int Left
        {
            get { return (int)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// ViewModelを作成する
        /// </summary>
        /// <param name="args">メッセージ</param>
        /// <returns>作成したViewModel</returns>
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            // A new ViewModel is built per invocation and the message is not read, so a plain
            // trigger and a message produce the same dialog.
            return new ClosingDialogViewModel(this.IngestManager) { Top = this.Top, Left = this.Left };
        }

        /// <summary>
        /// OKで閉じられた場合、メッセージ送信者にリプライを送り返す
        /// </summary>
        /// <param name="vm">ダイアログViewModel</param>
        /// <param name="args">メッセージ</param>
        /// <param name="result">呼び出し成否</param>
        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // All three checks are needed because DialogActionBase passes the original args, which
            // are null for a plain trigger.
            if (result && args != null && args.Callback != null)
            {
                args.Callback(args.Message);
            }
        }

        #endregion
    }
}
