/*
 * Exposes MaxDirectoryPath, a read-only shared limit whose getter always returns 247 from a
 * private static field.
 */
namespace RecControl.Utilitys
{
    /// <summary>
    /// [概 要] システム共通で使用する定数定義クラス
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// ディレクトリ（名）かファイル（名）の最大数
        /// </summary>
        public static int MaxDirectoryPath
        {
            get { return maxDirectoryPath; }
        }

        private static int maxDirectoryPath = 247;
        
    }
}
