/*
 * Modes of the text-input dialog. TextInputDialogAction re-attaches the file extension for both
 * rename modes and returns folder names as typed.
 */
namespace RecControl.ViewModels
{
    public enum TextInputDialogTypes
    {
        /// <summary>
        /// MediaManagerでファイル名変更
        /// </summary>
        MediaFileRename = 0,
        /// <summary>
        /// MediaManagerでフォルダ作成
        /// </summary>
        MediaCreateFolder,
        /// <summary>
        /// URMメニューでファイル名変更
        /// </summary>
        UrmMediaFileRename,
        /// <summary>
        /// URMメニュー＞DIRでフォルダ作成
        /// </summary>
        UrmMediaCreateFolder,
    }
}
