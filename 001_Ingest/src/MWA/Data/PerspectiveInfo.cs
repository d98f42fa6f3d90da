/*
 * One search perspective in JSON: a base path, credentials and a list of name/value properties;
 * LocationInfo holds a list of these.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ingest.MWA.Data
{

    /// <summary>
    /// 検索対象のパース
    /// </summary>
    [DataContract]
    class PerspectiveInfo
    {
        #region Data Members

        /// <summary>
        /// 検索対象のベースパス
        /// </summary>
        [DataMember(Name = "basePath")]
        public string BasePath { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        [DataMember(Name = "password")]
        public string Pw { get; set; }

        /// <summary>
        /// パース
        /// </summary>
        [DataMember(Name = "perspective")]
        public string Perspective { get; set; }

        /// <summary>
        /// パースのプロパティリスト
        /// </summary>
        [DataMember(Name = "propertyList")]
        public List<PropertyInfo> PropertyList { get; set; }

        /// <summary>
        /// ユーザー
        /// </summary>
        [DataMember(Name = "user")]
        public string User { get; set; }

        #endregion

        #region Constructors

        public PerspectiveInfo()
        {
            // Bypassed by DataContractJsonSerializer, so PropertyList is null after reading JSON
            // without "propertyList"; only instances built in code start with an empty list.
            this.PropertyList = new List<PropertyInfo>();
        }

        #endregion

        #region Override Methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            this.PropertyList.ForEach(o => sb.AppendLine(string.Format("  PropertyInfo: {0}", o)));
            // Pw is left out of the text. The property lines end with line breaks, so User follows
            // the last property after a newline.
            return string.Format("BasePath: {0}, Perspective: {1}, PropertyList: {2}, User: {3}", this.BasePath, this.Perspective, sb, this.User);
        }

        #endregion
    }

}
