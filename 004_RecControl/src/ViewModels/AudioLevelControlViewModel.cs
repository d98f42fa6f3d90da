/*
 * Holds the state of one audio level meter for binding: a channel number, the current level, and
 * the minimum and maximum it is drawn between. Each setter raises a change notification only when
 * the new value differs from the stored one.
 */
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    public class AudioLevelControlViewModel : ViewModelBase
    {
        private double audioMaxValue;
        private double audioValue;
        private double audioMinValue;
        private int audioNumber;

        public AudioLevelControlViewModel(int number)
        {
            AudioNumber = number;
            // The range starts at -71 to -11. The level is then placed at the floor, so a new
            // meter begins at the bottom of its range.
            AudioMaxValue = -11d;
            AudioMinValue = -71d;
            // This must follow the AudioMinValue assignment, or the level would take the field's
            // default of 0 instead of -71.
            AudioValue = AudioMinValue;
        }

        public int AudioNumber
        {
            get { return audioNumber; }
            set
            {
                if (value != audioNumber)
                {
                    audioNumber = value;
                    RaisePropertyChanged(() => AudioNumber);
                }
            }
        }

        public double AudioMaxValue
        {
            get { return audioMaxValue; }
            set
            {
                // A plain double comparison is used here. NaN never equals itself, so assigning
                // NaN raises a notification on every set.
                if (AudioMaxValue != value)
                {
                    audioMaxValue = value;
                    RaisePropertyChanged(() => AudioMaxValue);
                }
            }
        }

        public double AudioMinValue
        {
            get { return audioMinValue; }
            set
            {
                if (AudioMinValue != value)
                {
                    audioMinValue = value;
                    RaisePropertyChanged(() => AudioMinValue);
                }
            }
        }

        public double AudioValue
        {
            get { return audioValue; }
            set
            {
                if (AudioValue != value)
                {
                    audioValue = value;
                    RaisePropertyChanged(() => AudioValue);
                }
            }
        }
    }
}
