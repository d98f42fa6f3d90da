/*
 * Holds an HTTP status code and a response body, and derives a success flag from the status.
 */
using System.Net;

namespace Ingest.MWA.Data
{
    internal class ResponseResult
    {
        #region コンストラクタ
        /// <summary>
        /// The parameterless constructor leaves Content null, IsSuccessStatusCode false and
        /// StatusCode at its default of 0.
        /// </summary>
        public ResponseResult() { }
        public ResponseResult(HttpStatusCode statusCode, string content)
        {
            StatusCode = statusCode;
            Content = content;

            // Only 200 OK counts as success. Other 2xx codes such as 201 or 204 give false.
            IsSuccessStatusCode = StatusCode == HttpStatusCode.OK ? true : false;
        }
        #endregion

        #region プロパティ ===============================================================================================
        public string Content { get; private set; }
        public bool IsSuccessStatusCode { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        #endregion

        #region メソッド ===============================================================================================
        #region ToString
        public override string ToString() {
            return string.Format("StatusCode: {0}, IsSuccessStatusCode: {1}, Content: {2}",
                StatusCode, IsSuccessStatusCode, Content);
        }
        #endregion
        #endregion
    }
}
