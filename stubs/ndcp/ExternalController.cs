/*
 * Stand-in for the native ms::ndcp::external_controller object (types and listener slots; the
 * wrapper sends it no request).
 */
namespace ms.ndcp.external_controller
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnSendResponse = ms.ndcp.ObjectListener.FirstKindSlot, VtableSize = OnSendResponse + 1;
    }

    internal struct SendResponse { internal ms.ndcp.Response @base; }
}
