/*
 * Holds the message, caption and yes/no button contents shown by a confirmation dialog as bindable
 * properties. Each setter stores a new value and raises a change notification only when it differs
 * from the current one. The class adds no commands or logic of its own, so its dialog behaviour
 * comes from DialogViewModelBase.
 */
using System.Windows;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 確認ダイアログのViewModel
    /// </summary>
    public class ConfirmDialogViewModel : MVVM.DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;
        /// <summary>
        /// キャプション
        /// </summary>
        private string caption;
        /// <summary>
        /// YESButtonのContent
        /// </summary>
        private object yesButtonContent;
        /// <summary>
        /// NOButtonのContent
        /// </summary>
        private object noButtonContent;

        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfirmDialogViewModel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set
            {
                // String != compares by value, so assigning equal text again raises no
                // notification.
                if (value != this.message)
                {
                    this.message = value;
                    this.NotifyPropertyChanged("Message");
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
                // For object-typed content != is a reference comparison: a new instance with
                // identical content still raises a notification, while re-assigning the same
                // instance does not.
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
                // Same reference-comparison rule as YESButtonContent.
                if (value != this.noButtonContent)
                {
                    this.noButtonContent = value;
                    this.NotifyPropertyChanged("NOButtonContent");
                }
            }
        }

        #endregion
    }
}
