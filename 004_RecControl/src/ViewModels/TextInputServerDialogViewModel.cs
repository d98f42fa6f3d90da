/*
 * View model of the dialog that renames a clip on a recording server. It is the text-entry
 * dialog (TextInputDialogViewModel) with the server's model in place of Type: OkCommand checks
 * the new name (without extension) with the rename checker of the server's model (the camera
 * control unit models have their own) and, when it passes, closes the dialog through
 * CloseWindowAction; otherwise the checker's message is shown and the dialog stays open.
 */
using Ingest.Device;
using RecControl.Models.Checker;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーのクリップ名変更ダイアログのViewModel
    /// </summary>
    public class TextInputServerDialogViewModel : TextInputDialogViewModel
    {
        #region Fields

        private int maxLength;

        #endregion

        #region Properties

        /// <summary>
        /// 入力できる最大文字数
        /// </summary>
        public int MaxLength
        {
            get { return this.maxLength; }
            set
            {
                if (value != this.maxLength)
                {
                    this.maxLength = value;
                    this.NotifyPropertyChanged("MaxLength");
                }
            }
        }

        /// <summary>
        /// 対象サーバーの機種
        /// </summary>
        public ServerModel Model { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// OKボタンをクリックしたときの処理
        /// </summary>
        protected override void OkAction()
        {
            Logger.WriteOperation("Clicked TextInputServerDialog OK. text: {0}", this.InputText);
            this.CloseIfValid(ServerModelUtil.IsUrm(this.Model) ? (NameChecker)new UrmRenameChecker() : new PWS4400RenameChecker());
        }

        #endregion
    }
}
