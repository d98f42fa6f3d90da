/*
 * Holds the message, caption and OK-button content bound by an error dialog. Each setter stores a
 * new value and raises a change notification only on an actual change. The class derives from
 * ViewModelBase rather than DialogViewModelBase and defines no commands or closing logic of its
 * own.
 */
using RecControl.MVVM;
using System.Windows;

namespace RecControl.ViewModels
{
    /// <summary>
    /// エラーダイアログのViewModel
    /// </summary>
    public class ErrorDialogViewModel : ViewModelBase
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
        /// OKButtonのContent
        /// </summary>
        private object okButtonContent;
        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ErrorDialogViewModel()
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
                // String != compares by value, so re-assigning the same text is silent.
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
        /// OKButtonのContent
        /// </summary>
        public object OKButtonContent
        {
            get { return this.okButtonContent; }
            set
            {
                // OKButtonContent is typed object, so != compares references; an equal but
                // distinct instance still raises a notification.
                if (value != this.okButtonContent)
                {
                    this.okButtonContent = value;
                    this.NotifyPropertyChanged("OKButtonContent");
                }
            }
        }
        #endregion
    }
}
