namespace Ingest.Data
{
    public abstract class ServerDefine
    {
        #region Properties

        /// <summary>
        /// Session count for 1Gb normal session
        /// </summary>
        public int OneGbSessionCount { get; protected set; }

        /// <summary>
        /// Session count for 10Gb normal session
        /// </summary>
        public int TenGbSessionCount { get; protected set; }

        /// <summary>
        /// Session count for 1Gb Retrieve session (MXF file of capture clip)
        /// </summary>
        public int OneGbRetrSessionCount { get; protected set; }

        /// <summary>
        /// Session count for 1Gb From External Device file to storage
        /// </summary>
        public int OneGbStorSessionCount { get; protected set; }

        /// <summary>
        /// Session count for 10Gb Retrieve session (MXF file of capture clip)
        /// </summary>
        public int TenGbRetrSessionCount { get; protected set; }

        /// <summary>
        /// Session count for 10Gb From External Device file to storage
        /// </summary>
        public int TenGbStorSessionCount { get; protected set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Pw { get; protected set; }

        /// <summary>
        /// User name
        /// </summary>
        public string User { get; protected set; }

        /// <summary>
        /// FTP port number
        /// </summary>
        public int Port { get; protected set; }

        /// <summary>
        /// Max number of Recording port
        /// </summary>
        public int MaxRecPortCount { get; protected set; }

        /// <summary>
        /// Model name
        /// </summary>
        public string ModelName { get; protected set; }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Prevents a default instance of the ServerDefine class from being created.
        /// </summary>
        protected ServerDefine()
        {
        }

        #endregion
    }
}
