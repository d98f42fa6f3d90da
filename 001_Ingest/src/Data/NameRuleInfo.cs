/*
 * Holds the naming inputs for one camera: its id, mounting position, reel number and shot number.
 * Only ShotNo is range-checked, and its setter turns any value outside 1 to 9999 into 1.
 */
namespace Ingest.Data
{
    /// <summary>
    /// NamingPageで必要な情報を管理するクラス
    /// </summary>
    public class NameRuleInfo {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public NameRuleInfo() {
            
        }
        
        /// <summary>
        /// 指定された値でNameRuleInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="cameraId">同一カメラ内の一意なカメラIDを指定します</param>
        /// <param name="cameraPosition">カメラの取付位置を指定します。</param>
        /// <param name="reelNo">撮影に使用したリールNO</param>
        /// <param name="shotNo">撮影に使用したショットNO</param>
        public NameRuleInfo(string cameraId, CameraPosition cameraPosition, int reelNo, int shotNo) {
            // The constructor assigns through the properties, so the shot number passes the
            // setter's range check.
            CameraId = cameraId;
            CameraPosition = cameraPosition;
            ReelNo = reelNo;
            ShotNo = shotNo;
        }
        

        /// <summary>
        /// カメラメーカー、カメラ型番、カメラ取付位置、カメラ番号のカメラを識別するIDを取得または設定します
        /// </summary>
        public string CameraId { get; set; }

        /// <summary>
        /// カメラの取付位置を取得または設定します
        /// </summary>
        public CameraPosition CameraPosition { get; set; }

        /// <summary>
        /// 撮影に使用したリールNOを取得または設定します
        /// </summary>
        public int ReelNo { get; set; }

        /// <summary>
        /// ショットNOを取得または設定します
        /// </summary>
        public int ShotNo {
            // After the parameterless constructor the backing field is still 0, so ShotNo reads 0
            // until a value is assigned.
            get { return shotNo; }
            set
            {
                // 許容値を下回っていたら1を入れることになっている
                if (value < 1)
                {
                    // Values below the range are reset to 1 rather than clamped to a bound; for
                    // example, 0 and -5 both become 1.
                    shotNo = 1;
                    return;
                }

                // 許容値を超えていたら1を入れることになっている
                if (value > 9999)
                {
                    // Values above the range also become 1, not 9999; for example, 10000 gives 1.
                    shotNo = 1;
                    return;
                }
                // Only 1 to 9999 inclusive are stored as given.
                shotNo = value;
            } 
        }



        /// <summary>
        /// 文字列化する
        /// </summary>
        /// <returns>現在のインスタンスを表した文字列</returns>
        public override string ToString()
        {
            return $"CameraId: {CameraId}, CameraPosition: {CameraPosition}, ReelNo: {ReelNo}, ShotNo: {ShotNo}";
        }

        /// <summary>
        /// ショットNO 
        /// </summary>
        private int shotNo;
    }
}
