/*
 * Stand-in for the native ms.ndcp client library: its client, connection, object, listener and
 * response types and the entry points the wrapper calls through Module1. Each native object is an
 * unmanaged block whose first field holds a GCHandle to a managed simulator object (namespace
 * ms.ndcp.sim, Gateway.cs). Listeners are the wrapper's own blocks: a vtable of function pointers,
 * laid out by the slot numbers declared here, which the stand-in calls from its reader thread the
 * way the native socket reader would. Per-kind types and requests are in one file per object kind.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ms.ndcp.sim;

namespace ms.ndcp
{
    public struct Client { internal IntPtr impl; }
    public struct WSClient { internal Client @base; }
    public struct Connection { internal IntPtr impl; }
    public struct WSConnection { internal Connection @base; }
    public struct Object { internal IntPtr impl; }
    internal struct Response { internal IntPtr impl; }

    /// <summary>Client listener: vtable slots called with (ClientListener*, Connection*).</summary>
    internal unsafe struct ClientListener
    {
        internal void** vtbl;
        internal const int OnConnected = 0, OnDisconnected = 1, OnRefreshed = 2, VtableSize = 3;
    }

    /// <summary>
    /// Object listener: vtable slots called with (ObjectListener*, response*). Slots from
    /// FirstKindSlot on belong to the object kind (see each kind's ObjectListener).
    /// </summary>
    internal unsafe struct ObjectListener
    {
        internal void** vtbl;
        internal const int OnGetPropertyResponse = 0, OnGetCapabilityResponse = 1, OnSetPropertyResponse = 2,
            OnSubscribeResponse = 3, OnUnsubscribeResponse = 4, OnPropertyChangedNotify = 5, OnError = 6, FirstKindSlot = 7;
    }
}

namespace ms.ndcp.common
{
    internal struct GetPropertyResponse { internal ms.ndcp.Response @base; }
    internal struct GetCapabilityResponse { internal ms.ndcp.Response @base; }
    internal struct SetPropertyResponse { internal ms.ndcp.Response @base; }
    internal struct SubscribeResponse { internal ms.ndcp.Response @base; }
    internal struct UnsubscribeResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    internal static T Impl<T>(void* native) where T : class
    {
        IntPtr h = native == null ? IntPtr.Zero : *(IntPtr*)native;
        return h == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(h).Target;
    }

    internal static void* NewHandleBlock(object target, ulong size)
    {
        void* block = AllocateBlock(size);
        *(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(target));
        return block;
    }

    internal static void FreeHandleBlock(void* block)
    {
        if (block == null)
            return;
        IntPtr h = *(IntPtr*)block;
        if (h != IntPtr.Zero)
            GCHandle.FromIntPtr(h).Free();
        *(IntPtr*)block = IntPtr.Zero;
        delete(block);
    }

    // ---- ms::ndcp::WSClient
    internal static ms.ndcp.WSClient* CreateWebSocketClient(ms.ndcp.WSClient* self)
    {
        *(IntPtr*)self = GCHandle.ToIntPtr(GCHandle.Alloc(new SimClient()));
        return self;
    }

    internal static void ReleaseClient(ms.ndcp.Client* client)
    {
        Impl<SimClient>(client)?.Dispose();
        FreeHandleBlock(client);
    }

    internal static void RegisterConnectionListener(ms.ndcp.Client* client, ms.ndcp.ClientListener* listener)
    {
        Impl<SimClient>(client).SetListener(listener);
    }

    internal static ms.ndcp.WSConnection* CreateConnection(ms.ndcp.WSClient* client, string address, int port, string path, string query)
    {
        SimConnection c = Impl<SimClient>(client).CreateConnection(address, port, path, query);
        c.Insert();
        return (ms.ndcp.WSConnection*)c.Native;
    }

    /// <summary>
    /// Sends the encrypted connection request to the gateway. Null when the gateway cannot read
    /// it; otherwise the connection, not yet inserted, with the gateway's answer in eid.
    /// </summary>
    internal static ms.ndcp.WSConnection* CreateUrmConnection(ms.ndcp.WSClient* client, string address, string port, string path, string query, string rId, string key, string iv, out byte[] eid)
    {
        eid = null;
        SimConnection c = Impl<SimClient>(client).CreateUrmConnection(address, port, path, query, rId, key, iv);
        if (c == null)
            return null;
        eid = c.EId;
        return (ms.ndcp.WSConnection*)c.Native;
    }

    internal static void InsertConnection(ms.ndcp.WSClient* client, ms.ndcp.WSConnection* connection)
    {
        Impl<SimConnection>(connection).Insert();
    }

    // ---- ms::ndcp::Connection
    internal static void ReleaseConnection(ms.ndcp.Connection* connection)
    {
        Impl<SimConnection>(connection)?.Release();
        FreeHandleBlock(connection);
    }

    internal static void Connect(ms.ndcp.Connection* connection)
    {
        Impl<SimConnection>(connection).Connect();
    }

    internal static void Disconnect(ms.ndcp.Connection* connection)
    {
        Impl<SimConnection>(connection).Disconnect();
    }

    internal static List<DeviceObject> GetObjectInfos(ms.ndcp.Connection* connection)
    {
        return Impl<SimConnection>(connection).ObjectInfos();
    }

    internal static ms.ndcp.Object* CreateObject(ms.ndcp.Connection* connection, string id)
    {
        SimObject o = Impl<SimConnection>(connection).CreateObject(id);
        return (ms.ndcp.Object*)NewHandleBlock(o, 8ul);
    }

    internal static void DeleteObject(ms.ndcp.Connection* connection, string id)
    {
        Impl<SimConnection>(connection).DeleteObject(id);
    }

    // ---- ms::ndcp::Object
    internal static void ReleaseObject(ms.ndcp.Object* @object)
    {
        Impl<SimObject>(@object)?.Release();
        FreeHandleBlock(@object);
    }

    internal static void RegisterObjectListener(ms.ndcp.Object* @object, ms.ndcp.ObjectListener* listener)
    {
        Impl<SimObject>(@object)?.SetListener(listener);
    }

    internal static string GetObjectId(ms.ndcp.Object* @object)
    {
        return Impl<SimObject>(@object)?.Id;
    }

    internal static string GetObjectName(ms.ndcp.Object* @object)
    {
        return Impl<SimObject>(@object)?.Target?.Name;
    }

    internal static uint Subscribe(ms.ndcp.Object* @object)
    {
        SimObject o = Impl<SimObject>(@object);
        return o.Send(ms.ndcp.ObjectListener.OnSubscribeResponse, d => d.Subscribe(o, true));
    }

    internal static uint Unsubscribe(ms.ndcp.Object* @object)
    {
        SimObject o = Impl<SimObject>(@object);
        return o.Send(ms.ndcp.ObjectListener.OnUnsubscribeResponse, d => d.Subscribe(o, false));
    }

    internal static uint GetProperty(ms.ndcp.Object* @object, List<string> names)
    {
        return Impl<SimObject>(@object).Send(ms.ndcp.ObjectListener.OnGetPropertyResponse, d => d.GetProperty(names));
    }

    internal static uint GetCapability(ms.ndcp.Object* @object, List<string> names)
    {
        return Impl<SimObject>(@object).Send(ms.ndcp.ObjectListener.OnGetCapabilityResponse, d => d.GetCapability(names));
    }

    internal static uint SetProperty(ms.ndcp.Object* @object, Dictionary<string, object> values)
    {
        return Impl<SimObject>(@object).Send(ms.ndcp.ObjectListener.OnSetPropertyResponse, d => d.SetProperty(values));
    }

    // ---- ms::ndcp::Response
    /// <summary>True when the response carries an error.</summary>
    internal static bool IsResponseSuccessful(ms.ndcp.Response* response)
    {
        return Impl<Reply>(response).IsError;
    }

    internal static uint GetMessageId(ms.ndcp.Response* response)
    {
        return Impl<Reply>(response).MessageId;
    }

    internal static Reply GetError(ms.ndcp.Response* response)
    {
        return Impl<Reply>(response);
    }

    /// <summary>A field of the decoded response body: string, bool, long, double, List or map.</summary>
    internal static object GetResponseValue(ms.ndcp.Response* response, string name)
    {
        object value;
        Impl<Reply>(response).Fields.TryGetValue(name, out value);
        return value;
    }

    /// <summary>The changed properties of a notification (a decoded msgpack map).</summary>
    internal static Dictionary<string, object> GetNotifiedProperties(StdLib.ErrorInfo* property)
    {
        return Impl<Dictionary<string, object>>(property);
    }
}
