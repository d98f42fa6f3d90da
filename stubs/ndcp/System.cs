/*
 * Stand-in for the native ms::ndcp::system object (types, listener slots, requests) and the
 * simulated system object behind it: the product description, shutdown and reboot.
 */
using System;
using ms.ndcp.sim;

namespace ms.ndcp.system
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnShutdownResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnRebootResponse = OnShutdownResponse + 1,
            VtableSize = OnShutdownResponse + 2;
    }

    internal struct ShutdownResponse { internal ms.ndcp.Response @base; }
    internal struct RebootResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    /// <summary>system::Object::Shutdown</summary>
    internal static uint GetSystemCount(ms.ndcp.system.Object* o) => Impl<SimObject>(o).Send(ms.ndcp.system.ObjectListener.OnShutdownResponse, d => ((SystemSim)d).Shutdown());
    /// <summary>system::Object::Reboot</summary>
    internal static uint GetSystemState(ms.ndcp.system.Object* o) => Impl<SimObject>(o).Send(ms.ndcp.system.ObjectListener.OnRebootResponse, d => ((SystemSim)d).Reboot());
}

namespace ms.ndcp.sim
{
    public class SystemSim : DeviceObject
    {
        public SystemSim(string id) : base("System", id, "0")
        {
            Properties["Product"] = Wire.Map(("Manufacturer", "Simulated"), ("ModelName", "SIM-1000"), ("SerialNumber", "0000001"));
            Properties["Status"] = Wire.Status("READY");
        }

        internal Reply Shutdown()
        {
            Change("Status", Wire.Status("SHUTDOWN"));
            return Reply.Ok();
        }

        internal Reply Reboot()
        {
            Change("Status", Wire.Status("READY"));
            return Reply.Ok();
        }
    }
}
