/*
 * Data contract for a session: ID, type, name, holder and holder type, plus a list of KeyValuePair
 * entries read from "valueList".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class SessionInfo
    {
        #region コンストラクタ
        /// <summary>
        /// ValueList starts empty so callers can add to it at once. KeyValuePair here is a
        /// non-generic type, not the generic System.Collections.Generic struct.
        /// </summary>
        public SessionInfo() { ValueList = new List<KeyValuePair>(); }
        #endregion

        #region プロパティ ===============================================================================================
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "holder")]
        public string Holder { get; set; }

        [DataMember(Name = "holderType")]
        public string HolderType { get; set; }

        [DataMember(Name = "valueList")]
        public List<KeyValuePair> ValueList { get; set; }
        #endregion
    }
}
