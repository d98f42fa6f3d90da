namespace Ingest.Device
{
    public enum ServerModel
    {
        NONE = 0,
        PWS4400 = 1,
        PWS4500 = 2,
        BPU4800 = 3,
        HDCU3500 = 4,
        HDCU5500 = 5,
        HDCU5000 = 6
    }
}
