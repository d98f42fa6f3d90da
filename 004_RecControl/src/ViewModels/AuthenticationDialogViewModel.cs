/*
 * Backs an authentication dialog with a single text input that notifies the view when it changes.
 */
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    public class AuthenticationDialogViewModel : ViewModelBase
    {
        string inputText;

        public AuthenticationDialogViewModel()
        {
        }

        public string InputText
        {
            get
            {
                return this.inputText;
            }
            set
            {
                if (value != this.inputText)
                {
                    this.inputText = value;
                    // The property name is passed as a string literal, so renaming the property
                    // means changing this literal as well.
                    NotifyPropertyChanged("InputText");
                }
            }
        }
    }
}
