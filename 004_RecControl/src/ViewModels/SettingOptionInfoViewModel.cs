/*
 * Wraps one option name for binding, setting it through the property in the constructor and
 * raising a change notice whenever a different name is assigned.
 */
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    public class SettingOptionInfoViewModel : ViewModelBase
    {
        string optionName;

        public SettingOptionInfoViewModel(string optionName)
        {
            this.OptionName = optionName;
        }
        public string OptionName
        {
            get { return this.optionName; }
            set
            {
                if (value != this.optionName)
                {
                    this.optionName = value;
                    this.NotifyPropertyChanged("OptionName");
                }
            }
        }
    }
}
