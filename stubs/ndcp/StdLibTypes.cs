/*
 * Stand-in for the C++ runtime types that the decompiled wrapper names: MSVC STL/CRT internals
 * (StdLib), the native client's plain records (NdcpTypes), msgpack-c and msclr internals, and the
 * gcroot<T^> cells. The wrapper only passes pointers to them around and casts them to long*, so
 * they are opaque here; the stand-in client hands over decoded values instead of their layouts.
 */
#pragma warning disable CS8981

namespace StdLib
{
    internal struct DequeBuffer { }
    internal struct ErrorInfo { }
    internal struct NativeBlock49 { }
    internal struct NativeBlock50 { }
    internal struct NativeBlock53 { }
    internal struct NativeBlock57 { }
    internal struct NilTag { }
    internal struct NodePtr { }
    internal struct StringKeyHolder { }
    internal struct StringMapBase { }
    internal struct TreeIteratorBase2 { }
    internal struct VectorBuffer { }
    internal struct _Container_base0 { }
    internal struct _Container_base12 { }
    internal struct abl { }
    internal struct abo { }
    internal struct adw { }
    internal struct adx { }
    internal struct ady { }
    internal struct adz { }
    internal struct ae { }
    internal struct aei { }
    internal struct aek { }
    internal struct ael { }
    internal struct aeo { }
    internal struct afm { }
    internal struct afn { }
    internal struct afp { }
    internal struct afq { }
    internal struct afs { }
    internal struct aft { }
    internal struct afu { }
    internal struct afz { }
    internal struct agb { }
    internal struct agh { }
    internal struct ahc { }
    internal struct ahd { }
    internal struct aht { }
    internal struct ahu { }
    internal struct ar { }
    internal struct exception_ptr { }
    internal struct md { }
    internal struct q { }
    internal struct tt { }
    internal struct tu { }
    internal struct u { }
    internal struct uf { }
    internal struct um { }
    internal struct un { }
    internal struct up { }
    internal struct ur { }
    internal struct us { }
    internal struct vc { }
    internal struct vd { }
    internal struct vf { }
    internal struct w { }
    internal struct wk { }
    internal struct yd { }
    internal struct yj { }
    internal struct zz { }
    internal struct abr { internal struct _Bxty { } }
}

namespace NdcpTypes
{
    internal struct ObjectInfo { }
    internal struct ClipFileInfo { }
    internal struct Version { }
}

namespace msgpack.v1.type
{
    internal struct vj { }
}

namespace msgpack.v1.detail
{
    internal struct unpack_stack { }
}

namespace msclr.interop.details
{
    internal struct ye { }
    internal struct yf { }
}

namespace c
{
    internal class ThisModule { }
}

// gcroot<T^> cells: one GCHandle each
internal struct uy { internal System.IntPtr handle; }
internal struct vm { internal System.IntPtr handle; }
internal struct vq { internal System.IntPtr handle; }
internal struct vr { internal System.IntPtr handle; }
