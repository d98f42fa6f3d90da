/*
 * Data contract for a job status: a name and four flags for error, terminated, stable and cancel,
 * each read from the lowercase member of the same name.
 */
using System.Runtime.Serialization;

namespace Ingest.MWA.Data
{    
    [DataContract]
    internal class StatusInfo
    {
        #region コンストラクタ
        public StatusInfo() { }
        #endregion

        #region プロパティ ===============================================================================================
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The four flags are independent bools, and nothing here keeps them consistent, so Error
        /// and Cancel may both be true.
        /// </summary>
        [DataMember(Name = "error")]
        public bool Error { get; set; }

        [DataMember(Name = "terminated")]
        public bool Terminated { get; set; }

        [DataMember(Name = "stable")]
        public bool Stable { get; set; }

        [DataMember(Name = "cancel")]
        public bool Cancel { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        public override string ToString()
        {
            // The bools are written as True or False.
            return string.Format("Name: {0}, Error: {1}, Terminated: {2}, Stable: {3}, Cancel: {4}",
                Name, Error, Terminated, Stable, Cancel);
        }
        #endregion
        #endregion
    }
}
