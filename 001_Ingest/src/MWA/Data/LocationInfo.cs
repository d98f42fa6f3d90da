/*
 * Search location read from JSON, naming a location and holding the perspectives (base path,
 * credentials, properties) searched under it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ingest.MWA.Data
{

    /// <summary>
    /// 検索対象のロケーション情報
    /// </summary>
    [DataContract]
    class LocationInfo
    {
        #region Data Members

        /// <summary>
        /// ID
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 名前
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 検索対象のパース
        /// </summary>
        [DataMember(Name = "perspectiveList")]
        public List<PerspectiveInfo> PerspectiveList { get; set; }


        #endregion

        #region Constructors

        public LocationInfo()
        {
            // Only objects built in code get this empty list; DataContractJsonSerializer bypasses
            // constructors, so a location read from JSON without "perspectiveList" keeps it null.
            this.PerspectiveList = new List<PerspectiveInfo>();
        }

        #endregion

        #region Override Methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Each perspective goes on its own line, indented two spaces, and its own ToString
            // adds its property lines inside it.
            this.PerspectiveList.ForEach(o => sb.AppendLine(string.Format("  PerspectiveInfo: {0}", o)));
            return string.Format("id: {0}, Name: {1}, PerspectiveList: {2}", this.Id, this.Name, sb);
        }

        #endregion
    }

}
