/*
 * Kinds of list row: none, folder, file or header row.
 */
namespace RecControl.ViewModels
{
    /// <summary>
    /// リストの行の種別（見出し行、フォルダ、ファイル）
    /// </summary>
    public enum MediaListDataType
    {
        None = 0,
        Directory,
        File,
        Header,
    }
}
