/*
 * Describes a provider read through data contract serialization. Lowercase member names are mapped
 * to activity and exposure flags, the ID, name and type name, and lists of endpoints, local
 * perspectives and properties. The constructor creates the three lists empty, and ToString writes
 * each list one item per line for logging.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class ProviderInfo
    {        
        #region コンストラクタ
        public ProviderInfo() { 
            // Lists start empty so that a new instance can be formatted at once. ToString calls
            // ForEach on all three lists, so a list set to null makes it throw
            // NullReferenceException.
            EndpointList = new List<EndpointInfo>();
            LocalPerspectiveList = new List<PerspectiveInfo>();
            PropertyList = new List<MWA.Data.PropertyInfo>();
        }
        #endregion
        
        #region プロパティ ===============================================================================================
        [DataMember(Name = "active")]
        public bool Active { get; set; }

        [DataMember(Name = "endpointList")]
        public List<EndpointInfo> EndpointList { get; set; }

        [DataMember(Name = "exposure")]
        public bool Exposure { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "localPerspectiveList")]
        public List<PerspectiveInfo> LocalPerspectiveList { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "propertyList")]
        public List<MWA.Data.PropertyInfo> PropertyList { get; set; }

        [DataMember(Name = "providerTypeName")]
        public string ProviderTypeName { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        public override string ToString()
        {
            StringBuilder sb1 = new StringBuilder();
            // Each endpoint becomes its own line with a two-space prefix, so the list text spans
            // several lines inside the one summary string.
            EndpointList.ForEach(o => sb1.AppendLine(string.Format("  EndpointInfo: {0}", o)));

            StringBuilder sb2 = new StringBuilder();
            LocalPerspectiveList.ForEach(o => sb2.AppendLine(string.Format("  PerspectiveInfo: {0}", o)));

            StringBuilder sb3 = new StringBuilder();
            PropertyList.ForEach(o => sb3.AppendLine(string.Format("  PropertyInfo: {0}", o)));

            // The StringBuilders are passed as they are, and string.Format calls their ToString.
            // This gives the collected lines, or empty text for an empty list.
            return string.Format("Active: {0}, EndpointList: {1}, Exposure: {2}, Id: {3}, LocalPerspectiveList: {4}, Name: {5}, PropertyList: {6}, ProviderTypeName: {7}",
                Active, sb1, Exposure, Id, sb2, Name, sb3, ProviderTypeName);
        }
        #endregion
        #endregion
    }
}
