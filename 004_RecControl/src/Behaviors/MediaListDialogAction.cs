/*
 * Opens the media list dialog through DialogActionBase, building its view model from the ports
 * pane carried in the message, and always reports back to the sender through the message callback.
 */
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// メディアリストダイアログを開くアクション
    /// </summary>
    public class MediaListDialogAction : DialogActionBase<MediaListDialog>
    {
        /// <summary>
        /// Viewmodelを実際に生成して返す
        /// </summary>
        /// <param name="args">開くDialogに設定するMessageイベントArgs</param>
        /// <returns>開くDialogの<see cref="DialogViewModelBase"/>派生クラス</returns>
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            // A body that is not a PortsPaneViewModel passes null to the constructor.
            return new MediaListDialogViewModel(args.Message.Body as PortsPaneViewModel);
        }

        /// <summary>
        /// Show結果のコールバック
        /// </summary>
        /// <param name="vm">ダイアログのViewModel</param>
        /// <param name="args">ダイアログを開いた時の<see cref="MessageEventArgs"/></param>
        /// <param name="result">Showの結果</param>
        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            // Called for both results with the message unchanged, since no Response is written
            // here.
            args.Callback(args.Message);
        }
    }
}
