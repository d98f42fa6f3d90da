namespace Ingest.MWA
{
  /// <summary>
  /// The transfer status of one transfer of a job, as reported in TransferStatusListChanged.
  /// </summary>
  public class TransferStatusChangedEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TransferStatusChangedEventArgs" /> class.
    /// </summary>
    /// <param name="jobId">The job identifier.</param>
    /// <param name="status">The transfer status.</param>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="fileName">The source file name.</param>
    /// <param name="createTime">The create time (epoch milliseconds; empty when unknown).</param>
    /// <param name="endTime">The end time (epoch milliseconds; empty when not ended).</param>
    /// <param name="destFileName">The destination file name.</param>
    /// <param name="fromServer">true for a transfer from the server, false for a retrieve to it.</param>
    internal TransferStatusChangedEventArgs(string jobId, TransferStatus status, int serverId, string fileName, string createTime, string endTime, string destFileName, bool fromServer)
    {
      long time;
      this.JobId = jobId;
      this.Status = status;
      this.ServerId = serverId;
      this.FileName = fileName;
      this.CreateTime = long.TryParse(createTime, out time) ? time : 0;
      this.EndTime = long.TryParse(endTime, out time) ? time : 0;
      this.DestFileName = destFileName;
      this.FromServer = fromServer;
    }

    public string JobId { get; private set; }

    public TransferStatus Status { get; private set; }

    public int ServerId { get; private set; }

    public string FileName { get; private set; }

    public long CreateTime { get; private set; }

    public long EndTime { get; private set; }

    public string DestFileName { get; private set; }

    public bool FromServer { get; private set; }
  }
}
