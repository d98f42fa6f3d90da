/*
 * Enums giving a list entry's file-system kind and its display icon, where None, zero, is each
 * enum's default.
 */
namespace RecControl.ViewModels
{
    /// <summary>
    /// フォルダ・ファイルの判定用
    /// </summary>
    public enum FileSystemType
    {
        None = 0,
        Directory,
        File,
        Header,
    }

    /// <summary>
    /// 表示アイコンの種類
    /// </summary>
    public enum IconType
    {
        None = 0,
        Directory,
        MXF,
    }
}
