namespace Ingest.Data
{
    /// <summary>
    /// Camera position enumeration
    /// </summary>
    public enum CameraPosition
    {
        C = 0,
        L = 1,
        R = 2,
    };
}
