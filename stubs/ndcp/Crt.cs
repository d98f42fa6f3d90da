/*
 * Stand-in for the C runtime, Win32 and STL template code that the decompiled wrapper calls through
 * Module1 (operator new/delete, memmove, MultiByteToWideChar, EncodePointer, exception_ptr, the
 * C++/CLI onexit tables and the STL allocator and node helpers). Memory comes from NativeMemory;
 * the STL helpers only free what they are handed, since the stand-in client passes no STL objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal unsafe partial class Module1
{
    // ---- operator new / delete, new[] / delete[]
    internal static void* AllocateBlock(ulong size)
    {
        // Memory comes back zeroed here, which C++ operator new does not promise, and failure
        // throws OutOfMemoryException, not std::bad_alloc.
        return NativeMemory.AllocZeroed((nuint)size);
    }

    internal static void delete(void* ptr, ulong size)
    {
        NativeMemory.Free(ptr);
    }

    internal static void delete(void* ptr)
    {
        NativeMemory.Free(ptr);
    }

    internal static void* AllocateAlignedBlock(ulong size)
    {
        return NativeMemory.AllocZeroed((nuint)size);
    }

    internal static void jvr(void* ptr)
    {
        NativeMemory.Free(ptr);
    }

    internal static void ReleaseMemoryBlock(void* ptr)
    {
        NativeMemory.Free(ptr);
    }

    // ---- std::allocator<T>::allocate / deallocate
    internal static void* _Allocate(ulong count, ulong size, bool zero)
    {
        // The zero flag is ignored and the block is always zeroed; count times size gets no
        // overflow check, where std::allocator throws.
        return NativeMemory.AllocZeroed((nuint)(count * size));
    }

    internal static void _Deallocate(void* ptr, ulong count, ulong size)
    {
        NativeMemory.Free(ptr);
    }

    // ---- destructors and container members whose objects the stand-in never builds
    internal static void isg(NdcpTypes.ObjectInfo* info) { }
    internal static void ise(NdcpTypes.Version* version, uint flags) { }
    internal static void ive(StdLib.StringMapBase* map, StdLib.StringKeyHolder* result, StdLib.NodePtr* keyval) { }
    internal static void iwg(StdLib.vf* self, int* first, int* second, StdLib.NodePtr* node) { }
    internal static void iws(StdLib.VectorBuffer* al, StdLib.NodePtr* ptr, StdLib.NodePtr* value) { }
    internal static StdLib.aft* jgi(StdLib.adz* self) { return null; }
    internal static void jgx(StdLib.aht* self) { }
    internal static void jcr(StdLib.NativeBlock49* self) { }
    internal static void jdd(StdLib.NativeBlock53* self) { }
    internal static void* jio(StdLib.w first, StdLib.w last, msgpack.v1.detail.unpack_stack* ptr, StdLib.aei* al) { return ptr; }
    internal static void jjw(StdLib.ahu* ptr, uint flags) { }

    // ---- CRT
    internal static void* memmove(void* dst, void* src, ulong count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }

    internal static int MultiByteToWideChar(uint codePage, uint flags, sbyte* str, int count, char* wide, int wideCount)
    {
        // Code page and flags are ignored and input is always read as UTF-8; a too-small output
        // buffer truncates here, where Win32 fails.
        string s = new string(str, 0, count, Encoding.UTF8);
        if (wide != null)
        {
            int n = Math.Min(s.Length, wideCount);
            for (int i = 0; i < n; i++)
                wide[i] = s[i];
            return n;
        }
        return s.Length;
    }

    internal static void* EncodePointer(void* ptr)
    {
        return ptr;
    }

    internal static void __ExceptionPtrCopy(void* dst, void* src)
    {
        *(IntPtr*)dst = *(IntPtr*)src;
    }

    internal static void __ExceptionPtrDestroy(void* ptr)
    {
        *(IntPtr*)ptr = IntPtr.Zero;
    }

    internal static void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        for (ulong i = count; i > 0; i--)
            destructor((byte*)ptr + (i - 1) * size);
    }

    // ---- C++/CLI module lock and onexit tables
    internal static void* _lock;
    internal static int _ref_count;
    internal static delegate*<void>* __onexitbegin_m;
    internal static delegate*<void>* __onexitend_m;
    internal static ulong __exit_list_size;
    internal static delegate*<void>* __onexitbegin_app_domain;
    internal static delegate*<void>* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;

    internal static void _lock_Set(object value)
    {
        _lock = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static object _lock_Get()
    {
        return _lock == null ? null : GCHandle.FromIntPtr(new IntPtr(_lock)).Target;
    }

    internal static void _lock_Destruct()
    {
        if (_lock != null)
            GCHandle.FromIntPtr(new IntPtr(_lock)).Free();
        _lock = null;
    }
}
