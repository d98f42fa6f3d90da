/*
 * Holds the text shown by an indicator dialog: a message, a caption and the content of its cancel
 * button, each bindable with a change notice. Each setter compares the new value with the stored
 * one and raises PropertyChanged only when they differ.
 */
using System.Windows;
using RecControl.Behaviors;
using RecControl.MVVM;
using RecControl.Models;
using System.Runtime.Serialization.Json;

namespace RecControl.ViewModels
{
    public class IndicatorDialogViewModel : ViewModelBase
    {

        #region Fields
        private string message;
        private string caption;
        private object cancelButtonContent;

        
        #endregion

        #region Constructor
        public IndicatorDialogViewModel()
            : base()
        {

        }
        #endregion

        #region Properties
        public string Message
        {
            get { return this.message; }
            set
            {
                if (value != this.message)
                {
                    this.message = value;
                    this.NotifyPropertyChanged("Message");
                }
            }
        }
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
        public object CancelButtonContent
        {
            get { return this.cancelButtonContent; }
            set
            {
                // This property is typed as object, so the comparison is by reference: a different
                // instance with equal content still raises a change notice.
                if (value != this.cancelButtonContent)
                {
                    this.cancelButtonContent = value;
                    this.NotifyPropertyChanged("CancelButtonContent");
                }
            }
        }
        #endregion

    }
}
