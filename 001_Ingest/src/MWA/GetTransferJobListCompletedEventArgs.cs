namespace Ingest.MWA
{
  using System.Collections.Generic;
  using Ingest.Data;

  /// <summary>
  /// GetTransferJobListCompleteCommit event args.
  /// </summary>
  public class GetTransferJobListCompletedEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GetTransferJobListCompletedEventArgs" /> class.
    /// </summary>
    /// <param name="list">The transfer job list.</param>
    internal GetTransferJobListCompletedEventArgs(List<TransferJobInfo> list)
    {
      this.TransferJobList = list;
    }

    /// <summary>
    /// Gets the transfer job list.
    /// </summary>
    /// <value>
    /// The transfer job list.
    /// </value>
    public List<TransferJobInfo> TransferJobList { get; private set; }
  }
}
