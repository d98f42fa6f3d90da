/*
 * Holds one server's settings and state: connection details, location, model, naming rules,
 * transfer destinations and port information keyed by integer. The constructor only creates the
 * four dictionaries, while Create also builds both connection objects and marks the id as
 * undefined, so callers that need non-null connections should use Create. The string methods give
 * three levels of detail for logging, and GetName builds the display name. SessionCount,
 * RetrSessionCount and StorSessionCount are plain settable values; nothing in this class derives
 * them from ServerDefine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ingest.Device;

namespace Ingest.Data
{
    public class ServerInfo
    {
        #region Properties

        public ConnectionInfo ControlConnectionInfo { get; set; }

        public string LocationId { get; set; }

        public string LocationName { get; set; }

        public string Name { get; set; }

        public Dictionary<int, NameRuleInfo> NameRuleInfoDictionary { get; set; }

        public string ProviderId { get; set; }

        public string SessionId { get; set; }

        public int ServerId { get; set; }

        public ServerModel ServerModel { get; set; }

        public ConnectionInfo TransferConnectionInfo { get; set; }

        public Dictionary<int, TransferInfo> TransferInfoDictionary { get; set; }

        public bool Removed { get; set; }

        public int SessionCount { get; set; }

        public int RetrSessionCount { get; set; }

        public int StorSessionCount { get; set; }

        public ServerDefine ServerDefine { get; set; }

        public NamingRuleType NamingRuleType { get; set; }

        public string CCUNo { get; set; }

        public Dictionary<int, CustomNameRuleInfo> CustomNameRuleInfoDictionary { get; set; }

        public Dictionary<int, PortCommonInfo> PortCommonInfoDictionary { get; set; }

        public int InputPortCount { get; set; }

        public int OutputPortCount { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Marker of -1 for a server that has no assigned id yet; Create sets it, the plain
        /// constructor leaves ServerId at 0.
        /// </summary>
        public static readonly int UndefinedServerId = -1;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Leaves ControlConnectionInfo and TransferConnectionInfo null and ServerId at 0, but
        /// guarantees all four dictionaries exist so they can be filled without a null check.
        /// </summary>
        public ServerInfo()
        {
            this.NameRuleInfoDictionary = new Dictionary<int, NameRuleInfo>();
            this.TransferInfoDictionary = new Dictionary<int, TransferInfo>();
            this.CustomNameRuleInfoDictionary = new Dictionary<int, CustomNameRuleInfo>();
            this.PortCommonInfoDictionary = new Dictionary<int, PortCommonInfo>();
        }

        /// <summary>
        /// Creates the.
        /// </summary>
        /// <returns>ServerInfo</returns>
        public static ServerInfo Create()
        {
            // The object initializer runs after the constructor, so the result has both the empty
            // dictionaries and the new connection objects, with ServerId -1.
            return new ServerInfo
            {
                ControlConnectionInfo = new ConnectionInfo(),
                TransferConnectionInfo = new ConnectionInfo(),
                ServerId = ServerInfo.UndefinedServerId,
            };
        }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each entry becomes its own line, for example "key: 1, NameRuleInfo: ...", so the
            // final text spans several lines; the same is done for the other three dictionaries
            // below.
            foreach (int key in this.NameRuleInfoDictionary.Keys)
            {
                sb.AppendLine(string.Format("key: {0}, NameRuleInfo: {1}", key, this.NameRuleInfoDictionary[key]));
            }

            StringBuilder sb2 = new StringBuilder();
            foreach (int key in this.TransferInfoDictionary.Keys)
            {
                sb2.AppendLine(string.Format("key: {0}, TransferInfo: {1}", key, this.TransferInfoDictionary[key]));
            }

            StringBuilder sb3 = new StringBuilder();
            foreach (int key in this.CustomNameRuleInfoDictionary.Keys)
            {
                sb3.AppendLine(string.Format("key: {0}, CustomNameRuleInfo: {1}", key, this.CustomNameRuleInfoDictionary[key]));
            }

            StringBuilder sb4 = new StringBuilder();
            foreach (int key in this.PortCommonInfoDictionary.Keys)
            {
                sb4.AppendLine(string.Format("key: {0}, PortCommonInfo: {1}", key, this.PortCommonInfoDictionary[key]));
            }

            return string.Format("ControlConnectionInfo: {0}, LocationId: {1}, Name: {2}, NameRuleInfoDictionary: {3}, ProviderId: {4}, ServerId: {5}, ServerModel: {6}, TransferConnectionInfo: {7}, TransferInfoDictionary: {8}, CustomNameRuleInfoDictionary: {9}, PortCommonInfoDictionary: {10}",
                this.ControlConnectionInfo, this.LocationId, this.Name, sb, this.ProviderId, this.ServerId, this.ServerModel, this.TransferConnectionInfo, sb2, sb3, sb4);
        }

        /// <summary>
        /// ToShortString
        /// </summary>
        /// <returns>string</returns>
        public string ToShortString()
        {
            return string.Format(
                "ServerName: {0}, ServerID: {1}, ServerModel: {2}", 
                this.Name, 
                this.ServerId, 
                this.ServerModel);
        }
        /// <summary>
        /// Reads Host only when the connection object exists, so this also works on an instance
        /// made with the plain constructor, giving empty addresses.
        /// </summary>
        public string ToSettingString()
        {
            return string.Format(
                "ServerID: {0}, ServerName: {1},  ServerModel: {2}, ControlIpAddress: {3}, TransferIpAddress: {4}",
                this.ServerId,
                this.Name,
                this.ServerModel,
                
                this.ControlConnectionInfo != null ?this.ControlConnectionInfo.Host : string.Empty, this.TransferConnectionInfo != null ? this.TransferConnectionInfo.Host : string.Empty
                );
        }

        public string GetName()
        {
            // A null or empty CCUNo gives the bare name; otherwise it is appended in brackets, for
            // example Name "Srv1" with CCUNo "2" gives "Srv1(2)".
            if (this.CCUNo != null && !this.CCUNo.Equals(""))
            {
                return this.Name + "(" + this.CCUNo + ")";
            }
            else
            {
                return this.Name;
            }
        }
        #endregion
    }
}
