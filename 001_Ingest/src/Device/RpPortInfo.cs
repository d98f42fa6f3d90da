using NDCPWrapper.Rp;

namespace Ingest.Device
{
    ///<summary>RP포트 정보</summary>
    public class RpPortInfo
    {
        public RpPortInfo(RpObject rp, bool isDisplay)
        {
            Rp = rp;
            ObjectId = rp.Id;
            IsDisplay = isDisplay;
        }
        /// <summary>
        /// Objectid
        /// </summary>
        public string ObjectId { get; private set; } 

        /// <summary>
        /// SDKWrapper Rp
        /// </summary>
        public RpObject Rp { get; set; }

        /// <summary>
        /// 전면 Main RP 여부
        /// </summary>
        public bool IsDisplay { get; set; }

        /// <summary>
        /// 시작 중 여부
        /// </summary>
        public bool IsStarting { get; set; }

        /// <summary>
        /// 파일 경로
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// SDI Objectid
        /// </summary>
        public string SdiObjectId { get; set; }
    }
}
