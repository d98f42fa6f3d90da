/*
 * Backs the editor for one recording port's custom file-name rule expression. The expression
 * starts as the port's camera letter followed by NamingRulesMacroManager's default suffix. Each
 * change sets a tooltip flag from whether the expression is empty and, until the view reports
 * Loaded, moves the cursor to the end. The macro-insert dialog is requested through
 * RaiseInsertMacroExpressionDialogMessenger with this view model as the message body. That dialog
 * then edits RuleExpression and CursorPosition here directly.
 */
using RecControl.Behaviors;
using RecControl.MVVM;
using LangResource;
using System;
using System.Windows.Input;
using RecControl.Utilitys;
using Ingest.Core.Utility;

namespace RecControl.ViewModels
{
    public class CCUSettingCustomNameRulesControlViewModel : ViewModelBase
    {
        private string ruleExpression;
        private int recPortNumber;
        private string ccuServerName;
        private ICommand raiseInsertMacroExpressionDialogCommand;
        private ICommand loadedCommand;
        private int cursorPostion;
        private bool isRuleExpressionToolTipVisible;
        private bool isLoaded;

        /// <summary>
        /// The letter is chosen by port index, one letter per port, from A to Z.
        /// </summary>
        private static string[] camIdItems = new string[]
        {
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"
        };

        public CCUSettingCustomNameRulesControlViewModel(int num, String serverName)
        {
            this.isLoaded = false;
            RecPortNumber = num;
            CCUServerName = serverName;
            // num is 1-based: port 1 takes "A" and port 26 takes "Z". A num outside 1 to 26 throws
            // IndexOutOfRangeException.
            RuleExpression = camIdItems[num - 1] + NamingRulesMacroManager.GetDefaultSuffix();
            this.RaiseInsertMacroExpressionDialogMessenger = new Messenger();
            if (!String.IsNullOrEmpty(this.RuleExpression))
            {
                IsRuleExpressionToolTipVisible = true;
                CursorPosition = this.RuleExpression.Length;
            }
            else
            {
                IsRuleExpressionToolTipVisible = false;
            }
        }
        public Messenger RaiseInsertMacroExpressionDialogMessenger { get; set; }
        public String RuleExpression
        {
            get { return ruleExpression; }
            set
            {
                // There is no equality check, so every assignment notifies and re-evaluates the
                // tooltip flag and the cursor.
                ruleExpression = value;
                RaisePropertyChanged(() => RuleExpression);
                if (!String.IsNullOrEmpty(ruleExpression))
                {
                    IsRuleExpressionToolTipVisible = true;
                }
                else
                {
                    IsRuleExpressionToolTipVisible = false;
                }
                // Before Loaded, each assignment puts the cursor at the end; for example, "A" plus
                // a 4-character suffix gives 5. After Loaded the cursor is left for the view or
                // the macro dialog to manage. A null value assigned before Loaded throws
                // NullReferenceException on Length.
                if (!this.isLoaded)
                    CursorPosition = this.RuleExpression.Length;
            }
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

        public String RecPortNumberString
        {
            get
            {
                return string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, RecPortNumber);
            }
        }
        public int CursorPosition
        {
            get { return this.cursorPostion; }
            set
            {
                this.cursorPostion = value;
                RaisePropertyChanged(() => CursorPosition);
            }
        }

        public bool IsRuleExpressionToolTipVisible
        {
            get { return this.isRuleExpressionToolTipVisible; }
            set
            {
                this.isRuleExpressionToolTipVisible = value;
                RaisePropertyChanged(() => IsRuleExpressionToolTipVisible);
            }
        }
        public ICommand RaiseInsertMacroExpressionDialogCommand
        {
            get { return this.raiseInsertMacroExpressionDialogCommand ?? (this.raiseInsertMacroExpressionDialogCommand = new Command(RaiseMacroDialogAction)); }
        }

        public ICommand LoadedCommand
        {
            get { return this.loadedCommand ?? (this.loadedCommand = new Command(LoadedAction)); }
        }

        /// <summary>
        /// The message body is this instance, which gives the dialog access to the expression and
        /// the cursor.
        /// </summary>
        private void RaiseMacroDialogAction()
        {
            Action<Message> callback = delegate (Message m)
            {
                // If the message handed back is the one raised here, its body is this instance.
                // The assignment then re-raises the CursorPosition notification with the value the
                // dialog left.
                CursorPosition = (m.Body as CCUSettingCustomNameRulesControlViewModel).CursorPosition;
            };
            RaiseInsertMacroExpressionDialogMessenger.Raise(new Message(this), callback);
        }

        private void LoadedAction()
        {
            // No code in this class resets this flag, so cursor auto-placement stops for good once
            // Loaded fires.
            this.isLoaded = true;
        }
    }
}
