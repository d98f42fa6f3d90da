using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal unsafe partial class Module1
{
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor) {
        Module1.__ehvec_dtor(ptr, size, (ulong)count, destructor);
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static ValueType GetHandleValue()
    {
        if (Module1._lock != null)
        {
            System.IntPtr pthis = new System.IntPtr(Module1._lock);
            return (ValueType)GCHandle.FromIntPtr(pthis);
        }
        else
        {
            return null;
        }
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void SetHandleValue(object value)
    {
        Module1._lock = null;
        Module1._lock_Set(value);
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool HasSyncObject()
    {
        return Module1._lock_Get() != null;
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddRefLock()
    {
        if (!Module1.HasSyncObject())
        {
            Module1.SetHandleValue(new object());
            Module1._ref_count = 0;
        }
        Module1._ref_count = Module1._ref_count + 1;
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLock()
    {
        Module1._ref_count = Module1._ref_count + -1;
        if (Module1._ref_count == 0)
        {
            Module1._lock_Destruct();
        }
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        Monitor.Enter(Module1._lock_Get());
    }
        
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(Module1._lock_Get());
    }
        
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (Module1.HasSyncObject())
        {
            Module1.EnterLock();
            result = true;
        }
        return result;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (Module1.HasSyncObject())
        {
            Module1.ExitLock();
            result = true;
        }
        return result;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool BeginLock()
    {
        Module1.AddRefLock();
        return Module1.HasSyncObject();
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EndLock()
    {
        Module1.ReleaseLock();
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static int _initatexit_m()
    {
        bool returnValue = true;
        Module1.AddRefLock();
        int result = 0;
        if (Module1.HasSyncObject() == returnValue)
        {
            System.IntPtr hGlobal = Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_m = (delegate*<void>*)Module1.EncodePointer(hGlobal.ToPointer());
            Module1.__onexitend_m = Module1.__onexitbegin_m;
            Module1.__exit_list_size = 32ul;
            result = 1;
        }
        return result;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        bool returnValue = true;
        Module1.AddRefLock();
        if (Module1.HasSyncObject() == returnValue)
        {
            System.IntPtr hGlobal = Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1.EncodePointer(hGlobal.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32ul;
        }
        return 1;
    }
    
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetModuleHandle()
    {
        return typeof(global::c.ThisModule).Module.ModuleHandle;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        System.IntPtr pointer;
        RuntimeMethodHandle handle = Module1.GetModuleHandle().ResolveMethodHandle((int)(nint)methodToken);
        pointer = handle.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
}

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }
    
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        private void CleanUp()
        {
            LinkedList<object>.Enumerator en = this._clean_up_list.GetEnumerator();
            if (en.MoveNext())
            {
                do
                {
                    IDisposable disposable = en.Current as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                while (en.MoveNext());
            }
        }
        
        protected virtual void Dispose(bool ___dispose)
        {
            if (___dispose)
            {
                this.CleanUp();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class CleanUpSentinel
        {
        }
    }
    
    internal unsafe class NativeBuffer : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        private void FreeBuffer()
        {
            Module1.ReleaseMemoryBlock((void*)this._ptr);
        }
        
        private void FreeBufferOnFinalize()
        {
            Module1.ReleaseMemoryBlock((void*)this._ptr);
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool ___dispose)
        {
            if (___dispose)
            {
                this.FreeBuffer();
            }
            else
            {
                this.FreeBufferOnFinalize();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    
    internal unsafe class UnicodeStringPointer : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public UnicodeStringPointer(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void ReleaseHandle()
        {
            this.FreeHandle();
        }
        
        private void FreeHandle()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool ___dispose)
        {
            if (___dispose)
            {
                this.FreeHandle();
            }
            else
            {
                this.FreeHandle();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
