namespace Ingest.Data
{
    /// <summary>
    /// ポートのCommonのJson上の情報を扱うクラス
    /// </summary>
    public class PortCommonInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PortCommonInfo()
        {
            
        }
        
        /// <summary>
        /// 指定した値を使用して、PortCommonInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="isFavorite">このポートがよく使うポートか否か</param>
        public PortCommonInfo(bool isFavorite)
        {
            IsFavorite = isFavorite;
        }



        /// <summary>
        /// このポートがよく使うポートか否か
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// 文字列化する
        /// </summary>
        /// <returns>現在のインスタンスを表した文字列</returns>
        public override string ToString()
        {
            return $"IsFavorite: {IsFavorite}";
        }
    }
}
