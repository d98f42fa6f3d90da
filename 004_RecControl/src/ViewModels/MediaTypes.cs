namespace RecControl.ViewModels
{
    /// <summary>
    /// TreeViewで使用する各アイテム（RootMedia,Drive,Directory,File)のタイプ
    /// </summary>
    public enum MediaTypes 
    {
        /// <summary>
        /// ルートメディア　共有ファイル>>Holds one or more MediaManagerServer
        /// </summary>
        RootMedia = 0,
        
        /// <summary>
        /// ドライブ（固定ディスク）(ドライブ文字が切られているもの、若しくはパーティション）
        /// /
        /// Holds one or more Directory or File objects
        /// </summary>
        Drive_Fix = 1,

        /// <summary>
        /// ドライブ（リムーバブルメディア・CDドライブや、USB先に刺したドライブ）  
        /// /
        /// Holds one or more Directory or File objects
        /// </summary>
        Drive_Removable = 2,

        /// <summary>
        /// ドライブ（ネットワークメディア・Networkを介して共有された可能性のあるメディア） 
        /// /
        /// Holds one or more Directory or File objects
        /// </summary>
        Drive_Network = 3,

        /// <summary>
        /// ディレクトリ　＞>Holds one or more Directory or File objects
        /// </summary>
        Directory = 4,

        /// <summary>
        /// ファイル
        /// </summary>
        File = 5
    }
}
