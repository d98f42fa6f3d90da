/*
 * Stand-in for the native ms::ndcp::sdi object and the simulated SDI input behind it: named
 * "SDI-" and its port number, with the status of its signal (LOCKED, UNLOCK, NOT EXIST or
 * NO AUDIO), which the device reports to subscribers when it changes.
 */
using ms.ndcp.sim;

namespace ms.ndcp.sdi
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int VtableSize = ms.ndcp.ObjectListener.FirstKindSlot;
    }
}

namespace ms.ndcp.sim
{
    public class SdiSim : DeviceObject
    {
        public SdiSim(string id, string port) : base("SDI", id, "SDI-" + port)
        {
            Properties["Status"] = Wire.Status("LOCKED");
        }
    }
}
