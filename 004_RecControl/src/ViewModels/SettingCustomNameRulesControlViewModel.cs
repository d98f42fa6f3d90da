/*
 * Drives the custom naming rule text box for one recording port. The constructor seeds
 * RuleExpression with the port's camera letter plus the default suffix from
 * NamingRulesMacroManager, and puts the caret at its end. Until LoadedCommand runs, every
 * RuleExpression assignment moves CursorPosition to the end of the text; after loading, the caret
 * is left where it is. The insert button raises the macro dialog messenger with this instance as
 * the message body, and copies the cursor position back when the dialog answers.
 */
using LangResource;
using RecControl.Behaviors;
using RecControl.MVVM;
using RecControl.Utilitys;
using Ingest.Core.Utility;
using System;
using System.Windows;
using System.Windows.Input;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 'CustomNameRulesControl' user control's ViewModel.
    /// </summary>
    public class SettingCustomNameRulesControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Port numbers map to letters by index: port 1 gives "A" and port 26 gives "Z". A number
        /// outside 1 to 26 falls outside the array and the constructor throws.
        /// </summary>
        private static string[] camIdItems = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        /// <summary>
        /// [CustomNameRulesControl]ユーザーコントロールのViewModelクラスのインスタンスを作成する
        /// </summary>
        /// <param name="num">表示する録画ポート番号</param>
        public SettingCustomNameRulesControlViewModel(int num)
        {
            // Cleared before RuleExpression is assigned so that the setter puts the caret at the
            // end of the default text.
            isLoaded = false;
            this.RecPortNumber = num;
            // Port 3, for instance, gives "C" followed by the default suffix.
            this.RuleExpression = (camIdItems[num - 1] + NamingRulesMacroManager.GetDefaultSuffix());
            this.RaiseInsertMacroExpressionDialogMessenger = new Messenger();
            if (!String.IsNullOrEmpty(RuleExpression))
            {
                IsRuleExpressionToolTipVisible = true;
                CursorPosition = RuleExpression.Length;
            }
            else
            {
                IsRuleExpressionToolTipVisible = false;
            }
        }

        #region プロパティ

        /// <summary>
        /// マクロ展開ダイアログを表示するイベントを発生させるメッセージを取得または設定する
        /// </summary>
        public Messenger RaiseInsertMacroExpressionDialogMessenger
        {
            get;
            set;
        }

        private String ruleExpression;
        /// <summary>
        /// ネーミングルールマクロ式を取得または設定する
        /// </summary>
        public String RuleExpression
        {
            get { return this.ruleExpression; }
            set
            {
                // There is no equality check: every assignment, including the same text, raises a
                // change and recomputes tooltip visibility.
                this.ruleExpression = value;
                this.RaisePropertyChanged(() => RuleExpression);
                if (!String.IsNullOrEmpty(this.ruleExpression))
                {
                    IsRuleExpressionToolTipVisible = true;
                }
                else
                {
                    IsRuleExpressionToolTipVisible = false;
                }

                // Before the control is loaded the caret follows the end of the text. This reads
                // Length, so the value must not be null at this point.
                if (!isLoaded)
                {
                    CursorPosition = RuleExpression.Length;
                }
            }
        }

        private Int32 recPortNumber;
        /// <summary>
        /// [CustomNameRulesControl]が表示する録画ポート番号を取得または設定する
        /// </summary>
        public Int32 RecPortNumber
        {
            get { return this.recPortNumber; }
            set
            {
                if (this.recPortNumber != value)
                {
                    this.recPortNumber = value;
                    // The label is derived from the port number, so its change notification is
                    // raised here.
                    this.RaisePropertyChanged(() => this.RecPortNumberString);
                }
            }
        }
        /// <summary>
        /// [CustomNameRulesControl]が表示する録画ポート先のformat表記
        /// </summary>
        public String RecPortNumberString
        {
            get { return String.Format(XmlResources.GetXmlResources().RecordingPortPrefix, this.RecPortNumber); }
        }


        private int cursorPostion;
        /// <summary>
        /// カーソルの現在位置を取得または設定する
        /// </summary>
        public Int32 CursorPosition
        {
            get { return this.cursorPostion; }
            set
            {
                // The notification is raised on every assignment, so setting the same position
                // still notifies the view.
                this.cursorPostion = value;
                this.RaisePropertyChanged(() => CursorPosition);
            }
        }

        private bool isRuleExpressionToolTipVisible;
        /// <summary>
        /// ネーミングルールマクロ式テキストボックスのToolTipを表示するかどうかを示す値を取得または設定する
        /// </summary>
        public bool IsRuleExpressionToolTipVisible
        {
            get { return this.isRuleExpressionToolTipVisible; }
            set
            {
                this.isRuleExpressionToolTipVisible = value;
                RaisePropertyChanged(() => IsRuleExpressionToolTipVisible);
            }
        }

        private ICommand raiseInsertMacroExpressionDialogCommand;
        /// <summary>
        /// ネーミングルールマクロ式挿入ボタンがクリックされたときに発行されるICommandオブジェクトを取得する
        /// </summary>
        public ICommand RaiseInsertMacroExpressionDialogCommand
        {
            get { return this.raiseInsertMacroExpressionDialogCommand ?? (this.raiseInsertMacroExpressionDialogCommand = new Command(this.RaiseMacroDialogAction)); }
        }

        private ICommand loadedCommand;
        /// <summary>
        /// UserControl読み込み完了時に発行されるICommandオブジェクトを取得する
        /// </summary>
        public ICommand LoadedCommand
        {
            get { return this.loadedCommand ?? (this.loadedCommand = new Command(this.LoadedAction)); }
        }

        #endregion

        #region メソッド

        private void RaiseMacroDialogAction() 
        {
            // The callback reads the cursor position from the message body, which is sent as this
            // instance, and assigns it back, raising the change for the view.
            Action<Message> callback = (m => 
            {
                this.CursorPosition = (m.Body as SettingCustomNameRulesControlViewModel).CursorPosition;
            });
            this.RaiseInsertMacroExpressionDialogMessenger.Raise(new Message(this), callback);
        }

        private bool isLoaded;
        private void LoadedAction()
        {
            isLoaded = true;
        }
        #endregion
    }
}
