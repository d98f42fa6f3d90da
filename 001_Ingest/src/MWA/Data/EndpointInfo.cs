/*
 * Connection settings for an endpoint, read from or written to JSON by data contract under
 * lower-camel member names.
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{

    /// <summary>
    /// ファイルを検索してくる接続先情報
    /// </summary>
    [DataContract]
    class EndpointInfo
    {
        #region Data Members

        [DataMember(Name = "endpointType")]
        public string EndpointType { get; set; }

        [DataMember(Name = "host")]
        public string Host { get; set; }

        [DataMember(Name = "password")]
        public string Pw { get; set; }

        [DataMember(Name = "port")]
        public int Port { get; set; }

        [DataMember(Name = "user")]
        public string User { get; set; }

        #endregion

        #region Override Methods

        public override string ToString()
        {
            // Pw is left out, so the password does not appear where this text is logged, as
            // Utils.ToJsonString logs its argument.
            return string.Format("EndpointType: {0}, Host: {1}, Port: {2}, User: {3}", EndpointType, Host, Port, User);
        }

        #endregion
    }

}
