/*
 * Holds the fixed-format naming-rule fields for one recording port: camera ID, reel number, camera
 * position and shot number. It also exposes static choice lists for camera ID and shot number. The
 * reel increment command bumps the reel number to a zero-padded three-digit value and resets the
 * shot number. It then raises IncrementReelNumberEvent, whether or not the increment succeeded.
 */
using RecControl.MVVM;
using LangResource;
using System;
using System.Windows.Input;

namespace RecControl.ViewModels
{
    public class CCUSettingNameRulesControlViewModel : ViewModelBase
    {
        /// <summary>
        /// This event is invoked directly without a null check, so it needs a subscriber before
        /// ReelIncrementCommand runs.
        /// </summary>
        public event EventHandler IncrementReelNumberEvent;

        private string camId;
        private string reelNo;
        private string cameraPosition;
        private string shotNo;
        private int recPortNumber;
        private string ccuServerName;

        private ICommand reelIncrementCommand;

        /// <summary>
        /// These arrays are static, so every instance shares the same arrays through CamIdItems and
        /// ShotNoItems.
        /// </summary>
        private static string[] camIdItems = new string[]
        {
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"
        };

        private static string[] shotNoItems = new string[]{ "C", "L", "R" };

        public CCUSettingNameRulesControlViewModel(int num, String serverName)
        {
            RecPortNumber = num;
            CCUServerName = serverName;
        }

        public int RecPortNumber
        {
            get { return recPortNumber; }
            set
            {
                if (recPortNumber != value)
                {
                    recPortNumber = value;
                    RaisePropertyChanged(() => RecPortNumberString);
                }
            }
        }

        public string CCUServerName
        {
            get { return ccuServerName; }
            set
            {
                if (ccuServerName != value)
                {
                    ccuServerName = value;
                    RaisePropertyChanged(() => CCUServerName);
                }
            }
        }

        public String CamId
        {
            get
            {
                return camId;
            }
            set
            {
                if (value != camId)
                {
                    camId = value;
                    NotifyPropertyChanged("CamId");
                }
            }
        }

        public String ReelNo
        {
            get
            {
                return reelNo;
            }
            set
            {
                if (value != reelNo)
                {
                    reelNo = value;
                    NotifyPropertyChanged("ReelNo");
                }
            }
        }

        public String CameraPosition
        {
            get
            {
                return cameraPosition;
            }
            set
            {
                if (value != cameraPosition)
                {
                    cameraPosition = value;
                    NotifyPropertyChanged("CameraPosition");
                }
            }
        }

        public String ShotNo
        {
            get
            {
                return shotNo;
            }
            set
            {
                if (value != shotNo)
                {
                    shotNo = value;
                    NotifyPropertyChanged("ShotNo");
                }
            }
        }

        public String[] CamIdItems
        {
            get { return camIdItems; }
        }

        public String[] ShotNoItems
        {
            get { return shotNoItems; }
        }

        public String RecPortNumberString
        {
            get
            {
                return string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, RecPortNumber);
            }
        }

        public ICommand ReelIncrementCommand
        {
            get { return this.reelIncrementCommand ?? (this.reelIncrementCommand = new Command(reelIncrementAction)); }
        }

        private void reelIncrementAction()
        {
            try
            {
                // The reel is parsed as an integer and the incremented value is formatted with at
                // least three digits. For example, "007" becomes "008", "099" becomes "100" and
                // "999" becomes "1000". The shot number is reset only when the parse succeeds.
                ReelNo = (int.Parse(ReelNo) + 1).ToString("D3");
                ShotNo = "0001";
            }
            catch(Exception)
            {
                // A null, empty, non-numeric or out-of-range reel ends up here. Both fields are
                // left unchanged and only a log line is written. The placeholders {0}, {1} and {2}
                // map to the array's reel, shot and port, in that order.
                Utility.Logger.WriteInfo("F55 naming rule: reel number is not correct. PortNo. {2} / ReelNo. {0} / ShotNo. {1}", new object[] { ReelNo, ShotNo, RecPortNumber });
            }

            // The event is raised after success and after a logged failure alike.
            IncrementReelNumberEvent(this, EventArgs.Empty);
        }
    }
}
