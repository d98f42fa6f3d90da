/*
 * Scan kinds of a frame rate, where UnKnown, zero, is the default.
 */
namespace RecControl.Models
{
    public enum FrameRateTypes
    {
        UnKnown = 0,
        Interlace,   //48i/44i
        Progressive, //23p/24p/25p/29p/48p
        PsF,         //24PSF/25PSF
    }
}
