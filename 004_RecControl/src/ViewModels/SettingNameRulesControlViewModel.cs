/*
 * Holds the naming rule fields for one recording port: video ID, reel number, camera position and
 * shot number. Each field raises a change only when its value differs. CamIdItems and ShotNoItems
 * expose fixed choice lists shared by all instances. ReelIncrementCommand advances the reel
 * number, resets the shot number and then raises IncrementReelNumberEvent so the owner can react.
 */
using LangResource;
using RecControl.MVVM;
using System;
using System.Windows.Input;

using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 'NamingRulesControl' user control's ViewModel.
    /// This control used in 'SettingMediaPage'(and derived) and 'ShortcutPortSettingDialog'.
    /// </summary>
    public class SettingNameRulesControlViewModel : ViewModelBase
    {
        /// <summary>
        /// The twenty-six letters A to Z offered as video ID choices.
        /// </summary>
        private static string[] camIdItems = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        /// <summary>
        /// Three shot choices; ShotNo itself is free text and the reel increment resets it to
        /// "0001".
        /// </summary>
        private static string[] shotNoItems = { "C", "L", "R" };

        /// <summary>
        /// [NamingRulesControl]ユーザーコントロールのViewModelクラスのインスタンスを作成する
        /// </summary>
        /// <param name="num">表示する録画ポート番号</param>
        public SettingNameRulesControlViewModel(Int32 num)
        {
            this.RecPortNumber = num;
        }

        #region プロパティ

        /// <summary>
        /// リールインクリメントボタンが押された通知を行うイベントを取得または設定する
        /// </summary>
        public event EventHandler IncrementReelNumberEvent;

        private Int32 recPortNumber;
        /// <summary>
        /// [NamingRulesControl]が表示する録画ポート番号を取得または設定する
        /// </summary>
        public Int32 RecPortNumber
        {
            get { return this.recPortNumber; }
            set
            {
                if (this.recPortNumber != value)
                {
                    this.recPortNumber = value;
                    // Only the derived label is notified, because RecPortNumberString is computed
                    // from this value.
                    this.RaisePropertyChanged(() => this.RecPortNumberString);
                }
            }
        }

        private String camId;
        /// <summary>
        /// Video IDを取得または設定する
        /// </summary>
	    public String CamId
        {
            get { return this.camId; }
            set {
                // Strings are compared with ordinal equality, so a change in letter case alone
                // still counts as a change.
                if (value != this.camId)
                {
                    this.camId = value;
                    this.NotifyPropertyChanged("CamId");
                }
            }
        }

        private String reelNo;
        /// <summary>
        /// リール番号を取得または設定する
        /// </summary>
	    public String ReelNo
        {
            get { return this.reelNo; }
            set {
                if (value != this.reelNo)
                {
                    this.reelNo = value;
                    this.NotifyPropertyChanged("ReelNo");
                }
            }
        }

        private String cameraPosition;
        /// <summary>
        /// カメラポジションを取得または設定する
        /// </summary>
        public String CameraPosition
        {
            get { return this.cameraPosition; }
            set {
                if (value != this.cameraPosition)
                {
                    this.cameraPosition = value;
                    this.NotifyPropertyChanged("CameraPosition");
                }
            }
        }

        private String shotNo;
        /// <summary>
        /// ショット番号を取得または設定する
        /// </summary>
	    public String ShotNo
        {
            get { return this.shotNo; }
            set {
                if (value != this.shotNo)
                {
                    this.shotNo = value;
                    this.NotifyPropertyChanged("ShotNo");
                }
            }
        }

        /// <summary>
        /// Video ID項目アイテムを取得する
        /// </summary>
        public String[] CamIdItems
        {
            get { return SettingNameRulesControlViewModel.camIdItems; }
        }

        /// <summary>
        /// ShotNo項目のアイテムを取得する
        /// </summary>
        public String[] ShotNoItems
        {
            get { return SettingNameRulesControlViewModel.shotNoItems; }
        }

        private ICommand reelIncrementCommand;
        /// <summary>
        /// リールインクリメントボタンがクリックされたときに発行されるICommandオブジェクトを取得する
        /// </summary>
        public ICommand ReelIncrementCommand
        {
            // The command is created once, on first read, and runs reelIncrementAction.
            get { return this.reelIncrementCommand ?? (this.reelIncrementCommand = new Command(this.reelIncrementAction)); }
        }

        /// <summary>
        /// [NamingRulesControl]が表示する録画ポート先のformat表記
        /// </summary>
        public string RecPortNumberString
        {
            get { return string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, this.RecPortNumber); }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Parses ReelNo as an integer, adds one and formats the result with at least three digits:
        /// "041" becomes "042" and "999" becomes "1000". IncrementReelNumberEvent is raised
        /// afterwards whether or not parsing succeeded, and without a null check, so a handler must
        /// be attached before the command runs.
        /// </summary>
        private void reelIncrementAction()
        {
            // リールをインクリメントする
            try
            {
                this.ReelNo = (Int32.Parse(ReelNo) + 1).ToString("D3");
                // A new reel starts again at shot "0001".
                this.ShotNo = "0001";
            }
            catch (Exception)
            {
                // A null, empty, non-numeric or out-of-range reel number leaves ReelNo and ShotNo
                // unchanged and is only logged. In the log text, placeholder {2} is the port, {0}
                // the reel and {1} the shot.
                Logger.WriteInfo(@"F55 naming rule: reel number is not correct. PortNo. {2} / ReelNo. {0} / ShotNo. {1}", this.ReelNo, this.ShotNo, this.RecPortNumber);
            }

            // UIにリールが更新されたことを通知する
            IncrementReelNumberEvent(this, EventArgs.Empty);
        }
        #endregion
    }
}
