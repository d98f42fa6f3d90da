namespace Ingest.Device
{
    /// <summary>
    /// File system item type
    /// </summary>
    public enum FileInfoType
    {
        None = 0,
        Directory = 1,
        File = 2,
        Link = 3,
    }
}
