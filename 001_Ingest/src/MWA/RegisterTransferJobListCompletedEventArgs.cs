namespace Ingest.MWA
{
  using System.Collections.Generic;

  /// <summary>
  /// The event-data for RegisterTransferJobListCompleted.
  /// </summary>
  public class RegisterTransferJobListCompletedEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RegisterTransferJobListCompletedEventArgs" /> class.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="idList">The identifier list.</param>
    public RegisterTransferJobListCompletedEventArgs(int serverId, System.Collections.Generic.Dictionary<string, string> idList)
    {
      this.ServerId = serverId;
      this.IdList = idList;
    }

    /// <summary>
    /// Gets the server identifier.
    /// </summary>
    /// <value>
    /// The server identifier.
    /// </value>
    public int ServerId { get; private set; }

    /// <summary>
    /// Gets the identifier list.
    /// </summary>
    /// <value>
    /// The identifier list.
    /// </value>
    public System.Collections.Generic.Dictionary<string, string> IdList { get; private set; }
  }
}
