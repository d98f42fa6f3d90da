/*
 * Provides thin native-memory helpers for a managed wrapper around NDCP device objects (external
 * controller, PWS4000 series, Rp, Sdi), and most of them reinterpret a pointer-sized slot at the
 * start of a struct. Iterator-like structs keep one 8-byte address: they are assigned from a raw
 * pointer, compared by that address, moved forward by a fixed stride (96 bytes for ObjectInfo, 48
 * for ClipFileInfo) and read back as a typed pointer. A separate group stores a GCHandle in such a
 * slot so native code can reach a managed wrapper object, with the order Alloc, Set, Get and
 * finally Free. Allocation, deallocation and max-size helpers work with per-element sizes of 96,
 * 64, 48 and 2 bytes.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.Permissions;
using System.Diagnostics.Contracts;

internal partial class Module1
{
  /// <summary>
  /// Ignores the allocator argument and passes the Version pointer with 0 to ise; the B variant
  /// below does exactly the same.
  /// </summary>
  internal static unsafe void ResetVersionStateA(StdLib.uf* _Al, NdcpTypes.Version* _Ptr)
  {
    ise(_Ptr, 0);
  }
  internal static unsafe void ResetVersionStateB(StdLib.uf* allocator, NdcpTypes.Version* _Ptr)
  {
    ise(_Ptr, 0);
  }
  internal static unsafe void DisposeEmptyBuffer(StdLib.um* buffer)
  {
  }
  /// <summary>
  /// Runs isg on the ObjectInfo, then, only when bit 0 of flags is set, releases its 96-byte block.
  /// It returns the same address in both cases, so when bit 0 was set the caller gets back a
  /// pointer to memory that has already been handed to delete.
  /// </summary>
  internal static unsafe void* FinishObjectInfo(NdcpTypes.ObjectInfo* info, uint flags)
  {
    isg(info);
    // Only the lowest bit is tested. For example, flags 3 (binary 11) deletes the block, while
    // flags 2 (binary 10) keeps it.
    if ((flags & 1u) != 0u)
      delete(info, 96Lu);
    return info;
  }
  /// <summary>
  /// Takes no action on the allocator; it only runs isg on the element. The B and C variants differ
  /// only in the allocator pointer type they accept.
  /// </summary>
  internal static unsafe void ReleaseObjectInfoA(StdLib.un* allocator, NdcpTypes.ObjectInfo* _Ptr)
  {
    isg(_Ptr);
  }
  internal static unsafe void ReleaseObjectInfoB(StdLib.un* _Al, NdcpTypes.ObjectInfo* _Ptr)
  {
    isg(_Ptr);
  }
  internal static unsafe void ReleaseObjectInfoC(StdLib.up* allocator, NdcpTypes.ObjectInfo* _Ptr)
  {
    isg(_Ptr);
  }
  internal static unsafe NdcpTypes.ObjectInfo* IdentityObjectInfo(NdcpTypes.ObjectInfo* _Ptr)
  {
    return _Ptr;
  }
  /// <summary>
  /// Gives back a run of _Count ObjectInfo elements at 96 bytes each, the same stride
  /// AdvanceObjectInfoPointer uses. For example, _Count 4 covers 384 bytes.
  /// </summary>
  internal static unsafe void DeallocateObjectInfoRange(StdLib.un* allocator, NdcpTypes.ObjectInfo* _Ptr, ulong _Count)
  {
    _Deallocate(_Ptr, _Count, 96LU);
  }
  internal static unsafe void DeallocateObjectInfoRangeAlt(StdLib.up* allocator, NdcpTypes.ObjectInfo* _Ptr, ulong _Count)
  {
    _Deallocate(_Ptr, _Count, 96LU);
  }
  /// <summary>
  /// Reinterprets the same address as another struct type; no memory is read or written.
  /// </summary>
  internal static unsafe StdLib.up* CastToUpPointer(StdLib.ur* self)
  {
    return (StdLib.up*) self;
  }
  internal static unsafe StdLib.up* CastToUpPointerFromUm(StdLib.um* self)
  {
    return (StdLib.up*) self;
  }
  /// <summary>
  /// The first 8 bytes of self hold the current element address, and this returns that address as a
  /// typed pointer.
  /// </summary>
  internal static unsafe NdcpTypes.ObjectInfo* LoadObjectInfoPointer(StdLib.tt* self)
  {
    return (NdcpTypes.ObjectInfo*) *(long*) self;
  }
  internal static unsafe void NoOpCopyQ(StdLib.q* self, StdLib.q* other)
  {
  }
  /// <summary>
  /// Two positions are equal exactly when their stored 8-byte addresses match; nothing in the
  /// pointed-to elements is compared.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualsQ(StdLib.q* self, StdLib.q* _Right)
  {
    return *(long*) self == *(long*) _Right;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualsQ(StdLib.q* self, StdLib.q* _Right)
  {
    return *(long*) self != *(long*) _Right;
  }
  /// <summary>
  /// Moves the stored address forward by one 96-byte ObjectInfo in place and returns self so calls
  /// can be chained. For example, 0x1000 becomes 0x1060.
  /// </summary>
  internal static unsafe StdLib.tt* AdvanceObjectInfoPointer(StdLib.tt* self)
  {
    *(long*) self = *(long*) self + 96L;
    return self;
  }
  /// <summary>
  /// Stores _Parg as the current address and ignores the _Pvector argument.
  /// </summary>
  internal static unsafe StdLib.tt* AssignObjectInfoPointer(StdLib.tt* self, NdcpTypes.ObjectInfo* _Parg, StdLib._Container_base0* _Pvector)
  {
    *(long*) self = (long) _Parg;
    return self;
  }
  internal static unsafe StdLib.tu* AssignObjectInfoPointerTu(StdLib.tu* self, NdcpTypes.ObjectInfo* _Parg, StdLib._Container_base0* _Pvector)
  {
    *(long*) self = (long) _Parg;
    return self;
  }
  internal static unsafe StdLib.us* CastToUsPointer(StdLib.ur* self)
  {
    return (StdLib.us*) self;
  }
  internal static unsafe StdLib.us* CastToUsPointerFromUm(StdLib.um* self)
  {
    return (StdLib.us*) self;
  }
  /// <summary>
  /// The struct begins with an ObjectInfo pointer field, so its own address is also the address of
  /// that field.
  /// </summary>
  internal static unsafe NdcpTypes.ObjectInfo** ObjectInfoPointerPointer(StdLib.um* self)
  {
    return (NdcpTypes.ObjectInfo**) self;
  }
  /// <summary>
  /// Copies the stored 8-byte value into result and returns result, leaving self unchanged.
  /// </summary>
  internal static unsafe StdLib.tu* CopyPointerValue(StdLib.NativeBlock50* self, StdLib.tu* result)
  {
    *(long*) result = *(long*) self;
    return result;
  }
  internal static unsafe void OnExternalControllerError(NDCPWrapper.ExternalController.ExternalControllerObjectListener* listener, StdLib.ErrorInfo* error)
  {
  }
  /// <summary>
  /// Reads the GCHandle value kept in the first 8 bytes of handle and returns its Target cast to
  /// ExternalControllerObject. The slot must hold a live handle made by
  /// AllocExternalControllerHandle.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe NDCPWrapper.ExternalController.ExternalControllerObject GetExternalControllerObject(uy* handle)
  {
    // The slot holds the IntPtr form of a GCHandle, which the explicit conversion below turns back
    // into a handle.
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    System.Runtime.InteropServices.GCHandle thisHandle = (GCHandle) ptr2;
    return (NDCPWrapper.ExternalController.ExternalControllerObject) thisHandle.Target;
  }
  /// <summary>
  /// Replaces the managed object the stored handle points to, without allocating a new handle, and
  /// returns the same slot for chaining.
  /// </summary>
  [DebuggerStepThrough, System.Security.SecurityCritical]
  internal static unsafe uy* SetExternalControllerObject(uy* handle, NDCPWrapper.ExternalController.ExternalControllerObject t)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Target = t;
    return handle;
  }
  /// <summary>
  /// Frees the GCHandle, which lets the collector reclaim its target, and then zeroes the slot so
  /// the freed handle value is not kept.
  /// </summary>
  [System.Security.SecurityCritical, DebuggerStepThrough]
  internal static unsafe void FreeExternalControllerHandle(uy* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Free();
    *(long*) handle = 0L;
  }
  /// <summary>
  /// Allocates a normal GCHandle with no target yet and writes its address-sized value into the
  /// slot. Set has to be called before Get can return a wrapper object.
  /// </summary>
  [System.Security.SecuritySafeCritical, DebuggerStepThrough]
  internal static unsafe uy* AllocExternalControllerHandle(uy* handle)
  {
    // Because this is a Normal handle, its later target stays reachable for the collector until
    // FreeExternalControllerHandle runs.
    GCHandle gcHandle = GCHandle.Alloc(null);
    System.IntPtr ptr2 = (System.IntPtr) gcHandle;
    *(long*) handle = (long) ptr2.ToPointer();
    return handle;
  }
  internal static unsafe void OnSendResponse(ms.ndcp.external_controller.ObjectListener* listener, ms.ndcp.external_controller.SendResponse* response)
  {
  }
  /// <summary>
  /// Forwards the map, the result buffer and the key holder to ive, then returns result so the
  /// caller can use the outcome directly.
  /// </summary>
  internal static unsafe StdLib.StringKeyHolder* InsertKeyValueReturn(StdLib.StringMapBase* map, StdLib.StringKeyHolder* result, StdLib.NodePtr* _Keyval)
  {
    ive(map, result, _Keyval);
    return result;
  }
  /// <summary>
  /// Like the other Assign helpers, this writes the node address into the struct's first 8 bytes.
  /// </summary>
  internal static unsafe StdLib.vc* AssignIteratorA(StdLib.vc* self, StdLib.NodePtr* node)
  {
    *(long*) self = (long) node;
    return self;
  }
  internal static unsafe StdLib.vc* AssignIteratorB(StdLib.vc* self, StdLib.NodePtr* _This_arg)
  {
    *(long*) self = (long) _This_arg;
    return self;
  }
  internal static unsafe StdLib.vc* IdentityIteratorA(StdLib.vc* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.vd* AssignIteratorC(StdLib.vd* self, StdLib.NodePtr* _Arg)
  {
    *(long*) self = (long) _Arg;
    return self;
  }
  internal static unsafe StdLib.vc* IdentityIteratorB(StdLib.vc* _Arg)
  {
    return _Arg;
  }
  /// <summary>
  /// Reads back the node address stored in the struct's first 8 bytes.
  /// </summary>
  internal static unsafe StdLib.NodePtr* LoadIteratorTarget(StdLib.vc* _Tuple)
  {
    return (StdLib.NodePtr*) *(long*) _Tuple;
  }
  internal static unsafe StdLib.NodePtr* IdentityNodePointer(StdLib.NodePtr* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.NodePtr* LoadNodeTarget(StdLib.vf* _Tuple)
  {
    return (StdLib.NodePtr*) *(long*) _Tuple;
  }
  /// <summary>
  /// Forwards both int pointers and the node to iwg, viewing self through the StdLib.vf layout, and
  /// returns self. The B variant is identical.
  /// </summary>
  internal static unsafe msgpack.v1.type.vj* ConstructUnpackerA(msgpack.v1.type.vj* self, int* first, int* second, StdLib.NodePtr* node)
  {
    iwg((StdLib.vf*) self, first, second, node);
    return self;
  }
  internal static unsafe msgpack.v1.type.vj* ConstructUnpackerB(msgpack.v1.type.vj* self, int* first, int* second, StdLib.NodePtr* node)
  {
    iwg((StdLib.vf*) self, first, second, node);
    return self;
  }
  /// <summary>
  /// Reinterprets the DequeBuffer as a VectorBuffer and hands off to the same iws routine that
  /// InsertNodeRangeAlt calls.
  /// </summary>
  internal static unsafe void InsertNodeRange(StdLib.DequeBuffer* buffer, StdLib.NodePtr* _Ptr, StdLib.NodePtr* value)
  {
    iws((StdLib.VectorBuffer*) buffer, _Ptr, value);
  }
  internal static unsafe void InsertNodeRangeAlt(StdLib.VectorBuffer* _Al, StdLib.NodePtr* _Ptr, StdLib.NodePtr* value)
  {
    iws(_Al, _Ptr, value);
  }
  internal static unsafe void OnPws4000Error(NDCPWrapper.PWS4000Series.PWS4000SeriesObjectListener* listener, StdLib.ErrorInfo* error)
  {
  }
  /// <summary>
  /// Has the same handle logic as GetExternalControllerObject, but casts Target to
  /// PWS4000SeriesObject, so the slot must have been set with that type.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe NDCPWrapper.PWS4000Series.PWS4000SeriesObject GetPws4000SeriesObject(vm* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    System.Runtime.InteropServices.GCHandle thisHandle = (GCHandle) ptr2;
    return (NDCPWrapper.PWS4000Series.PWS4000SeriesObject) thisHandle.Target;
  }
  [DebuggerStepThrough, System.Security.SecurityCritical]
  internal static unsafe vm* SetPws4000SeriesObject(vm* handle, NDCPWrapper.PWS4000Series.PWS4000SeriesObject t)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Target = t;
    return handle;
  }
  /// <summary>
  /// Zeroes the slot after Free so the freed handle value does not remain in the slot.
  /// </summary>
  [System.Security.SecurityCritical, DebuggerStepThrough]
  internal static unsafe void FreePws4000SeriesHandle(vm* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Free();
    *(long*) handle = 0L;
  }
  /// <summary>
  /// Starts a handle with a null target. SetPws4000SeriesObject attaches the wrapper object later.
  /// </summary>
  [DebuggerStepThrough, System.Security.SecuritySafeCritical]
  internal static unsafe vm* AllocPws4000SeriesHandle(vm* handle)
  {
    GCHandle gcHandle = GCHandle.Alloc(null);
    System.IntPtr ptr2 = (System.IntPtr) gcHandle;
    *(long*) handle = (long) ptr2.ToPointer();
    return handle;
  }
  internal static unsafe void OnGetClipListResponse(ms.ndcp.pws4000series.ObjectListener* listener, ms.ndcp.pws4000series.GetClipListResponse* response)
  {
  }
  internal static unsafe void OnGetRemainingTimeResponse(ms.ndcp.pws4000series.ObjectListener* listener, ms.ndcp.pws4000series.GetRemainingTimeResponse* response)
  {
  }
  internal static unsafe void OnRpError(NDCPWrapper.Rp.RpObjectListener* listener, StdLib.ErrorInfo* error)
  {
  }
  /// <summary>
  /// Has the same handle lookup as for the other device kinds, and the Target must be an RpObject
  /// for the cast to succeed.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe NDCPWrapper.Rp.RpObject GetRpObject(vq* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    System.Runtime.InteropServices.GCHandle thisHandle = (GCHandle) ptr2;
    return (NDCPWrapper.Rp.RpObject) thisHandle.Target;
  }
  [DebuggerStepThrough, System.Security.SecurityCritical]
  internal static unsafe vq* SetRpObject(vq* handle, NDCPWrapper.Rp.RpObject t)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Target = t;
    return handle;
  }
  /// <summary>
  /// Frees the GCHandle and clears the slot. FreeRpHandle must be paired with exactly one earlier
  /// AllocRpHandle.
  /// </summary>
  [System.Security.SecurityCritical, DebuggerStepThrough]
  internal static unsafe void FreeRpHandle(vq* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Free();
    *(long*) handle = 0L;
  }
  [DebuggerStepThrough, System.Security.SecuritySafeCritical]
  internal static unsafe vq* AllocRpHandle(vq* handle)
  {
    GCHandle gcHandle = GCHandle.Alloc(null);
    System.IntPtr ptr2 = (System.IntPtr) gcHandle;
    *(long*) handle = (long) ptr2.ToPointer();
    return handle;
  }
  /// <summary>
  /// Returns the SdiObject held by the GCHandle stored in the slot. Unlike the other three device
  /// kinds, Sdi has no error-listener callback here.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe NDCPWrapper.Sdi.SdiObject GetSdiObject(vr* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    System.Runtime.InteropServices.GCHandle thisHandle = (GCHandle) ptr2;
    return (NDCPWrapper.Sdi.SdiObject) thisHandle.Target;
  }
  [System.Security.SecurityCritical, DebuggerStepThrough]
  internal static unsafe vr* SetSdiObject(vr* handle, NDCPWrapper.Sdi.SdiObject t)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Target = t;
    return handle;
  }
  [DebuggerStepThrough, System.Security.SecurityCritical]
  internal static unsafe void FreeSdiHandle(vr* handle)
  {
    System.IntPtr ptr2 = new System.IntPtr(*(long*) handle);
    GCHandle thisHandle = (GCHandle) ptr2;
    thisHandle.Free();
    *(long*) handle = 0L;
  }
  /// <summary>
  /// Allocates the empty handle that SetSdiObject fills in afterwards.
  /// </summary>
  [System.Security.SecuritySafeCritical, DebuggerStepThrough]
  internal static unsafe vr* AllocSdiHandle(vr* handle)
  {
    GCHandle gcHandle = GCHandle.Alloc(null);
    System.IntPtr ptr2 = (System.IntPtr) gcHandle;
    *(long*) handle = (long) ptr2.ToPointer();
    return handle;
  }
  /// <summary>
  /// Converts the character count to a byte count for memmove, which handles overlapping ranges.
  /// For example, _N 5 moves 10 bytes.
  /// </summary>
  internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
  {
    return (char*) memmove(_S1, _S2, _N * 2UL);
  }
  internal static unsafe void DestroyExceptionPtr(StdLib.exception_ptr* self)
  {
    __ExceptionPtrDestroy((void*) self);
  }
  /// <summary>
  /// Copies through __ExceptionPtrCopy instead of a plain field copy, and returns self in the
  /// manner of an assignment operator.
  /// </summary>
  [SpecialName]
  internal static unsafe StdLib.exception_ptr* AssignExceptionPtr(StdLib.exception_ptr* self, StdLib.exception_ptr* _Rhs)
  {
    __ExceptionPtrCopy((void*) self, (void*) _Rhs);
    return self;
  }
  /// <summary>
  /// Moves _Count two-byte characters and returns the destination pointer.
  /// </summary>
  internal static unsafe char* MoveChars(char* _First1, char* _First2, ulong _Count)
  {
    char* charPtr;
    // With a zero count memmove is skipped entirely, and _First1 is returned unchanged.
    if (_Count == 0UL)
    {
      charPtr = _First1;
    }
    else
    {
      charPtr = (char*) memmove((void*) _First1, (void*) _First2, _Count * 2UL);
    }
    return charPtr;
  }
  internal static unsafe void CopyChar(char* _Left, char* _Right)
  {
    *_Left = *_Right;
  }
  /// <summary>
  /// Clears self's first 8-byte field and ignores other, so the copy target starts with no link to
  /// the source's state.
  /// </summary>
  [SpecialName]
  internal static unsafe StdLib._Container_base12* ResetContainerBase(StdLib._Container_base12* self, StdLib._Container_base12* other)
  {
    *(long*) self = 0L;
    return self;
  }
  /// <summary>
  /// Copies nothing and just returns self.
  /// </summary>
  [SpecialName]
  internal static unsafe StdLib.wk* AssignWkState(StdLib.wk* self, StdLib.wk* other)
  {
    return self;
  }
  /// <summary>
  /// Returns how many wide characters the multibyte string needs, plus one slot for a terminator.
  /// </summary>
  internal static unsafe ulong GetWideCharCountFromMultiByte(sbyte* _str, ulong _count)
  {
    // The conversion call takes an int length, so any count above int.MaxValue (2147483647) is
    // rejected before the cast.
    if (_count > 2147483647LU)
      throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
    // A null output buffer with size 0 makes MultiByteToWideChar report the required length
    // instead of converting.
    int count = Module1.MultiByteToWideChar(3U, 0U, _str, (int) _count, (char*)null, 0);
    ulong wideCount = (ulong) count;
    // A result of 0 counts as failure only when input was present; empty input legitimately
    // produces 0.
    if (wideCount == 0L && _count != 0UL)
      throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
    // For example, if the call reports 5 wide characters, this returns 6. For empty input it
    // returns 1.
    return wideCount + 1UL;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualsYd(StdLib.yd* self, StdLib.yd* _Right)
  {
    return *(long*) self != *(long*) _Right;
  }
  /// <summary>
  /// Steps the stored address by one 48-byte ClipFileInfo. For example, 0x2000 becomes 0x2030.
  /// </summary>
  internal static unsafe StdLib.yd* AdvanceClipInfoPointer(StdLib.yd* self)
  {
    *(long*) self = *(long*) self + 48L;
    return self;
  }
  internal static unsafe NdcpTypes.ClipFileInfo* LoadClipFileInfoPointer(StdLib.yd* self)
  {
    return (NdcpTypes.ClipFileInfo*) *(long*) self;
  }
  /// <summary>
  /// Hands the buffer to the caller and clears the slot, so the struct no longer owns the returned
  /// pointer.
  /// </summary>
  internal static unsafe sbyte* ReleaseStringHandle(msclr.interop.details.ye* self)
  {
    sbyte* buffer = (sbyte*) *(long*) self;
    *(long*) self = 0L;
    return buffer;
  }
  internal static unsafe sbyte* GetStringHandlePointer(msclr.interop.details.ye* self)
  {
    return (sbyte*) *(long*) self;
  }
  /// <summary>
  /// Passes the stored buffer address to jvr without clearing the slot.
  /// </summary>
  internal static unsafe void FreeStringHandle(msclr.interop.details.ye* self)
  {
    Module1.jvr((void*) *(long*) self);
  }
  /// <summary>
  /// Stores the block returned by AllocateAlignedBlock for _size bytes as the handle's buffer.
  /// </summary>
  internal static unsafe msclr.interop.details.ye* AllocStringHandle(msclr.interop.details.ye* self, ulong _size)
  {
    *(long*) self = (long) Module1.AllocateAlignedBlock(_size);
    return self;
  }
  internal static unsafe char* GetWideStringHandlePointer(msclr.interop.details.yf* self)
  {
    return (char*) *(long*) self;
  }
  internal static unsafe void FreeWideStringHandle(msclr.interop.details.yf* self)
  {
    Module1.jvr((void*) *(long*) self);
  }
  /// <summary>
  /// Allocates a buffer of _size two-byte characters and stores its address in the handle.
  /// </summary>
  internal static unsafe msclr.interop.details.yf* AllocWideStringHandle(msclr.interop.details.yf* self, ulong _size)
  {
    ulong byteCount;
    // Doubling cannot overflow at or below long.MaxValue, and anything larger saturates to
    // ulong.MaxValue instead of wrapping. For example, _size 10 becomes 20 bytes.
    if (_size <= 9223372036854775807L)
      byteCount = _size * 2UL;
    else
      byteCount = ulong.MaxValue;
    *(long*) self = (long) Module1.AllocateAlignedBlock(byteCount);
    return self;
  }
  internal static unsafe StdLib.yj* CopyYiToYj(StdLib.NativeBlock49* self, StdLib.yj* result)
  {
    *(long*) result = *(long*) self;
    return result;
  }
  internal static unsafe void ReleaseYi(StdLib.NativeBlock49* self)
  {
    Module1.jcr(self);
  }
  /// <summary>
  /// Indexes 32-byte entries from the base address stored in self. For example, _Pos 3 gives base +
  /// 96.
  /// </summary>
  internal static unsafe StdLib.NodePtr* GetNodeAtPosition(StdLib.NativeBlock57* self, ulong _Pos)
  {
    return (StdLib.NodePtr*) ((long) (_Pos * 32UL) + *(long*) self);
  }
  internal static unsafe void DestroyZt(StdLib.NativeBlock53* self)
  {
    Module1.jdd(self);
  }
  internal static unsafe void NoOpAbl(StdLib.abl* self)
  {
  }
  internal static unsafe void NoOpAbo(StdLib.abo* self)
  {
  }
  internal static unsafe void NoOpAbr(StdLib.abr* self)
  {
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualsYd(StdLib.yd* self, StdLib.yd* _Right)
  {
    return *(long*) self == *(long*) _Right;
  }
  internal static unsafe StdLib.yj* AssignClipFileInfoYj(StdLib.yj* self, NdcpTypes.ClipFileInfo* _Parg, StdLib._Container_base0* _Pvector)
  {
    *(long*) self = (long) _Parg;
    return self;
  }
  internal static unsafe NdcpTypes.ClipFileInfo** ClipFileInfoPointerPointer(StdLib.adw* self)
  {
    return (NdcpTypes.ClipFileInfo**) self;
  }
  internal static unsafe StdLib.adx* CastToAdx(StdLib.adw* self)
  {
    return (StdLib.adx*) self;
  }
  /// <summary>
  /// Writes nothing and returns the caller's result buffer as it was passed in; ConstructEmptyAei
  /// and ConstructEmptyAeo behave the same way.
  /// </summary>
  internal static unsafe StdLib.ady* ConstructEmptyAdy(StdLib.ady* self, StdLib.ady* result, StdLib.NilTag nil)
  {
    return result;
  }
  internal static unsafe StdLib.ady* CastToAdyFromAdz(StdLib.adz* self)
  {
    return (StdLib.ady*) self;
  }
  /// <summary>
  /// Releases exactly one 96-byte element whose address is stored at the start of self.
  /// </summary>
  internal static unsafe void FreeAdzBuffer(StdLib.adz* self)
  {
    Module1._Deallocate((void*) *(long*) self, 1UL, 96LU);
  }
  internal static unsafe StdLib.aei* ConstructEmptyAei(StdLib.aei* self, StdLib.aei* result, StdLib.NilTag nil)
  {
    return result;
  }
  internal static unsafe msgpack.v1.detail.unpack_stack** UnpackStackPointerPointer(StdLib.aek* self)
  {
    return (msgpack.v1.detail.unpack_stack**) self;
  }
  internal static unsafe msgpack.v1.detail.unpack_stack** UnpackStackPointerPointerAlt(StdLib.aek* self)
  {
    return (msgpack.v1.detail.unpack_stack**) self;
  }
  internal static unsafe StdLib.ael* CastToAel(StdLib.aek* self)
  {
    return (StdLib.ael*) self;
  }
  internal static unsafe StdLib.aei* CastToAei(StdLib.aek* self)
  {
    return (StdLib.aei*) self;
  }
  internal static unsafe StdLib.aei* CastToAeiAlt(StdLib.aek* self)
  {
    return (StdLib.aei*) self;
  }
  /// <summary>
  /// Returns 2^58 − 1, the largest count whose size at 64 bytes per element still fits in 64 bits:
  /// (2^58 − 1) × 64 = 2^64 − 64.
  /// </summary>
  internal static unsafe ulong MaxSizeZt(StdLib.NativeBlock53* self)
  {
    return 288230376151711743;
  }
  internal static unsafe StdLib.w* CopyZtToW(StdLib.NativeBlock53* self, StdLib.w* result)
  {
    *(long*) result = *(long*) self;
    return result;
  }
  internal static unsafe void NoOpBxty(StdLib.abr._Bxty* self)
  {
  }
  internal static unsafe StdLib.aeo* CastToAeo(StdLib.abl* self)
  {
    return (StdLib.aeo*) self;
  }
  internal static unsafe StdLib.adx* CastToAdxFromAfm(StdLib.afm* self)
  {
    return (StdLib.adx*) self;
  }
  internal static unsafe void NoOpYd(StdLib.yd* self, StdLib.yd* other)
  {
  }
  /// <summary>
  /// Records the ClipFileInfo address and ignores the container argument, as the yj variant above
  /// does.
  /// </summary>
  internal static unsafe StdLib.yd* AssignClipFileInfoYd(StdLib.yd* self, NdcpTypes.ClipFileInfo* _Parg, StdLib._Container_base0* _Pvector)
  {
    *(long*) self = (long) _Parg;
    return self;
  }
  /// <summary>
  /// Frees _Count ClipFileInfo elements at 48 bytes each, matching the stride of
  /// AdvanceClipInfoPointer.
  /// </summary>
  internal static unsafe void DeallocateClipFileInfoRange(StdLib.afn* allocator, NdcpTypes.ClipFileInfo* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 48LU);
  }
  internal static unsafe StdLib.afn* CastToAfn(StdLib.adw* self)
  {
    return (StdLib.afn*) self;
  }
  internal static unsafe void NoOpAdw(StdLib.adw* self)
  {
  }
  internal static unsafe StdLib.afq* CastToAfq(StdLib.afp* self)
  {
    return (StdLib.afq*) self;
  }
  internal static unsafe StdLib.ady* CastToAdyFromAfq(StdLib.afq* self)
  {
    return (StdLib.ady*) self;
  }
  internal static unsafe StdLib.afs* ReturnAfs(StdLib.afs* self, StdLib.afs* _Al)
  {
    return self;
  }
  internal static unsafe StdLib.aft** AftPointerPointer(StdLib.adz* self)
  {
    return (StdLib.aft**) self;
  }
  /// <summary>
  /// Releases a single 96-byte node; DeallocateNodes and DeallocateNodesAfs handle runs of them.
  /// </summary>
  internal static unsafe void DeallocateNode(StdLib.adz* self, StdLib.aft* _Pnode)
  {
    Module1._Deallocate(_Pnode, 1UL, 96LU);
  }
  internal static unsafe StdLib.afu* CopyArToAfu(StdLib.ar* self, StdLib.afu* result)
  {
    *(long*) result = *(long*) self;
    return result;
  }
  internal static unsafe StdLib.ael* CastToAelFromAfz(StdLib.afz* self)
  {
    return (StdLib.ael*) self;
  }
  internal static unsafe StdLib.aei* CastToAeiFromAfz(StdLib.afz* self)
  {
    return (StdLib.aei*) self;
  }
  internal static unsafe StdLib.aei* CastToAeiFromAfzAlt(StdLib.afz* self)
  {
    return (StdLib.aei*) self;
  }
  internal static unsafe StdLib.w* AssignUnpackStackW(StdLib.w* self, msgpack.v1.detail.unpack_stack* _Parg, StdLib._Container_base0* _Pvector)
  {
    *(long*) self = (long) _Parg;
    return self;
  }
  internal static unsafe StdLib.agb* ReturnAgb(StdLib.agb* self, StdLib.agb* _Al)
  {
    return self;
  }
  internal static unsafe ulong MaxSizeAei(StdLib.aei* self, StdLib.NilTag nil)
  {
    return 288230376151711743;
  }
  /// <summary>
  /// Frees _Count elements of 64 bytes each, matching the size AllocateUnpackStacks uses.
  /// </summary>
  internal static unsafe void DeallocateUnpackStacks(StdLib.aei* allocator, msgpack.v1.detail.unpack_stack* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 64LU);
  }
  /// <summary>
  /// Requests _Count elements of 64 bytes each. MaxSizeAei gives the largest count whose total byte
  /// size fits in 64 bits.
  /// </summary>
  internal static unsafe msgpack.v1.detail.unpack_stack* AllocateUnpackStacks(StdLib.aei* allocator, ulong _Count)
  {
    return (msgpack.v1.detail.unpack_stack*) Module1._Allocate(_Count, 64UL, true);
  }
  internal static unsafe StdLib.ael* CastToAelAlt(StdLib.aek* self)
  {
    return (StdLib.ael*) self;
  }
  internal static unsafe void NoOpAek(StdLib.aek* self)
  {
  }
  internal static unsafe void NoOpZtRange(StdLib.NativeBlock53* self, msgpack.v1.detail.unpack_stack* _First, msgpack.v1.detail.unpack_stack* _Last)
  {
  }
  internal static unsafe StdLib.aeo* CastToAeoFromAbo(StdLib.abo* self)
  {
    return (StdLib.aeo*) self;
  }
  /// <summary>
  /// Characters are 2 bytes each, so _Count 8 frees 16 bytes.
  /// </summary>
  internal static unsafe void DeallocateChars(StdLib.aeo* allocator, char* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 2UL);
  }
  internal static unsafe StdLib.aeo* ConstructEmptyAeo(StdLib.aeo* self, StdLib.aeo* result, StdLib.NilTag nil)
  {
    return result;
  }
  internal static unsafe StdLib.abr._Bxty* CastToBxty(StdLib.abl* self)
  {
    return (StdLib.abr._Bxty*) self;
  }
  internal static unsafe StdLib.abr* CastToAbrFromAbl(StdLib.abl* self)
  {
    return (StdLib.abr*) self;
  }
  internal static unsafe StdLib.abr* CastToAbrFromAblAlt(StdLib.abl* self)
  {
    return (StdLib.abr*) self;
  }
  internal static unsafe StdLib.aeo* CastToAeoFromAbl(StdLib.abl* self)
  {
    return (StdLib.aeo*) self;
  }
  internal static unsafe StdLib.afn* CastToAfnFromAfm(StdLib.afm* self)
  {
    return (StdLib.afn*) self;
  }
  internal static unsafe void DeallocateClipFileInfoBuffer(StdLib.ahc* allocator, NdcpTypes.ClipFileInfo* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 48LU);
  }
  internal static unsafe StdLib.afu* ConstructAfuFromNode(StdLib.afu* self, StdLib.aft* _Pnode, StdLib.ahd* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool NotEqualsAe(StdLib.ae* self, StdLib.ae* _Right)
  {
    return *(long*) self != *(long*) _Right;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EqualsAe(StdLib.ae* self, StdLib.ae* _Right)
  {
    return *(long*) self == *(long*) _Right;
  }
  internal static unsafe void DeallocateNodes(StdLib.ady* allocator, StdLib.aft* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 96LU);
  }
  [SpecialName]
  internal static unsafe StdLib.afs* AssignAfs(StdLib.afs* self, StdLib.afs* other)
  {
    return self;
  }
  internal static unsafe StdLib.ahd* CastToAhd(StdLib.adz* self)
  {
    return (StdLib.ahd*) self;
  }
  internal static unsafe StdLib.ady* CastToAdyAlt(StdLib.adz* self)
  {
    return (StdLib.ady*) self;
  }
  /// <summary>
  /// Overwrites self's first field with the pointer jgi computes from self.
  /// </summary>
  internal static unsafe void ResetAdzPointer(StdLib.adz* self)
  {
    *(long*) self = (long) jgi(self);
  }
  internal static unsafe StdLib.aft** NodePointerPointer(StdLib.aft* _Pnode)
  {
    return (StdLib.aft**) _Pnode;
  }
  internal static unsafe StdLib.aft** LoadNodePointer(StdLib.ar* self)
  {
    return (StdLib.aft**) *(long*) self;
  }
  internal static unsafe StdLib.ael* CastToAelAlt2(StdLib.afz* self)
  {
    return (StdLib.ael*) self;
  }
  internal static unsafe ulong MaxSizeAgb(StdLib.agb* _Al)
  {
    return 288230376151711743;
  }
  internal static unsafe msgpack.v1.detail.unpack_stack* AllocateUnpackStacksAgb(StdLib.agb* allocator, ulong _Count)
  {
    return (msgpack.v1.detail.unpack_stack*) Module1._Allocate(_Count, 64UL, true);
  }
  internal static unsafe void DeallocateUnpackStacksAgb(StdLib.agb* allocator, msgpack.v1.detail.unpack_stack* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 64LU);
  }
  [SpecialName]
  internal static unsafe StdLib.agb* AssignAgb(StdLib.agb* self, StdLib.agb* other)
  {
    return self;
  }
  internal static unsafe StdLib.abr* CastToAbrFromAbo(StdLib.abo* self)
  {
    return (StdLib.abr*) self;
  }
  internal static unsafe StdLib.abr* CastToAbrFromAboAlt(StdLib.abo* self)
  {
    return (StdLib.abr*) self;
  }
  internal static unsafe StdLib.aeo* CastToAeoFromAboAlt(StdLib.abo* self)
  {
    return (StdLib.aeo*) self;
  }
  internal static unsafe StdLib.agh* ReturnAgh(StdLib.agh* self, StdLib.agh* _Al)
  {
    return self;
  }
  internal static unsafe ulong MaxSizeZz(StdLib.zz* self)
  {
    return 9223372036854775806;
  }
  internal static unsafe void DeallocateCharsAgh(StdLib.agh* allocator, char* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 2UL);
  }
  [SpecialName]
  internal static unsafe StdLib.agh* AssignAgh(StdLib.agh* self, StdLib.agh* other)
  {
    return self;
  }
  internal static unsafe StdLib.aft* LoadAftFromAht(StdLib.aht* self)
  {
    return (StdLib.aft*) *(long*) self;
  }
  internal static unsafe StdLib.afq* CastToAfqAlt(StdLib.afp* self)
  {
    return (StdLib.afq*) self;
  }
  internal static unsafe StdLib.ahd* CastToAhdFromAfq(StdLib.afq* self)
  {
    return (StdLib.ahd*) self;
  }
  internal static unsafe StdLib.ady* CastToAdyFromAfqAlt(StdLib.afq* self)
  {
    return (StdLib.ady*) self;
  }
  /// <summary>
  /// Views self as the aht layout, hands it to jgx and returns self.
  /// </summary>
  internal static unsafe StdLib.ae* ResetAe(StdLib.ae* self)
  {
    jgx((StdLib.aht*) self);
    return self;
  }
  internal static unsafe StdLib.ae* ConstructAeFromNode(StdLib.ae* self, StdLib.aft* _Pnode, StdLib.ahd* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }
  internal static unsafe StdLib.aft** NodePointerPointerAlt(StdLib.aft* _Pnode)
  {
    return (StdLib.aft**) _Pnode;
  }
  internal static unsafe void DeallocateNodesAfs(StdLib.afs* allocator, StdLib.aft* _Ptr, ulong _Count)
  {
    Module1._Deallocate(_Ptr, _Count, 96LU);
  }
  internal static unsafe StdLib.aft** AftPointerPointerAlt(StdLib.adz* self)
  {
    return (StdLib.aft**) self;
  }
  /// <summary>
  /// Reads the node address stored in self and returns the address of the field 8 bytes into that
  /// node; NodeNextPointerAlt does the same at 16 bytes.
  /// </summary>
  internal static unsafe StdLib.aft** NodeNextPointer(StdLib.ar* self)
  {
    return (StdLib.aft**) (*(long*) self + 8L);
  }
  internal static unsafe StdLib.aft** NodeNextPointerAlt(StdLib.ar* self)
  {
    return (StdLib.aft**) (*(long*) self + 16L);
  }
  internal static unsafe ulong MaxSizeAgbAlt(StdLib.agb* self)
  {
    return 288230376151711743;
  }
  /// <summary>
  /// Returns long.MaxValue as the element limit for this 2-byte character allocator.
  /// </summary>
  internal static unsafe ulong MaxSizeAeo(StdLib.aeo* self, StdLib.NilTag nil)
  {
    return 9223372036854775807;
  }
  internal static unsafe char* AllocateCharsAeo(StdLib.aeo* allocator, ulong _Count)
  {
    return (char*) Module1._Allocate(_Count, 2UL, true);
  }
  internal static unsafe StdLib.aht* ConstructAhtFromNode(StdLib.aht* self, StdLib.aft* _Pnode, StdLib.ahd* _Plist)
  {
    *(long*) self = (long) _Pnode;
    return self;
  }
  /// <summary>
  /// Allocates _Count nodes of 96 bytes each, the same size the node deallocators release.
  /// </summary>
  internal static unsafe StdLib.aft* AllocateNodesAdy(StdLib.ady* allocator, ulong _Count)
  {
    return (StdLib.aft*) Module1._Allocate(_Count, 96UL, true);
  }
  internal static unsafe StdLib.ahd* CastToAhdAlt(StdLib.adz* self)
  {
    return (StdLib.ahd*) self;
  }
  internal static unsafe ulong MaxSizeAgh(StdLib.agh* _Al)
  {
    return 9223372036854775807;
  }
  internal static unsafe char* AllocateCharsAgh(StdLib.agh* allocator, ulong _Count)
  {
    return (char*) Module1._Allocate(_Count, 2UL, true);
  }
  internal static unsafe StdLib.ahd* CastToAhdAlt2(StdLib.afq* self)
  {
    return (StdLib.ahd*) self;
  }
  internal static unsafe StdLib.aft* AllocateNodesAfs(StdLib.afs* allocator, ulong _Count)
  {
    return (StdLib.aft*) Module1._Allocate(_Count, 96UL, true);
  }
  internal static unsafe ulong MaxSizeAghAlt(StdLib.agh* self)
  {
    return 9223372036854775807;
  }
  internal static unsafe msgpack.v1.detail.unpack_stack* IdentityUnpackStack(msgpack.v1.detail.unpack_stack* _Ptr)
  {
    return _Ptr;
  }
  /// <summary>
  /// Hands the w range and destination to jio, using self viewed as the aei allocator, and returns
  /// the resulting position as an unpack_stack pointer.
  /// </summary>
  internal static unsafe msgpack.v1.detail.unpack_stack* MoveUnpackStackRange(StdLib.NativeBlock53* self, StdLib.w _First, StdLib.w _Last, msgpack.v1.detail.unpack_stack* _Ptr)
  {
    return (msgpack.v1.detail.unpack_stack*) Module1.jio(_First, _Last, _Ptr, (StdLib.aei*) self);
  }
  internal static unsafe StdLib.aeo* IdentityAeo(StdLib.aeo* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.ady* ReturnAdy(StdLib.ady* self, StdLib.afs* _Right)
  {
    return self;
  }
  internal static unsafe StdLib.aei* ReturnAei(StdLib.aei* self, StdLib.agb* _Right)
  {
    return self;
  }
  internal static unsafe char** IdentityCharPointerPointer(char** _Val)
  {
    return _Val;
  }
  internal static unsafe void NoOpAeoPointer(StdLib.aeo* allocator, char** _Ptr)
  {
  }
  internal static unsafe char* IdentityCharPointer(char* _Ptr)
  {
    return _Ptr;
  }
  /// <summary>
  /// A null destination is skipped without reading value; otherwise the char pointer held in value
  /// is copied into _Ptr.
  /// </summary>
  internal static unsafe void CopyCharPointer(StdLib.aeo* allocator, char** _Ptr, char** value)
  {
    if (_Ptr == null)
      return;
    *_Ptr = *value;
  }
  internal static unsafe StdLib.aft** IdentityNodePointerPointer(StdLib.aft** _Val)
  {
    return _Val;
  }
  internal static unsafe void NoOpAdyNodePointer(StdLib.ady* allocator, StdLib.aft** _Ptr)
  {
  }
  internal static unsafe void NoOpUnpackStackRange(msgpack.v1.detail.unpack_stack* _First, msgpack.v1.detail.unpack_stack* _Last, StdLib.aei* _Al)
  {
  }
  internal static unsafe StdLib.aeo* ReturnAeo(StdLib.aeo* self, StdLib.agh* _Right)
  {
    return self;
  }
  internal static unsafe StdLib.ahu* IdentityAhu(StdLib.ahu* _Val)
  {
    return _Val;
  }
  /// <summary>
  /// Ignores the allocator and passes the element with 0 to jjw; ResetAhuAfs does the same for the
  /// afs allocator type.
  /// </summary>
  internal static unsafe void ResetAhu(StdLib.ady* allocator, StdLib.ahu* _Ptr)
  {
    Module1.jjw(_Ptr, 0U);
  }
  /// <summary>
  /// Copies the node pointer only when the destination slot is non-null, the same null check used
  /// by the char-pointer copy helpers.
  /// </summary>
  internal static unsafe void CopyNodePointer(StdLib.ady* allocator, StdLib.aft** _Ptr, StdLib.aft** value)
  {
    if (_Ptr == null)
      return;
    *_Ptr = *value;
  }
  /// <summary>
  /// Returns the caller-provided result buffer unchanged and does not read self.
  /// </summary>
  internal static unsafe StdLib.TreeIteratorBase2* ReturnHb(StdLib.ar* self, StdLib.TreeIteratorBase2* result)
  {
    return result;
  }
  internal static unsafe StdLib.TreeIteratorBase2* CastToHb(StdLib.adz* self)
  {
    return (StdLib.TreeIteratorBase2*) self;
  }
  internal static unsafe StdLib.abr._Bxty* IdentityBxty(StdLib.abr._Bxty* self)
  {
    return self;
  }
  internal static unsafe StdLib.TreeIteratorBase2* CastToHbFromAfp(StdLib.afp* self)
  {
    return (StdLib.TreeIteratorBase2*) self;
  }
  internal static unsafe StdLib.ady* IdentityAdy(StdLib.ady* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.aei* IdentityAei(StdLib.aei* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.aeo* IdentityAeo2(StdLib.aeo* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.afs* IdentityAfs(StdLib.afs* _Arg)
  {
    return _Arg;
  }
  internal static unsafe StdLib.agb* IdentityAgb(StdLib.agb* _Arg)
  {
    return _Arg;
  }
  internal static unsafe void NoOpAghPointer(StdLib.agh* _Al, char** _Ptr)
  {
  }
  internal static unsafe char** IdentityCharPointerPointerAlt(char** _Arg)
  {
    return _Arg;
  }
  /// <summary>
  /// Behaves like CopyCharPointer but for the agh allocator: a null _Ptr returns immediately, and
  /// otherwise *value is stored into *_Ptr.
  /// </summary>
  internal static unsafe void CopyCharPointerAgh(StdLib.agh* _Al, char** _Ptr, char** value)
  {
    if (_Ptr == null)
      return;
    *_Ptr = *value;
  }
  internal static unsafe void NoOpAfsNodePointer(StdLib.afs* _Al, StdLib.aft** _Ptr)
  {
  }
  internal static unsafe void NoOpUnpackStackRangeU(msgpack.v1.detail.unpack_stack* first, msgpack.v1.detail.unpack_stack* last, StdLib.aei* allocator, StdLib.u tag)
  {
  }
  internal static unsafe StdLib.agh* IdentityAgh(StdLib.agh* _Arg)
  {
    return _Arg;
  }
  /// <summary>
  /// Forwards _Ptr and 0 to jjw and ignores the allocator, matching ResetAhu.
  /// </summary>
  internal static unsafe void ResetAhuAfs(StdLib.afs* _Al, StdLib.ahu* _Ptr)
  {
    Module1.jjw(_Ptr, 0U);
  }
}
