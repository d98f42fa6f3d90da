using NDCPWrapper.Capturer;

namespace Ingest.Device
{
    ///<summary>EE 상태 포트 정보</summary>
    public class EEStatusPortInfo
    {
        public EEStatusPortInfo(CapturerObject capturer)
        {
            Capturer = capturer;
            ObjectId = capturer.Id;
        }

        /// <summary>
        /// Objectid
        /// </summary>
        public string ObjectId { get; private set; }

        /// <summary>
        /// SDKWrapper Capturer
        /// </summary>
        public CapturerObject Capturer { get; private set; }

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
