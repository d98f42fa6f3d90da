/*
 * View model of the dialog that renames a clip on a recording server. OkCommand checks the new
 * name with the rename checker of the server's model (the camera control unit models have their
 * own) and, when it passes, closes the dialog through CloseWindowAction; otherwise the checker's
 * message is shown and the dialog stays open.
 */
using System;
using System.Linq;
using Ingest.Device;
using RecControl.Models.Checker;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーのクリップ名変更ダイアログのViewModel
    /// </summary>
    public class TextInputServerDialogViewModel : DialogViewModelBase
    {
        #region Fields

        private string inputTarget;
        private string caption;
        private object yesButtonContent;
        private object noButtonContent;
        private string inputText;
        private string errorMessage;
        private int maxLength;
        private Command okCommand;

        #endregion

        #region Properties

        /// <summary>
        /// 入力対象
        /// </summary>
        public string InputTarget
        {
            get { return this.inputTarget; }
            set
            {
                if (value != this.inputTarget)
                {
                    this.inputTarget = value;
                    this.NotifyPropertyChanged("InputTarget");
                }
            }
        }

        /// <summary>
        /// キャプション
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (value != this.caption)
                {
                    this.caption = value;
                    this.NotifyPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// YESButtonのContent
        /// </summary>
        public object YESButtonContent
        {
            get { return this.yesButtonContent; }
            set
            {
                if (value != this.yesButtonContent)
                {
                    this.yesButtonContent = value;
                    this.NotifyPropertyChanged("YESButtonContent");
                }
            }
        }

        /// <summary>
        /// NOButtonのContent
        /// </summary>
        public object NOButtonContent
        {
            get { return this.noButtonContent; }
            set
            {
                if (value != this.noButtonContent)
                {
                    this.noButtonContent = value;
                    this.NotifyPropertyChanged("NOButtonContent");
                }
            }
        }

        /// <summary>
        /// 入力テキスト（拡張子なし）
        /// </summary>
        public string InputText
        {
            get { return this.inputText; }
            set
            {
                if (value != this.inputText)
                {
                    this.inputText = value;
                    this.NotifyPropertyChanged("InputText");
                }
            }
        }

        /// <summary>
        /// 入力できる最大文字数
        /// </summary>
        public int MaxLength
        {
            get { return this.maxLength; }
            set
            {
                if (value != this.maxLength)
                {
                    this.maxLength = value;
                    this.NotifyPropertyChanged("MaxLength");
                }
            }
        }

        /// <summary>
        /// 対象サーバーの機種
        /// </summary>
        public ServerModel Model { get; set; }

        /// <summary>
        /// 入力エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set
            {
                if (value != this.errorMessage)
                {
                    this.errorMessage = value;
                    this.NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// ダイアログを閉じるアクション（結果はtrue）
        /// </summary>
        public Action CloseWindowAction { get; set; }

        /// <summary>
        /// OKボタンのコマンド
        /// </summary>
        public Command OkCommand
        {
            get { return this.okCommand ?? (this.okCommand = new Command(this.OkAction)); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// OKボタンをクリックしたときの処理
        /// </summary>
        private void OkAction()
        {
            Logger.WriteOperation("Clicked TextInputServerDialog OK. text: {0}", this.InputText);
            NameChecker checker = ServerModelUtil.IsUrm(this.Model) ? (NameChecker)new UrmRenameChecker() : new PWS4400RenameChecker();
            if (!checker.IsValidName(this.InputText))
            {
                this.ErrorMessage = checker.ErrorMessages.FirstOrDefault();
                return;
            }

            this.ErrorMessage = string.Empty;
            this.CloseWindowAction();
        }

        #endregion
    }
}
