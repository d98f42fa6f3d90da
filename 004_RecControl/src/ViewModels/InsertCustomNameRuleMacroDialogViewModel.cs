/*
 * Backs a dialog that inserts a naming-rule macro into the rule expression of the view model
 * assigned to ParentVM. The constructor builds the macro list once and the view binds
 * SelectedMacro. InsertRuleExpressionCommand edits the parent's expression and cursor, then closes
 * the dialog through CloseDialogMessenger. ParentVM must be set before the insert command runs.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Ingest.Device;
using RecControl.Behaviors;
using RecControl.MVVM;
using RecControl.Utilitys;
using Ingest.Core.Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// InsertCustomNameRuleMacroDialogViewModel
    /// </summary>
    public class InsertCustomNameRuleMacroDialogViewModel : DialogViewModelBase
    {
        #region Properties

        /// <summary>
        /// ParentVM
        /// </summary>
        public SettingCustomNameRulesControlViewModel ParentVM {
            get; set;
        }

        /// <summary>
        /// NameRules
        /// </summary>
        public ObservableCollection<NamingRulesMacro> NameRules {
            get; set;
        }

        /// <summary>
        /// SelectedMacro
        /// </summary>
        public NamingRulesMacro SelectedMacro {
            get { return this.selectedMacro; }
            set {
                this.selectedMacro = value;
                RaisePropertyChanged(() => SelectedMacro);
            }
        }
        private NamingRulesMacro selectedMacro;

        /// <summary>
        /// CursorPosition
        /// </summary>
        public int CursorPosition {
            get; set;
        }

        /// <summary>
        /// CloseDialogMessenger
        /// </summary>
        public Messenger CloseDialogMessenger {
            get; set;
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// InsertRuleExpressionCommand
        /// </summary>
        public ICommand InsertRuleExpressionCommand {
            get { return this.insertRuleExpressionCommand ?? (this.insertRuleExpressionCommand = new Command(InsertRuleExpressionAction)); }
        }
        private ICommand insertRuleExpressionCommand;

        /// <summary>
        /// CloseCommand
        /// </summary>
        public ICommand CloseCommand {
            get { return this.closeCommand ?? (this.closeCommand = new Command(CloseAction)); }
        }
        private ICommand closeCommand;

        #endregion Commands

        /// <summary>
        /// Constructor
        /// </summary>
        public InsertCustomNameRuleMacroDialogViewModel()
        {
            // The list is always filled from the ServerModel.PWS4400 macro set, independent of any
            // other state in this class.
            this.NameRules = new ObservableCollection<NamingRulesMacro>(NamingRulesMacro.GetAllMacros(ServerModel.PWS4400));
            CloseDialogMessenger = new Messenger();
        }

        #region Action

        /// <summary>
        /// InsertRuleExpressionAction
        /// </summary>
        private void InsertRuleExpressionAction()
        {
            // With nothing selected, the command does nothing and the dialog stays open.
            if (this.SelectedMacro != null) {
                // The parent's cursor is read before the expression changes. The new parent cursor
                // is that value plus the macro length, so 5 with a three-character macro gives 8.
                int cursor = this.ParentVM.CursorPosition;
                string macroName = this.SelectedMacro.NameWithPercent;
                if (!string.IsNullOrEmpty(this.ParentVM.RuleExpression)) {
                    // string.Insert throws ArgumentOutOfRangeException if this dialog's
                    // CursorPosition is negative or past the end. Example: "AB" at position 1 with
                    // macro "%X%" gives "A%X%B".
                    this.ParentVM.RuleExpression = this.ParentVM.RuleExpression.Insert(this.CursorPosition, macroName);
                }
                else {
                    // A null or empty expression is replaced by the macro alone, and this dialog's
                    // cursor is reset to 0.
                    this.CursorPosition = 0;
                    this.ParentVM.RuleExpression = macroName;
                }
                this.ParentVM.CursorPosition = cursor + macroName.Length;
                CloseAction();
            }
        }

        /// <summary>
        /// CloseAction
        /// </summary>
        private void CloseAction()
        {
            // The message carries this view model. The callback is empty, so nothing further runs
            // after the messenger raises it.
            Message message = new Message(this);
            this.CloseDialogMessenger.Raise(message, m => {
                return;
            });
        }
        #endregion Action
    }
}
