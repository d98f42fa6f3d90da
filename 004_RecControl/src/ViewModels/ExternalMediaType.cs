/*
 * Kinds of pluggable external media, where USB is zero and so also the default.
 */
namespace RecControl.ViewModels
{
    //
    // マウントポイントを介して、抜き差し可能なメディア装置たち
    // (1) USB装置
    // (2) ネットワーク装置
    //
    public enum ExternalMediaType
    {
        USB = 0,
        NAS,
    }
}
