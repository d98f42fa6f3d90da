/*
 * The wrapper's native listeners: each is a 16-byte block of a vtable pointer and a gcroot to the
 * managed wrapper it reports to. The constructors fill one shared vtable per listener kind, laid
 * out by the native listener's slots; each slot is a thunk that resolves the gcroot and calls the
 * wrapper's Raise method for that answer on the client's reader thread.
 */
using System;
using System.Runtime.InteropServices;
using NDCPWrapper;

namespace NDCPWrapper
{
    /// <summary>
    /// The native ClientListener base holds the vtable pointer and client_ holds the GCHandle made
    /// by NewGcRoot. With 8-byte pointers the two fields fill the 16 bytes that InitializeLister
    /// allocates and DeleteListener frees.
    /// </summary>
    internal struct ConnectionListener { internal ms.ndcp.ClientListener @base; internal IntPtr client_; }
}

namespace NDCPWrapper.Storage
{
    internal struct StorageObjectListener { internal ms.ndcp.storage.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.Sys
{
    internal struct SystemObjectListener { internal ms.ndcp.system.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.Rp
{
    /// <summary>
    /// Here object_ has its own type and is filled through AllocRpHandle and SetRpObject, then read
    /// by GetRpObject. NewGcRoot and ListenerTarget are not used for it. PWS4000Series, Sdi and
    /// ExternalController follow the same pattern with their own pairs.
    /// </summary>
    internal struct RpObjectListener { internal ms.ndcp.capturer.ObjectListener @base; internal vq object_; }
}

namespace NDCPWrapper.Sdi
{
    internal struct SdiObjectListener { internal ms.ndcp.sdi.ObjectListener @base; internal vr object_; }
}

namespace NDCPWrapper.Capturer
{
    internal struct CapturerObjectListener { internal ms.ndcp.capturer.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.ClipPlayer
{
    internal struct ClipPlayerObjectListener { internal ms.ndcp.clipplayer.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.Transferer
{
    internal struct TransfererObjectListener { internal ms.ndcp.transferer.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.PWS4000Series
{
    internal struct PWS4000SeriesObjectListener { internal ms.ndcp.pws4000series.ObjectListener @base; internal vm object_; }
}

namespace NDCPWrapper.UrmSeries
{
    internal struct UrmSeriesObjectListener { internal ms.ndcp.urmseries.ObjectListener @base; internal IntPtr object_; }
}

namespace NDCPWrapper.ExternalController
{
    internal struct ExternalControllerObjectListener { internal ms.ndcp.external_controller.ObjectListener @base; internal uy object_; }
}

internal unsafe partial class Module1
{
    // ---- shared vtable pieces

    static void IgnoreCallback(void* listener, void* argument)
    {
    }

    /// <summary>A vtable whose common object slots report to NDCPWrapper.Object.</summary>
    static void** NewObjectVtable(int size)
    {
        // size is the native listener's slot count; for example, 10 slots with 8-byte pointers
        // zero-allocate 80 bytes. The table is written only through this pointer, and this code
        // does not free it.
        void** vtbl = (void**)NativeMemory.AllocZeroed((nuint)(size * sizeof(void*)));
        // Every slot first gets IgnoreCallback, so a native call to a slot this wrapper does not
        // handle does nothing instead of jumping to a null pointer. The assignments that follow,
        // and those in each Set method, overwrite the slots that matter.
        for (int i = 0; i < size; i++)
            vtbl[i] = (delegate*<void*, void*, void>)&IgnoreCallback;
        // These six common slots route to the NDCPWrapper.Object Raise methods, so each object
        // kind gets property, capability, subscription and change-notify events. Each Set method
        // then fills only its own extra slots.
        vtbl[ms.ndcp.ObjectListener.OnGetPropertyResponse] = (delegate*<ms.ndcp.ObjectListener*, ms.ndcp.common.GetPropertyResponse*, void>)&OnGetPropertyResponse;
        vtbl[ms.ndcp.ObjectListener.OnGetCapabilityResponse] = (delegate*<ms.ndcp.ObjectListener*, ms.ndcp.common.GetCapabilityResponse*, void>)&OnGetCapabilityResponse;
        vtbl[ms.ndcp.ObjectListener.OnSetPropertyResponse] = (delegate*<ms.ndcp.ObjectListener*, ms.ndcp.common.SetPropertyResponse*, void>)&OnSetPropertyResponse;
        vtbl[ms.ndcp.ObjectListener.OnSubscribeResponse] = (delegate*<ms.ndcp.ObjectListener*, ms.ndcp.common.SubscribeResponse*, void>)&OnSubscribeResponse;
        vtbl[ms.ndcp.ObjectListener.OnUnsubscribeResponse] = (delegate*<ms.ndcp.ObjectListener*, ms.ndcp.common.UnsubscribeResponse*, void>)&OnUnsubscribeResponse;
        vtbl[ms.ndcp.ObjectListener.OnPropertyChangedNotify] = (delegate*<ms.ndcp.ObjectListener*, StdLib.ErrorInfo*, void>)&OnPropertyChangedNotify;
        return vtbl;
    }

    /// <summary>The managed wrapper behind any object listener (gcroot after the vtable).</summary>
    static T ListenerTarget<T>(void* listener) where T : class
    {
        // Reads the IntPtr one pointer past the block's start, which is the slot just after the
        // vtable pointer. It turns that IntPtr back into a GCHandle and casts the target to T.
        // After DeleteListener that slot is zero and FromIntPtr would throw, which is why wrappers
        // unregister before deleting.
        return (T)GCHandle.FromIntPtr(*(IntPtr*)((byte*)listener + sizeof(void*))).Target;
    }

    static IntPtr NewGcRoot(object target)
    {
        // A normal GCHandle keeps the wrapper reachable for as long as the native block holds it,
        // even with no managed reference left. The handle lives until DeleteListener frees it.
        return GCHandle.ToIntPtr(GCHandle.Alloc(target));
    }

    /// <summary>Listener destructor: frees the gcroot and the block.</summary>
    internal static void DeleteListener(void* listener)
    {
        // A null listener is accepted, as when an InitializeListener found AllocateBlock returning
        // null.
        if (listener == null)
            return;
        IntPtr* root = (IntPtr*)((byte*)listener + sizeof(void*));
        // A zero slot is skipped, so the handle is freed at most once. The slot is then zeroed
        // before the block itself is released.
        if (*root != IntPtr.Zero)
            GCHandle.FromIntPtr(*root).Free();
        *root = IntPtr.Zero;
        // 16 matches the AllocateBlock(16ul) used when each listener is created.
        delete(listener, 16ul);
    }

    static void OnGetPropertyResponse(ms.ndcp.ObjectListener* self, ms.ndcp.common.GetPropertyResponse* response)
    {
        // Each common thunk resolves the wrapper through the handle and passes the native response
        // pointer on unchanged. The Raise method on the wrapper builds the event args.
        ListenerTarget<NDCPWrapper.Object>(self).RaiseGetPropertyResponseReceived(response);
    }

    static void OnGetCapabilityResponse(ms.ndcp.ObjectListener* self, ms.ndcp.common.GetCapabilityResponse* response)
    {
        ListenerTarget<NDCPWrapper.Object>(self).RaiseGetCapabilityResponseReceived(response);
    }

    static void OnSetPropertyResponse(ms.ndcp.ObjectListener* self, ms.ndcp.common.SetPropertyResponse* response)
    {
        ListenerTarget<NDCPWrapper.Object>(self).RaiseSetPropertyResponseReceived(response);
    }

    static void OnSubscribeResponse(ms.ndcp.ObjectListener* self, ms.ndcp.common.SubscribeResponse* response)
    {
        ListenerTarget<NDCPWrapper.Object>(self).RaiseSubscribeResponseReceived(response);
    }

    static void OnUnsubscribeResponse(ms.ndcp.ObjectListener* self, ms.ndcp.common.UnsubscribeResponse* response)
    {
        ListenerTarget<NDCPWrapper.Object>(self).RaiseUnsubscribeResponseReceived(response);
    }

    static void OnPropertyChangedNotify(ms.ndcp.ObjectListener* self, StdLib.ErrorInfo* property)
    {
        ListenerTarget<NDCPWrapper.Object>(self).RaisePropertyChangedNotifyReceived(property);
    }

    // ---- ConnectionListener

    static void** connectionListenerVtbl;

    internal static NDCPWrapper.ConnectionListener* ConstructConnectionListener(NDCPWrapper.ConnectionListener* self, NDCPWrapper.Client client)
    {
        // The vtable is built on the first construction only and kept in a static. All
        // ConnectionListener blocks then share it, and later constructions just fill their own
        // block.
        if (connectionListenerVtbl == null)
        {
            // Only the connected, disconnected and refreshed slots get thunks in this table.
            void** vtbl = (void**)NativeMemory.AllocZeroed((nuint)(ms.ndcp.ClientListener.VtableSize * sizeof(void*)));
            vtbl[ms.ndcp.ClientListener.OnConnected] = (delegate*<NDCPWrapper.ConnectionListener*, ms.ndcp.Connection*, void>)&OnConnected;
            vtbl[ms.ndcp.ClientListener.OnDisconnected] = (delegate*<NDCPWrapper.ConnectionListener*, ms.ndcp.Connection*, void>)&OnDisconnected;
            vtbl[ms.ndcp.ClientListener.OnRefreshed] = (delegate*<NDCPWrapper.ConnectionListener*, ms.ndcp.Connection*, void>)&OnRefreshed;
            connectionListenerVtbl = vtbl;
        }
        // The vtable pointer is written first and the handle second. The same block pointer is
        // returned, which InitializeLister keeps and registers with the native client.
        self->@base.vtbl = connectionListenerVtbl;
        self->client_ = NewGcRoot(client);
        return self;
    }

    static void OnConnected(NDCPWrapper.ConnectionListener* self, ms.ndcp.Connection* connection)
    {
        // The native side passes its own connection pointer. Client.RaiseConnected maps it through
        // its connections_ dictionary to the managed Connection used as the event sender.
        ListenerTarget<NDCPWrapper.Client>(self).RaiseConnected(connection);
    }

    static void OnDisconnected(NDCPWrapper.ConnectionListener* self, ms.ndcp.Connection* connection)
    {
        ListenerTarget<NDCPWrapper.Client>(self).RaiseDisconnected(connection);
    }

    static void OnRefreshed(NDCPWrapper.ConnectionListener* self, ms.ndcp.Connection* connection)
    {
        ListenerTarget<NDCPWrapper.Client>(self).RaiseRefreshed(connection);
    }

    // ---- StorageObjectListener

    static void** storageVtbl;

    internal static NDCPWrapper.Storage.StorageObjectListener* SetStorageObjectListener(NDCPWrapper.Storage.StorageObjectListener* self, NDCPWrapper.Storage.StorageObject obj)
    {
        // The same build-once pattern: the common table from NewObjectVtable, plus eight storage
        // slots.
        if (storageVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.storage.ObjectListener.VtableSize);
            vtbl[ms.ndcp.storage.ObjectListener.OnGetClipListResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.GetClipListResponse*, void>)&OnStorageGetClipListResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnGetClipInfoResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.GetClipInfoResponse*, void>)&OnStorageGetClipInfoResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnDeleteResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.DeleteResponse*, void>)&OnStorageDeleteResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnRenameResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.RenameResponse*, void>)&OnStorageRenameResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnMountResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.MountResponse*, void>)&OnStorageMountResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnUnMountResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.UnMountResponse*, void>)&OnStorageUnMountResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnUSBFormatResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.USBFormatResponse*, void>)&OnStorageUSBFormatResponse;
            vtbl[ms.ndcp.storage.ObjectListener.OnNewFolderResponse] = (delegate*<NDCPWrapper.Storage.StorageObjectListener*, ms.ndcp.storage.NewFolderResponse*, void>)&OnStorageNewFolderResponse;
            storageVtbl = vtbl;
        }
        // Storage's native listener derives from the common object listener, so its vtable pointer
        // sits two base levels down.
        self->@base.@base.vtbl = storageVtbl;
        // The handle goes into the second pointer slot, where ListenerTarget and DeleteListener
        // expect it.
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static NDCPWrapper.Storage.StorageObject StorageOf(NDCPWrapper.Storage.StorageObjectListener* self)
    {
        // The cast to StorageObject holds because SetStorageObjectListener is the only place a
        // handle is stored in a StorageObjectListener.
        return ListenerTarget<NDCPWrapper.Storage.StorageObject>(self);
    }

    /// <summary>
    /// Each storage thunk forwards its typed response pointer to the matching Raise method on the
    /// StorageObject.
    /// </summary>
    static void OnStorageGetClipListResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.GetClipListResponse* r) { StorageOf(self).RaiseGetClipListResponseReceived(r); }
    static void OnStorageGetClipInfoResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.GetClipInfoResponse* r) { StorageOf(self).RaiseGetClipInfoResponseReceived(r); }
    static void OnStorageDeleteResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.DeleteResponse* r) { StorageOf(self).RaiseDeleteResponseReceived(r); }
    static void OnStorageRenameResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.RenameResponse* r) { StorageOf(self).RaiseRenameResponseReceived(r); }
    static void OnStorageMountResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.MountResponse* r) { StorageOf(self).RaiseMountResponseReceived(r); }
    static void OnStorageUnMountResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.UnMountResponse* r) { StorageOf(self).RaiseUnMountResponseReceived(r); }
    static void OnStorageUSBFormatResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.USBFormatResponse* r) { StorageOf(self).RaiseUSBFormatResponseReceived(r); }
    static void OnStorageNewFolderResponse(NDCPWrapper.Storage.StorageObjectListener* self, ms.ndcp.storage.NewFolderResponse* r) { StorageOf(self).RaiseNewFolderResponseReceived(r); }

    // ---- SystemObjectListener

    static void** systemVtbl;

    internal static NDCPWrapper.Sys.SystemObjectListener* SetSystemObjectListener(NDCPWrapper.Sys.SystemObjectListener* self, NDCPWrapper.Sys.SystemObject obj)
    {
        if (systemVtbl == null)
        {
            // On top of the common slots, only the shutdown and reboot answers are routed for
            // system objects.
            void** vtbl = NewObjectVtable(ms.ndcp.system.ObjectListener.VtableSize);
            vtbl[ms.ndcp.system.ObjectListener.OnShutdownResponse] = (delegate*<NDCPWrapper.Sys.SystemObjectListener*, ms.ndcp.system.ShutdownResponse*, void>)&OnSystemShutdownResponse;
            vtbl[ms.ndcp.system.ObjectListener.OnRebootResponse] = (delegate*<NDCPWrapper.Sys.SystemObjectListener*, ms.ndcp.system.RebootResponse*, void>)&OnSystemRebootResponse;
            systemVtbl = vtbl;
        }
        self->@base.@base.vtbl = systemVtbl;
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static void OnSystemShutdownResponse(NDCPWrapper.Sys.SystemObjectListener* self, ms.ndcp.system.ShutdownResponse* r) { ListenerTarget<NDCPWrapper.Sys.SystemObject>(self).RaiseShutdownResponseReceived(r); }
    static void OnSystemRebootResponse(NDCPWrapper.Sys.SystemObjectListener* self, ms.ndcp.system.RebootResponse* r) { ListenerTarget<NDCPWrapper.Sys.SystemObject>(self).RaiseRebootResponseReceived(r); }

    // ---- RpObjectListener (capturer slots)

    static void** rpVtbl;

    internal static NDCPWrapper.Rp.RpObjectListener* SetRpObjectListener(NDCPWrapper.Rp.RpObjectListener* self, NDCPWrapper.Rp.RpObject obj)
    {
        if (rpVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.capturer.ObjectListener.VtableSize);
            // Besides the common slots, the Rp table also fills the common error slot with
            // OnRpError, together with the capturer open, start and stop slots.
            vtbl[ms.ndcp.ObjectListener.OnError] = (delegate*<NDCPWrapper.Rp.RpObjectListener*, StdLib.ErrorInfo*, void>)&OnRpError;
            vtbl[ms.ndcp.capturer.ObjectListener.OnOpenResponse] = (delegate*<NDCPWrapper.Rp.RpObjectListener*, ms.ndcp.capturer.OpenResponse*, void>)&OnRpOpenResponse;
            vtbl[ms.ndcp.capturer.ObjectListener.OnStartResponse] = (delegate*<NDCPWrapper.Rp.RpObjectListener*, ms.ndcp.capturer.StartResponse*, void>)&OnRpStartResponse;
            vtbl[ms.ndcp.capturer.ObjectListener.OnStopResponse] = (delegate*<NDCPWrapper.Rp.RpObjectListener*, ms.ndcp.capturer.StopResponse*, void>)&OnRpStopResponse;
            rpVtbl = vtbl;
        }
        self->@base.@base.vtbl = rpVtbl;
        // The wrapper is stored through AllocRpHandle on the address of object_ and then
        // SetRpObject, instead of NewGcRoot.
        SetRpObject(AllocRpHandle(&self->object_), obj);
        return self;
    }

    /// <summary>
    /// Rp thunks read the wrapper back through GetRpObject on object_, the reverse of the store in
    /// SetRpObjectListener.
    /// </summary>
    static void OnRpOpenResponse(NDCPWrapper.Rp.RpObjectListener* self, ms.ndcp.capturer.OpenResponse* r) { GetRpObject(&self->object_).RaiseOpenResponseReceived(r); }
    static void OnRpStartResponse(NDCPWrapper.Rp.RpObjectListener* self, ms.ndcp.capturer.StartResponse* r) { GetRpObject(&self->object_).RaiseStartResponseReceived(r); }
    static void OnRpStopResponse(NDCPWrapper.Rp.RpObjectListener* self, ms.ndcp.capturer.StopResponse* r) { GetRpObject(&self->object_).RaiseStopResponseReceived(r); }

    // ---- SdiObjectListener

    static void** sdiVtbl;

    internal static NDCPWrapper.Sdi.SdiObjectListener* SetSdiObjectListener(NDCPWrapper.Sdi.SdiObjectListener* self, NDCPWrapper.Sdi.SdiObject obj)
    {
        if (sdiVtbl == null)
            sdiVtbl = NewObjectVtable(ms.ndcp.sdi.ObjectListener.VtableSize);
        self->@base.@base.vtbl = sdiVtbl;
        // As with Rp, the Sdi wrapper goes through its own handle pair and not through NewGcRoot.
        SetSdiObject(AllocSdiHandle(&self->object_), obj);
        return self;
    }

    // ---- CapturerObjectListener

    static void** capturerVtbl;

    internal static NDCPWrapper.Capturer.CapturerObjectListener* SetCapturerObjectListener(NDCPWrapper.Capturer.CapturerObjectListener* self, NDCPWrapper.Capturer.CapturerObject obj)
    {
        if (capturerVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.capturer.ObjectListener.VtableSize);
            // Only open and stop are routed for CapturerObject. Its start slot keeps
            // IgnoreCallback, so start answers are dropped here, while the Rp table routes them.
            vtbl[ms.ndcp.capturer.ObjectListener.OnOpenResponse] = (delegate*<NDCPWrapper.Capturer.CapturerObjectListener*, ms.ndcp.capturer.OpenResponse*, void>)&OnCapturerOpenResponse;
            vtbl[ms.ndcp.capturer.ObjectListener.OnStopResponse] = (delegate*<NDCPWrapper.Capturer.CapturerObjectListener*, ms.ndcp.capturer.StopResponse*, void>)&OnCapturerStopResponse;
            capturerVtbl = vtbl;
        }
        self->@base.@base.vtbl = capturerVtbl;
        // A plain GCHandle, so the capturer thunks can resolve it with ListenerTarget.
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static void OnCapturerOpenResponse(NDCPWrapper.Capturer.CapturerObjectListener* self, ms.ndcp.capturer.OpenResponse* r) { ListenerTarget<NDCPWrapper.Capturer.CapturerObject>(self).RaiseOpenResponseReceived(r); }
    static void OnCapturerStopResponse(NDCPWrapper.Capturer.CapturerObjectListener* self, ms.ndcp.capturer.StopResponse* r) { ListenerTarget<NDCPWrapper.Capturer.CapturerObject>(self).RaiseStopResponseReceived(r); }

    // ---- ClipPlayerObjectListener

    static void** clipPlayerVtbl;

    internal static NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* SetClipPlayerObjectListener(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, NDCPWrapper.ClipPlayer.ClipPlayerObject obj)
    {
        if (clipPlayerVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.clipplayer.ObjectListener.VtableSize);
            // All seven clip-player slots are typed with the base ms.ndcp.Response pointer.
            // ClipPlayerObject therefore needs one Raise helper for all its answers.
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnOpenResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerOpenResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnCloseResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerCloseResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnPlayResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerPlayResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnStopResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerStopResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnGotoResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerGotoResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnStepResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerStepResponse;
            vtbl[ms.ndcp.clipplayer.ObjectListener.OnCheckPlayableResponse] = (delegate*<NDCPWrapper.ClipPlayer.ClipPlayerObjectListener*, ms.ndcp.Response*, void>)&OnClipPlayerCheckPlayableResponse;
            clipPlayerVtbl = vtbl;
        }
        self->@base.@base.vtbl = clipPlayerVtbl;
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static NDCPWrapper.ClipPlayer.ClipPlayerObject ClipPlayerOf(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self)
    {
        // The cast holds because SetClipPlayerObjectListener stored this ClipPlayerObject in the
        // block's handle slot.
        return ListenerTarget<NDCPWrapper.ClipPlayer.ClipPlayerObject>(self);
    }

    /// <summary>
    /// These seven thunks map one-to-one onto the seven clip-player slots. Every seek answer
    /// therefore arrives as RaiseGotoResponseReceived.
    /// </summary>
    static void OnClipPlayerOpenResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseOpenResponseReceived(r); }
    static void OnClipPlayerCloseResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseCloseResponseReceived(r); }
    static void OnClipPlayerPlayResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaisePlayResponseReceived(r); }
    static void OnClipPlayerStopResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseStopResponseReceived(r); }
    static void OnClipPlayerGotoResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseGotoResponseReceived(r); }
    static void OnClipPlayerStepResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseStepResponseReceived(r); }
    static void OnClipPlayerCheckPlayableResponse(NDCPWrapper.ClipPlayer.ClipPlayerObjectListener* self, ms.ndcp.Response* r) { ClipPlayerOf(self).RaiseCheckPlayableResponseReceived(r); }

    // ---- TransfererObjectListener

    static void** transfererVtbl;

    internal static NDCPWrapper.Transferer.TransfererObjectListener* SetTransfererObjectListener(NDCPWrapper.Transferer.TransfererObjectListener* self, NDCPWrapper.Transferer.TransfererObject obj)
    {
        if (transfererVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.transferer.ObjectListener.VtableSize);
            // Five transferer answers are routed: start, stop, partial-file retrieval, job cancel
            // and job query.
            vtbl[ms.ndcp.transferer.ObjectListener.OnStartResponse] = (delegate*<NDCPWrapper.Transferer.TransfererObjectListener*, ms.ndcp.transferer.StartResponse*, void>)&OnTransfererStartResponse;
            vtbl[ms.ndcp.transferer.ObjectListener.OnStopResponse] = (delegate*<NDCPWrapper.Transferer.TransfererObjectListener*, ms.ndcp.transferer.StopResponse*, void>)&OnTransfererStopResponse;
            vtbl[ms.ndcp.transferer.ObjectListener.OnRetrievePartialFileResponse] = (delegate*<NDCPWrapper.Transferer.TransfererObjectListener*, ms.ndcp.transferer.RetrievePartialFileResponse*, void>)&OnTransfererRetrievePartialFileResponse;
            vtbl[ms.ndcp.transferer.ObjectListener.OnCancelTransferJobResponse] = (delegate*<NDCPWrapper.Transferer.TransfererObjectListener*, ms.ndcp.transferer.CancelTransferJobResponse*, void>)&OnTransfererCancelTransferJobResponse;
            vtbl[ms.ndcp.transferer.ObjectListener.OnGetTransferJobResponse] = (delegate*<NDCPWrapper.Transferer.TransfererObjectListener*, ms.ndcp.transferer.GetTransferJobResponse*, void>)&OnTransfererGetTransferJobResponse;
            transfererVtbl = vtbl;
        }
        self->@base.@base.vtbl = transfererVtbl;
        // A plain GCHandle, read back by TransfererOf through ListenerTarget.
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static NDCPWrapper.Transferer.TransfererObject TransfererOf(NDCPWrapper.Transferer.TransfererObjectListener* self)
    {
        return ListenerTarget<NDCPWrapper.Transferer.TransfererObject>(self);
    }

    /// <summary>
    /// Each transferer thunk resolves the TransfererObject and forwards its typed response pointer
    /// to the matching Raise method.
    /// </summary>
    static void OnTransfererStartResponse(NDCPWrapper.Transferer.TransfererObjectListener* self, ms.ndcp.transferer.StartResponse* r) { TransfererOf(self).RaiseStartResponseReceived(r); }
    static void OnTransfererStopResponse(NDCPWrapper.Transferer.TransfererObjectListener* self, ms.ndcp.transferer.StopResponse* r) { TransfererOf(self).RaiseStopResponseReceived(r); }
    static void OnTransfererRetrievePartialFileResponse(NDCPWrapper.Transferer.TransfererObjectListener* self, ms.ndcp.transferer.RetrievePartialFileResponse* r) { TransfererOf(self).RaiseRetrievePartialFileResponseReceived(r); }
    static void OnTransfererCancelTransferJobResponse(NDCPWrapper.Transferer.TransfererObjectListener* self, ms.ndcp.transferer.CancelTransferJobResponse* r) { TransfererOf(self).RaiseCancelTransferJobResponseReceived(r); }
    static void OnTransfererGetTransferJobResponse(NDCPWrapper.Transferer.TransfererObjectListener* self, ms.ndcp.transferer.GetTransferJobResponse* r) { TransfererOf(self).RaiseGetTransferJobResponseReceived(r); }

    // ---- PWS4000SeriesObjectListener

    static void** pws4000SeriesVtbl;

    internal static NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener* SetPWS4000SeriesObjectListener(NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener* self, NDCPWrapper.PWS4000Series.PWS4000SeriesObject obj)
    {
        if (pws4000SeriesVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.pws4000series.ObjectListener.VtableSize);
            // Like Rp, PWS4000Series also takes over the common error slot, with OnPws4000Error.
            vtbl[ms.ndcp.ObjectListener.OnError] = (delegate*<NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener*, StdLib.ErrorInfo*, void>)&OnPws4000Error;
            vtbl[ms.ndcp.pws4000series.ObjectListener.OnGetClipListResponse] = (delegate*<NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener*, ms.ndcp.pws4000series.GetClipListResponse*, void>)&OnPws4000SeriesGetClipListResponse;
            vtbl[ms.ndcp.pws4000series.ObjectListener.OnGetRemainingTimeResponse] = (delegate*<NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener*, ms.ndcp.pws4000series.GetRemainingTimeResponse*, void>)&OnPws4000SeriesGetRemainingTimeResponse;
            pws4000SeriesVtbl = vtbl;
        }
        self->@base.@base.vtbl = pws4000SeriesVtbl;
        // The wrapper is stored through AllocPws4000SeriesHandle and SetPws4000SeriesObject. The
        // thunks below read it back with GetPws4000SeriesObject.
        SetPws4000SeriesObject(AllocPws4000SeriesHandle(&self->object_), obj);
        return self;
    }

    static void OnPws4000SeriesGetClipListResponse(NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener* self, ms.ndcp.pws4000series.GetClipListResponse* r) { GetPws4000SeriesObject(&self->object_).RaiseGetClipListResponseReceived(r); }
    static void OnPws4000SeriesGetRemainingTimeResponse(NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener* self, ms.ndcp.pws4000series.GetRemainingTimeResponse* r) { GetPws4000SeriesObject(&self->object_).RaiseGetRemainingTimeResponseReceived(r); }

    // ---- UrmSeriesObjectListener

    static void** urmSeriesVtbl;

    internal static NDCPWrapper.UrmSeries.UrmSeriesObjectListener* SetUrmSeriesObjectListener(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, NDCPWrapper.UrmSeries.UrmSeriesObject obj)
    {
        if (urmSeriesVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.urmseries.ObjectListener.VtableSize);
            // The six urm-series slots all take the base Response pointer and forward it unchanged
            // to UrmSeriesObject.
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetClipListResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetClipListResponse;
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetExternalClipListResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetExternalClipListResponse;
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetNasTransferDestPathConfigResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetNasTransferDestPathConfigResponse;
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetCcuBasicConfigResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetCcuBasicConfigResponse;
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetWarningResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetWarningResponse;
            vtbl[ms.ndcp.urmseries.ObjectListener.OnGetRemainingTimeResponse] = (delegate*<NDCPWrapper.UrmSeries.UrmSeriesObjectListener*, ms.ndcp.Response*, void>)&OnUrmSeriesGetRemainingTimeResponse;
            urmSeriesVtbl = vtbl;
        }
        self->@base.@base.vtbl = urmSeriesVtbl;
        // Unlike PWS4000Series, urm-series uses a plain GCHandle, read back by UrmSeriesOf through
        // ListenerTarget.
        self->object_ = NewGcRoot(obj);
        return self;
    }

    static NDCPWrapper.UrmSeries.UrmSeriesObject UrmSeriesOf(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self)
    {
        return ListenerTarget<NDCPWrapper.UrmSeries.UrmSeriesObject>(self);
    }

    static void OnUrmSeriesGetClipListResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetClipListResponseReceived(r); }
    static void OnUrmSeriesGetExternalClipListResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetExternalClipListResponseReceived(r); }
    static void OnUrmSeriesGetNasTransferDestPathConfigResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetNasTransferDestPathConfigResponseReceived(r); }
    static void OnUrmSeriesGetCcuBasicConfigResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetCcuBasicConfigResponseReceived(r); }
    static void OnUrmSeriesGetWarningResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetWarningResponseReceived(r); }
    static void OnUrmSeriesGetRemainingTimeResponse(NDCPWrapper.UrmSeries.UrmSeriesObjectListener* self, ms.ndcp.Response* r) { UrmSeriesOf(self).RaiseGetRemainingTimeResponseReceived(r); }

    // ---- ExternalControllerObjectListener

    static void** externalControllerVtbl;

    internal static NDCPWrapper.ExternalController.ExternalControllerObjectListener* SetExternalControllerObjectListener(NDCPWrapper.ExternalController.ExternalControllerObjectListener* self, NDCPWrapper.ExternalController.ExternalControllerObject obj)
    {
        if (externalControllerVtbl == null)
        {
            void** vtbl = NewObjectVtable(ms.ndcp.external_controller.ObjectListener.VtableSize);
            // Beyond the common slots, external controllers route only the common error slot, to
            // OnExternalControllerError.
            vtbl[ms.ndcp.ObjectListener.OnError] = (delegate*<NDCPWrapper.ExternalController.ExternalControllerObjectListener*, StdLib.ErrorInfo*, void>)&OnExternalControllerError;
            externalControllerVtbl = vtbl;
        }
        self->@base.@base.vtbl = externalControllerVtbl;
        // The wrapper goes through AllocExternalControllerHandle and SetExternalControllerObject,
        // the same handle pattern as Rp, Sdi and PWS4000Series.
        SetExternalControllerObject(AllocExternalControllerHandle(&self->object_), obj);
        return self;
    }
}
