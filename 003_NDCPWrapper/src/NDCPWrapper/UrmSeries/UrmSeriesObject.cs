/*
 * Wraps a native urmseries object as a managed Object with six response events and a native
 * listener tied to this instance. The constructor only logs and disposes the base if logging
 * throws. InitializeListener must be called afterwards to build the native listener in a 16-byte
 * block and hand it to the base class. Every event uses a lock-on-this accessor pair and a
 * protected raise method that snapshots the delegate before invoking it. Dispose routes the
 * explicit path through Destruct and the finalizer path straight to ReleaseNative.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper;
using NDCPWrapper.Utils;

namespace NDCPWrapper.UrmSeries
{
    public partial class UrmSeriesObject : Object
    {
        /// <summary>
        /// Set by InitializeListener only; null before that call, or if the allocation returned
        /// null.
        /// </summary>
        unsafe UrmSeriesObjectListener* listener;

        // ============
        // イベントのハンドラ
        EventHandler<GetClipListResponseReceivedEventArgs> getClipListResponseReceived;
        /// <summary>
        /// In these backing delegate fields, null means no subscribers, and every add and remove
        /// replaces the field with a new delegate.
        /// </summary>
        EventHandler<GetExternalClipListResponseReceivedEventArgs> getExternalClipListResponseReceived;
        EventHandler<GetCcuBasicConfigReceivedEventArgs> getCcuBasicConfigResponseReceived;
        EventHandler<GetNasTransferDestPathConfigReceivedEventArgs> getNasTransferDestPathConfigResponseReceived;
        EventHandler<GetWarningResponseReceivedEventArgs> getWarningResponseReceived;
        EventHandler<GetRemainingTimeReceivedEventArgs> getRemainingTimeResponseReceived;

        /// <summary>
        /// The urmseries pointer is upcast to ms.ndcp.Object for the base constructor, which runs
        /// before the body below.
        /// </summary>
        public unsafe UrmSeriesObject(ms.ndcp.urmseries.Object* @object)
        :    base((ms.ndcp.Object*)@object)
        {
            // bSuccess flips only after DebugLogger.WriteLine returns; if the log call throws, the
            // finally disposes the base and the exception escapes the constructor, so no
            // half-built wrapper is returned.
            var bSuccess = false;
            try
            {
                DebugLogger.WriteLine();
                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// The MarshalAs U1 attribute marshals disposing as a one-byte boolean.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {

            // Explicit path: Destruct runs, base.Dispose(true) follows in the finally even if
            // Destruct throws, and the return keeps the block below from running too.
            if (disposing)
            {
                try
                {
                    {
                        this.Destruct();
                        return;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            try
            {
                // Finalizer path: the native release happens directly, with base.Dispose(false)
                // guaranteed afterwards.
                this.ReleaseNative();
            }
            finally
            {
                base.Dispose(false);
            }
        }

        public event EventHandler<GetClipListResponseReceivedEventArgs> GetClipListResponseReceived
        {
            // The Synchronized attribute locks this instance around each add, so two concurrent
            // subscriptions cannot both start from the same old delegate and drop one.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getClipListResponseReceived = (EventHandler<GetClipListResponseReceivedEventArgs>)System.Delegate.Combine(this.getClipListResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getClipListResponseReceived = (EventHandler<GetClipListResponseReceivedEventArgs>)System.Delegate.Remove(this.getClipListResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetClipListResponseReceived(object value0, GetClipListResponseReceivedEventArgs value1)
        {
            // Reads the field once, so a remove racing on another thread cannot null the delegate
            // between the check and Invoke.
            EventHandler<GetClipListResponseReceivedEventArgs> a = getClipListResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetExternalClipListResponseReceivedEventArgs> GetExternalClipListResponseReceived
        {
            // Combine with a null field simply yields the new handler, so the first subscription
            // needs no special case.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getExternalClipListResponseReceived = (EventHandler<GetExternalClipListResponseReceivedEventArgs>)System.Delegate.Combine(this.getExternalClipListResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getExternalClipListResponseReceived = (EventHandler<GetExternalClipListResponseReceivedEventArgs>)System.Delegate.Remove(this.getExternalClipListResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetExternalClipListResponseReceived(object value0, GetExternalClipListResponseReceivedEventArgs value1)
        {
            // Uses the caller's sender and args as given; nothing is built or checked here beyond
            // the null test.
            EventHandler<GetExternalClipListResponseReceivedEventArgs> a = getExternalClipListResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetCcuBasicConfigReceivedEventArgs> GetCcuBasicConfigResponseReceived
        {
            // Removing a handler that is not subscribed returns the list unchanged, and removing
            // the last one sets the field back to null.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getCcuBasicConfigResponseReceived = (EventHandler<GetCcuBasicConfigReceivedEventArgs>)System.Delegate.Combine(this.getCcuBasicConfigResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getCcuBasicConfigResponseReceived = (EventHandler<GetCcuBasicConfigReceivedEventArgs>)System.Delegate.Remove(this.getCcuBasicConfigResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetCcuBasicConfigResponseReceived(object value0, GetCcuBasicConfigReceivedEventArgs value1)
        {
            // Raising with no subscribers is a no-op.
            EventHandler<GetCcuBasicConfigReceivedEventArgs> a = getCcuBasicConfigResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetNasTransferDestPathConfigReceivedEventArgs> GetNasTransferDestPathConfigResponseReceived
        {
            // Duplicate subscriptions are kept: the same handler added twice runs twice per raise.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getNasTransferDestPathConfigResponseReceived = (EventHandler<GetNasTransferDestPathConfigReceivedEventArgs>)System.Delegate.Combine(this.getNasTransferDestPathConfigResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getNasTransferDestPathConfigResponseReceived = (EventHandler<GetNasTransferDestPathConfigReceivedEventArgs>)System.Delegate.Remove(this.getNasTransferDestPathConfigResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetNasTransferDestPathConfigResponseReceived(object value0, GetNasTransferDestPathConfigReceivedEventArgs value1)
        {
            // Handlers run synchronously on the raising thread in subscription order; an exception
            // from one stops the remaining ones.
            EventHandler<GetNasTransferDestPathConfigReceivedEventArgs> a = getNasTransferDestPathConfigResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetWarningResponseReceivedEventArgs> GetWarningResponseReceived
        {
            // Same lock-on-this pattern as the other five events.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getWarningResponseReceived = (EventHandler<GetWarningResponseReceivedEventArgs>)System.Delegate.Combine(this.getWarningResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getWarningResponseReceived = (EventHandler<GetWarningResponseReceivedEventArgs>)System.Delegate.Remove(this.getWarningResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetWarningResponseReceived(object value0, GetWarningResponseReceivedEventArgs value1)
        {
            // The snapshot keeps the invocation list fixed for this raise even if handlers are
            // added or removed during it.
            EventHandler<GetWarningResponseReceivedEventArgs> a = getWarningResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetRemainingTimeReceivedEventArgs> GetRemainingTimeResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getRemainingTimeResponseReceived = (EventHandler<GetRemainingTimeReceivedEventArgs>)System.Delegate.Combine(this.getRemainingTimeResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getRemainingTimeResponseReceived = (EventHandler<GetRemainingTimeReceivedEventArgs>)System.Delegate.Remove(this.getRemainingTimeResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetRemainingTimeResponseReceived(object value0, GetRemainingTimeReceivedEventArgs value1)
        {
            // Same snapshot-then-invoke pattern as the other raise methods.
            EventHandler<GetRemainingTimeReceivedEventArgs> a = getRemainingTimeResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        // ============
        // 初期化関連
        public unsafe void InitializeListener()
        {

            UrmSeriesObjectListener* createdListener;
            // The 16-byte request must match the size later given to Module1.delete on failure.
            void* memory = Module1.AllocateBlock(16ul);
            UrmSeriesObjectListener* constructed;
            bool succeeded = false;
            try
            {
                // If the allocator returns null, the listener is left null but the call still
                // proceeds to the base registration.
                if (memory != null)
                {
                    constructed = Module1.SetUrmSeriesObjectListener((UrmSeriesObjectListener*)memory, this);
                    succeeded = true;
                }
                else
                {
                    constructed = null;
                    succeeded = true;
                }
            }
            finally
            {
                // succeeded is false here only when SetUrmSeriesObjectListener threw; the raw
                // block is freed and the exception continues, leaving this.listener unchanged.
                if (!succeeded)
                {
                    Module1.delete(memory, 16ul);
                }
            }
            createdListener = constructed;
            this.listener = createdListener;
            // Stores the listener locally before the base sees it as the common ObjectListener
            // type.
            base.InitializeListener((ms.ndcp.ObjectListener*)createdListener);
            return;

        }

    }
}
