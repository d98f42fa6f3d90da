/*
 * Data contract for a page of transfer jobs: "totalCount" and "count" alongside the "models" list
 * of TransferJob entries, with a ToString that writes each job on its own line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class TrasnferJobList
    {
        #region コンストラクタ
        public TrasnferJobList() { Models = new List<TransferJob>(); }
        #endregion

        #region プロパティ ===============================================================================================
        /// <summary>
        /// TotalCount and Count are read as sent and are not checked against each other or against
        /// Models.Count.
        /// </summary>
        [DataMember(Name = "totalCount")]
        public int TotalCount { get; set; }

        [DataMember(Name = "count")]
        public int Count { get; set; }

        [DataMember(Name = "models")]
        public List<TransferJob> Models { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each job appears through TransferJob.ToString, which itself spans several lines when
            // its detail lists have entries.
            Models.ForEach(o => sb.AppendLine(string.Format("TransferJob: {0}", o)));

            return string.Format("TotalCount: {0}, Count: {1}, Models: {2}",
                TotalCount, Count, sb);
        }
        #endregion
        #endregion
    }
}
