namespace Ingest.MWA
{
    /// <summary>
    /// Transfer mode
    /// </summary>
    public enum TransferMode
    {
        Copy = 0,

        Move,
    }
}
