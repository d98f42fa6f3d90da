/*
 * Device class kinds numbered 0 to 7 in declaration order, from System to Port.
 */
namespace Ingest.Device
{
    /// <summary>
    /// Class type
    /// </summary>
    public enum ClassType
    {
        System = 0,
        Capturer,
        ClipPlayer,
        Rp,
        Storage,
        Transferer,
        Sdi,
        Port,
    };
}
