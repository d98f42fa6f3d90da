/*
 * Data contract for one transfer job. It holds IDs, name, progress, optional start, end and update
 * times, template details, nested status and status details, a properties object with a default
 * value, and lists of input and output KeyValuePair entries. The constructor creates both lists
 * empty, and ToString flattens everything into one summary with each list entry on its own line.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ingest.MWA.Data
{
    [DataContract]
    internal class TransferJob
    {
        #region コンストラクタ
        public TransferJob() {
            InputDetailsList = new List<KeyValuePair>();
            OutputDetailList = new List<KeyValuePair>();
        }
        #endregion

        #region プロパティ ===============================================================================================
        #region Nested Class
        /// <summary>
        /// Nested contract for the "properties" member, of which only the "default" value is
        /// mapped.
        /// </summary>
        [DataContract]
        public class PropertiesData
        {
            public PropertiesData() { }

            [DataMember(Name = "default")]
            public string Default { get; set; }
        }
        #endregion

        [DataMember(Name = "parentId")]
        public string ParentId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Progress is a non-nullable Int32, so it reads as 0 when the member is absent.
        /// </summary>
        [DataMember(Name = "progress")]
        public Int32 Progress { get; set; }

        /// <summary>
        /// The times are nullable Int64, so an absent or null time stays distinct from zero.
        /// </summary>
        [DataMember(Name = "startTime")]
        public Int64? StartTime { get; set; }

        [DataMember(Name = "endTime")]
        public Int64? EndTime { get; set; }

        [DataMember(Name = "updateTime")]
        public Int64? UpdateTime { get; set; }
        
        [DataMember(Name = "templateName")]
        public string TemplateName { get; set; }

        [DataMember(Name = "templateVersion")]
        public string TemplateVersion { get; set; }

        [DataMember(Name = "statusDetails")]
        public StatusDetails StatusDetails { get; set; }

        [DataMember(Name = "templateId")]
        public string TemplateId { get; set; }

        [DataMember(Name = "properties")]
        public PropertiesData Properties { get; set; }
        
        /// <summary>
        /// The two list member names differ in form, "inputDetailsList" and "outputDetailList".
        /// They must stay exactly as written to match the serialized members.
        /// </summary>
        [DataMember(Name = "inputDetailsList")]
        public List<KeyValuePair> InputDetailsList { get; set; }

        [DataMember(Name = "outputDetailList")]
        public List<KeyValuePair> OutputDetailList { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "status")]
        public StatusInfo Status { get; set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        public override string ToString()
        {
            // ForEach needs both lists to be non-null, and the constructor provides that.
            StringBuilder sb1 = new StringBuilder();
            InputDetailsList.ForEach(o => sb1.AppendLine(string.Format("inputDetail: {0}", o)));

            StringBuilder sb2 = new StringBuilder();
            OutputDetailList.ForEach(o => sb2.AppendLine(string.Format("outputDetail: {0}", o)));

            // A missing time prints as -1. For example, StartTime null and EndTime 1000 give
            // "StartTime: -1, EndTime: 1000". StatusDetails and Status print through their own
            // ToString, or as empty text when null.
            return string.Format("ParentId: {0}, Name: {1}, Progress: {2}, StartTime: {3}, EndTime: {4}, UpdateTime: {5}, TemplateName: {6}, TemplateVersion: {7}, StatusDetails: {8}, TemplateId: {9}, InputDetailsList: {10}, OutputDetailList: {11}, Id: {12}, Status: {13}",
                    ParentId, Name, Progress, StartTime.HasValue ? StartTime.Value : -1, EndTime.HasValue ? EndTime.Value : -1, UpdateTime.HasValue ? UpdateTime.Value : -1, TemplateName, TemplateVersion, StatusDetails, TemplateId, sb1, sb2, Id, Status);
        }
        #endregion
        #endregion
    }
}
