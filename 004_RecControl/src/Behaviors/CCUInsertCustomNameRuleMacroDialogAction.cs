/*
 * Opens the dialog for inserting macros into a custom naming rule. Its ViewModel is tied to the
 * settings control's ViewModel that arrives as the message body, and the dialog inherits that
 * control's cursor position. The sender always gets a reply once the dialog closes.
 */
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// カスタム名ルールのマクロ挿入ダイアログを表示するTriggerAction
    /// </summary>
    public class CCUInsertCustomNameRuleMacroDialogAction : DialogActionBase<CCUInsertCustomNameRuleMacroDialog>
    {
        #region コンストラクタ

        public CCUInsertCustomNameRuleMacroDialogAction()
        {

        }

        #endregion

        #region メソッド

        /// <summary>
        /// ViewModelを作成する
        /// </summary>
        /// <param name="args">メッセージ(本体に親ViewModelを持つ)</param>
        /// <returns>作成したViewModel</returns>
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            // The message body must be a CCUSettingCustomNameRulesControlViewModel, because the
            // next line reads its cursor position through ParentVM.
            CCUInsertCustomNameRuleMacroDialogViewModel vm = new CCUInsertCustomNameRuleMacroDialogViewModel
            {
                ParentVM = args.Message.Body as CCUSettingCustomNameRulesControlViewModel
            };

            // 親画面のカーソル位置を引き継ぐ
            vm.CursorPosition = vm.ParentVM.CursorPosition;
            return vm;
        }

        /// <summary>
        /// メッセージ送信者にリプライを送り返す
        /// </summary>
        /// <param name="vm">ダイアログViewModel</param>
        /// <param name="args">メッセージ</param>
        /// <param name="result">呼び出し成否</param>
        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // Replies whatever the result, unlike ClosingDialogAction, so the sender gets its
            // message back even when the dialog was not confirmed.
            args.Callback(args.Message);
        }

        #endregion
    }
}
