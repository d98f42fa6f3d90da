/*
 * Port kinds and port states. PortStatusType starts at 1, so its zero default has no name.
 */
namespace RecControl.ViewModels
{
    public enum PortType
    {
        NONE = 0,
        REC,
        PLAY,
        RP
    }

    public enum PortStatusType
    {
        RECORDING = 1,
        FRAMECHASE = 2,
        CHASINGSTOP = 3,
        PLAYBACK = 4,
        LOADING = 5,
        NONE = 6
    }
}
