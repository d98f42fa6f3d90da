namespace Ingest.MWA
{
  using System.Collections.Generic;

  /// <summary>
  /// The event-data for TransferStatusListChanged: the transfer statuses of one server.
  /// </summary>
  public class TransferStatusListChangedEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TransferStatusListChangedEventArgs" /> class.
    /// </summary>
    /// <param name="list">The transfer status list; null when it could not be made.</param>
    /// <param name="serverId">The server identifier.</param>
    internal TransferStatusListChangedEventArgs(List<TransferStatusChangedEventArgs> list, int serverId)
    {
      this.TransferStatusList = list;
      this.ServerId = serverId;
    }

    public List<TransferStatusChangedEventArgs> TransferStatusList { get; private set; }

    public int ServerId { get; private set; }
  }
}
