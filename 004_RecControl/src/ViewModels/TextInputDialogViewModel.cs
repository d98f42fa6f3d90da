/*
 * View model of the text-entry dialog that renames a file or names a new folder, on a local drive
 * or on an external medium of the server. OkCommand checks the text with the checker that fits
 * Type and, when it passes, closes the dialog through CloseWindowAction; otherwise the checker's
 * message is shown and the dialog stays open. Its caption and button texts are those of the
 * confirm dialog it extends.
 */
using System;
using System.Linq;
using RecControl.Models.Checker;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// テキスト入力ダイアログのViewModel
    /// </summary>
    public class TextInputDialogViewModel : ConfirmDialogViewModel
    {
        #region Fields

        private string inputTarget;
        private string inputText;
        private string errorMessage;
        private TextInputDialogTypes type;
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
        /// 入力の種類（ファイル名変更・フォルダ作成）
        /// </summary>
        public TextInputDialogTypes Type
        {
            get { return this.type; }
            set
            {
                if (value != this.type)
                {
                    this.type = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// 入力テキスト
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
        protected virtual void OkAction()
        {
            Logger.WriteOperation("Clicked TextInputDialog OK. type: {0}, text: {1}", this.Type, this.InputText);
            this.CloseIfValid(this.CreateChecker());
        }

        /// <summary>
        /// 入力テキストがチェッカを通ればダイアログを閉じ、通らなければチェッカのメッセージを出す
        /// </summary>
        protected void CloseIfValid(NameChecker checker)
        {
            if (!checker.IsValidName(this.InputText))
            {
                this.ErrorMessage = checker.ErrorMessages.FirstOrDefault();
                return;
            }

            this.ErrorMessage = string.Empty;
            this.CloseWindowAction();
        }

        /// <summary>
        /// 入力の種類に合うチェッカを作成する
        /// </summary>
        private NameChecker CreateChecker()
        {
            switch (this.Type)
            {
                case TextInputDialogTypes.MediaCreateFolder:
                    return new MediaFolderNameChecker();
                case TextInputDialogTypes.UrmMediaFileRename:
                    return new UrmMediaFileNameChecker();
                case TextInputDialogTypes.UrmMediaCreateFolder:
                    return new UrmMediaFolderNameChecker();
                default:
                    return new MediaFileNameChecker();
            }
        }

        #endregion
    }
}
