using NDCPWrapper.Capturer;

namespace Ingest.Device
{  /// <summary>
   /// CapturerPortInfo
   /// </summary>
    public class CapturerPortInfo
    {
        public CapturerPortInfo(CapturerObject capturer, bool isDisplay)
        {
            Capturer = capturer;
            ObjectId = capturer.Id;
            IsDisplay = isDisplay;
        }

        /// <summary>
        /// Objectid
        /// </summary>
        public string ObjectId { get; private set; }

        /// <summary>
        /// SDKWrapper Capturer
        /// </summary>
        public CapturerObject Capturer { get; set; }

        /// <summary>
        /// 전면 Main Capturer 여부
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
