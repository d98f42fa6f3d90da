/*
 * Same session, port and user settings as PWS4400ServerDefine; only the password and the model
 * name "PWS-4500" differ.
 */
namespace Ingest.Data
{
    public class PWS4500ServerDefine : ServerDefine
    {
        #region Constructor/Destructor

        public PWS4500ServerDefine()
        {
            this.OneGbSessionCount = 4;
            this.TenGbSessionCount = 8;
            this.OneGbRetrSessionCount = 4;
            this.OneGbStorSessionCount = 1;
            this.TenGbRetrSessionCount = 8;
            this.TenGbStorSessionCount = 1;
            this.Pw = "<PWS4500_FTP_PASSWORD>";
            this.User = "usr1";
            this.Port = 21;
            this.MaxRecPortCount = 8;
            this.ModelName = JsonName;
        }
        public static readonly string JsonName = "PWS-4500";

        #endregion
    }
}
