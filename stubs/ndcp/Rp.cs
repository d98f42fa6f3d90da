/*
 * Stand-in for the simulated Rp port: a recorder reached through the native capturer object
 * (Capturer.cs), listed under the class name Rp.
 */
namespace ms.ndcp.sim
{
    public class RpSim : CapturerSim
    {
        public RpSim(string id, string port) : base("Rp", id, port)
        {
        }
    }
}
