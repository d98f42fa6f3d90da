/*
 * Auto-transfer switch plus the main, main backup, sub and sub backup destinations for transfers;
 * the two constructors differ in how they leave unset destinations.
 */
namespace Ingest.Data
{
    public class TransferInfo
    {
        #region Constructor/Destructor

        /// <summary>
        /// A call written new TransferInfo() binds here rather than to the optional-parameter
        /// overload, so AutoTransfer is false and all four destinations stay null.
        /// </summary>
        public TransferInfo()
        {
        }

        /// <summary>
        /// Any null destination is replaced with an empty string, so an instance built here holds
        /// no null paths until a setter assigns one.
        /// </summary>
        public TransferInfo(bool autoTransfer = false, string mainDestination = null, string mainBackupDestination = null, string subDestination = null, string subBackupDestination = null)
        {
            this.AutoTransfer = autoTransfer;
            this.MainDestination = mainDestination ?? string.Empty;
            this.MainBackupDestination = mainBackupDestination ?? string.Empty;
            this.SubDestination = subDestination ?? string.Empty;
            this.SubBackupDestination = subBackupDestination ?? string.Empty;
        }

        #endregion

        #region Properties

        public bool AutoTransfer { get; set; }

        public string MainDestination { get; set; }

        public string MainBackupDestination { get; set; }

        public string SubDestination { get; set; }

        public string SubBackupDestination { get; set; }

        #endregion

        #region Methods (Public)

        public override string ToString()
        {
            return string.Format("AutoTransfer: {0}, MainDestination: {1}, MainBackupDestination: {2}, SubDestination: {3}, SubBackupDestination: {4}", this.AutoTransfer, this.MainDestination, this.MainBackupDestination, this.SubDestination, this.SubBackupDestination);
        }
        #endregion
    }
}
