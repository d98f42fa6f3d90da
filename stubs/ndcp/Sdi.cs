/*
 * Stand-in for the native ms::ndcp::sdi object and the simulated SDI output behind it (its status).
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
        public SdiSim(string id, string port) : base("SDI", id, port)
        {
            Properties["Status"] = Wire.Status("READY");
        }
    }
}
