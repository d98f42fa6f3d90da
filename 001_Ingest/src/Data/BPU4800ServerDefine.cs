/*
 * Fixed connection and session limits for the BPU4800 model: three sessions on each link, all of
 * them retrieve, no storage sessions, FTP on port 21 and up to eight recording ports.
 */
namespace Ingest.Data
{
    public class BPU4800ServerDefine : ServerDefine
    {
        #region Constructor/Destructor

        public BPU4800ServerDefine()
        {
            this.OneGbSessionCount = 3;
            this.TenGbSessionCount = 3;
            this.OneGbRetrSessionCount = 3;
            this.OneGbStorSessionCount = 0;
            this.TenGbRetrSessionCount = 3;
            this.TenGbStorSessionCount = 0;
            this.Pw = "<BPU4800_FTP_PASSWORD>";
            this.User = "usr1";
            this.Port = 21;
            this.MaxRecPortCount = 8;
            // JsonName is a static field, so its initializer has already run when this constructor
            // copies it into ModelName.
            this.ModelName = JsonName;
        }
        public static readonly string JsonName = "BPU4800";

        #endregion
    }
}
