/*
 * Drives a dialog that lists naming-rule macros and inserts the chosen one into the RuleExpression
 * of a parent custom-name-rule editor. The list is loaded once from NamingRulesMacro.GetAllMacros
 * for the HDCU3500 server model. An insert writes the macro's NameWithPercent text into the parent
 * and advances the parent's cursor past it. It then closes the dialog by raising a message on
 * CloseDialogMessenger, which the view listens on.
 */
using RecControl.Behaviors;
using RecControl.MVVM;
using RecControl.Utilitys;
using Ingest.Core.Utility;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace RecControl.ViewModels
{
    public class CCUInsertCustomNameRuleMacroDialogViewModel : DialogViewModelBase
    {
        private ICommand insertRuleExpressionCommand;
        private ICommand closeCommand;
        private NamingRulesMacro selectedMacro;

        public CCUInsertCustomNameRuleMacroDialogViewModel()
            : base()
        {
            NameRules = new ObservableCollection<NamingRulesMacro>(NamingRulesMacro.GetAllMacros(Ingest.Device.ServerModel.HDCU3500));
            CloseDialogMessenger = new Messenger();
        }

        /// <summary>
        /// This must be set before InsertRuleExpressionCommand runs, because the insert reads and
        /// writes the parent's expression and cursor.
        /// </summary>
        public CCUSettingCustomNameRulesControlViewModel ParentVM { get; set; }

        public ObservableCollection<NamingRulesMacro> NameRules { get; set; }

        public NamingRulesMacro SelectedMacro
        {
            get { return selectedMacro; }
            set
            {
                selectedMacro = value;
                RaisePropertyChanged(() => SelectedMacro);
            }
        }

        public int CursorPosition { get; set; }
        public Messenger CloseDialogMessenger { get; set; }
        public ICommand InsertRuleExpressionCommand
        {
            get { return this.insertRuleExpressionCommand ?? (this.insertRuleExpressionCommand = new Command(InsertRuleExpressionAction)); }
        }

        public ICommand CloseCommand
        {
            get { return this.closeCommand ?? (this.closeCommand = new Command(CloseAction)); }
        }

        /// <summary>
        /// The action does nothing when no macro is selected, and the dialog then stays open.
        /// </summary>
        private void InsertRuleExpressionAction()
        {
            if (SelectedMacro != null)
            {
                int cursorPosition = ParentVM.CursorPosition;
                var name = SelectedMacro.NameWithPercent;
                if (!string.IsNullOrEmpty(ParentVM.RuleExpression))
                {
                    // The index comes from this dialog's own CursorPosition. String.Insert throws
                    // ArgumentOutOfRangeException if that index falls outside 0 to the expression
                    // length.
                    ParentVM.RuleExpression = ParentVM.RuleExpression.Insert(CursorPosition, name);
                }
                else
                {
                    // For an empty or null expression, the macro text becomes the whole expression
                    // and this dialog's cursor is reset to 0.
                    this.CursorPosition = 0;
                    ParentVM.RuleExpression = name;
                }
                // The new cursor is the parent's earlier position plus the inserted length. For
                // example, a position of 3 and a 5-character name give 8.
                ParentVM.CursorPosition = cursorPosition + name.Length;
                CloseAction();
            }
        }

        private void CloseAction()
        {
            // The close message needs no reply, so the callback is empty.
            Action<Message> callback = delegate (Message m)
            {
            };
            CloseDialogMessenger.Raise(new Message(this), callback);
        }
    }
}
