/*
 * Name/value pair of a perspective property, mapped to JSON "propertyName" and "propertyValue"
 * rather than the C# names.
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{

    /// <summary>
    /// プロパティ情報
    /// </summary>
    [DataContract]
    class PropertyInfo
    {
        #region Data Members

        [DataMember(Name = "propertyName")]
        public string Name { get; set; }

        [DataMember(Name = "propertyValue")]
        public string Value { get; set; }

        #endregion

        #region Override Methods

        public override string ToString()
        {
            // Used per line by PerspectiveInfo.ToString.
            return string.Format("Name: {0}, Value: {1}", this.Name, this.Value);
        }

        #endregion
    }

}
