/*
 * Opens the macro insertion dialog for a custom naming rule, seeding its cursor position from the
 * SettingCustomNameRulesControlViewModel carried in the message body, and hands the message back
 * through its callback once the dialog closes.
 */
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    public class InsertCustomNameRuleMacroDialogAction : DialogActionBase<InsertCustomNameRuleMacroDialog>
    {
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            var vm = new InsertCustomNameRuleMacroDialogViewModel
            {
                ParentVM = args.Message.Body as SettingCustomNameRulesControlViewModel
            };
            vm.CursorPosition = vm.ParentVM.CursorPosition;
            return vm;
        }

        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // Runs whatever the result, OK or cancel.
            args.Callback(args.Message);
        }
    }
}
