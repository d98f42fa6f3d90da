/*
 * String key/value pair in JSON as {"key":…,"value":…}; Utils.ToKeyValuePairArray reads arrays of
 * it.
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{
    /// <summary>
    /// Key/Value 形式のデータ
    /// </summary>
    [DataContract]
    class KeyValuePair
    {
        #region Data Members

        /// <summary>
        /// Key
        /// </summary>
        [DataMember(Name = "key")]
        public string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Declaring the two-argument constructor removes the implicit parameterless one, so this
        /// keeps new KeyValuePair() available to callers.
        /// </summary>
        public KeyValuePair()
        {
        }

        public KeyValuePair(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        #endregion

        #region Override Methods

        public override string ToString()
        {
            // Null members print as empty text.
            return string.Format("Key: {0}, Value: {1}", this.Key, this.Value);
        }

        #endregion
    }

}
