/*
 * PWS4400, PWS4500 and BPU4800 correspond to the ServerDefine subclasses; the remaining models
 * take values from 7 upward.
 */
namespace Ingest.Device
{
    public enum ServerModel
    {
        /// <summary>
        /// RP3000 is 7 and each following name takes the next value, ARCIVA_150 being 8, so
        /// inserting or reordering a name shifts every value after it.
        /// </summary>
        RP3000 = 7, ARCIVA_150, ARCIVA_600, V860, V8120, VS1000, VS1000_BPU, VS1000_P2, ASPEN, URONODE, URSA, Eavs200, Eavs200_Nx, Eavs300_AP, Eavs200r2, Eavs450r1, Eavs450r3, KiProRack, KiProMini2, KiProUltraPlus, HP_IPRDuo100, HP_IPR200C, HP_IPR200, JS_2000S, PDW_HR1, JS_510, JS_510H, JS_1010, JVC_MSU_II, JVC_LINUX, AFLEX, PAS, PROLINK, PFS, VR_United, VR_HydraV1, VR_HydraV2, VR_Other, XdcamHD, DirectExport, MediaMessenger3000, XDCAM, PWS2K, P2MK1, P2MK2, P2MK3, CCUUDP, PWSUDP, PWSAAGUDP, // other models RecControl names; no server of these is handled here
        NONE = 0,
        PWS4400 = 1,
        PWS4500 = 2,
        BPU4800 = 3,
        HDCU3500 = 4,
        HDCU5500 = 5,
        HDCU5000 = 6
    }
}
