/*
 * Wraps a native transferer object as a managed Object, exposing five response events and two
 * uint-returning calls on the native object. InitializeListener creates a native listener in a
 * 16-byte block and registers it with the base class. The internal Raise methods turn
 * RetrievePartialFile, CancelTransferJob and GetTransferJob response pointers into event args,
 * choosing a constructor by Module1.IsResponseSuccessful and, on one branch, the base
 * GetErrorEventArgs, then invoke the matching handler with this object as sender. Dispose releases
 * native state on both the explicit and finalizer paths.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper;
using NDCPWrapper.Utils;

namespace NDCPWrapper.Transferer
{
    public partial class TransfererObject : Object
    {
        /// <summary>
        /// Native listener held by this wrapper; assigned only in InitializeListener, and null
        /// before then or when allocation returned null.
        /// </summary>
        unsafe TransfererObjectListener* listener;

        // ============
        // イベントのハンドラ
        EventHandler<ResponseReceivedEventArgs> startResponseReceived;
        /// <summary>
        /// Shares ResponseReceivedEventArgs with startResponseReceived; the three fields below each
        /// use an args type specific to their response.
        /// </summary>
        EventHandler<ResponseReceivedEventArgs> stopResponseReceived;
        EventHandler<RetrievePartialFileResponseReceivedEventArgs> retrievePartialFileResponseReceived;
        EventHandler<CancelTransferJobResponseReceivedEventArgs> cancelTransferJobResponseReceived;
        EventHandler<GetTransferJobResponseReceivedEventArgs> getTransferJobResponseReceived;

        /// <summary>
        /// Start and Stop later cast object_impl_ back to ms.ndcp.transferer.Object*, which relies
        /// on the base holding the pointer passed here.
        /// </summary>
        public unsafe TransfererObject(ms.ndcp.transferer.Object* @object)
        :    base((ms.ndcp.Object*)@object)
        {

        }

        /// <summary>
        /// The MarshalAs U1 attribute marshals disposing as a one-byte boolean.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {

            // Explicit dispose: Destruct releases native resources and the finally ensures
            // base.Dispose(true) runs whether or not it throws; the return keeps the
            // finalizer-path code below from also running.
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
                // Finalizer path: ReleaseNative is called directly instead of through Destruct,
                // then base.Dispose(false) runs in a finally.
                this.ReleaseNative();
            }
            finally
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Cleanup for the explicit dispose path; it performs the same ReleaseNative call as the
        /// finalizer path.
        /// </summary>
        void Destruct()
        {
            {
                this.ReleaseNative();
                return;
            }
        }


        public event EventHandler<ResponseReceivedEventArgs> StartResponseReceived
        {
            // Synchronized takes a lock on this instance for each add and remove, so concurrent
            // subscriptions cannot overwrite one another.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.startResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Combine(this.startResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.startResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Remove(this.startResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_StartResponseReceived(object value0, ResponseReceivedEventArgs value1)
        {
            // Copying the field to a local first means another thread removing the last handler
            // cannot turn the delegate null after the check.
            EventHandler<ResponseReceivedEventArgs> a = startResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<ResponseReceivedEventArgs> StopResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.stopResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Combine(this.stopResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.stopResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Remove(this.stopResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_StopResponseReceived(object value0, ResponseReceivedEventArgs value1)
        {
            // Passes the caller's sender through unchanged, unlike the internal Raise methods
            // below, which always send this.
            EventHandler<ResponseReceivedEventArgs> a = stopResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<RetrievePartialFileResponseReceivedEventArgs> RetrievePartialFileResponseReceived
        {
            // Same locking as the other events; Delegate.Remove of a handler that was never added
            // leaves the list unchanged.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.retrievePartialFileResponseReceived = (EventHandler<RetrievePartialFileResponseReceivedEventArgs>)System.Delegate.Combine(this.retrievePartialFileResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.retrievePartialFileResponseReceived = (EventHandler<RetrievePartialFileResponseReceivedEventArgs>)System.Delegate.Remove(this.retrievePartialFileResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_RetrievePartialFileResponseReceived(object value0, RetrievePartialFileResponseReceivedEventArgs value1)
        {
            // When the last handler has been removed the field is null and nothing is invoked.
            EventHandler<RetrievePartialFileResponseReceivedEventArgs> a = retrievePartialFileResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<CancelTransferJobResponseReceivedEventArgs> CancelTransferJobResponseReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.cancelTransferJobResponseReceived = (EventHandler<CancelTransferJobResponseReceivedEventArgs>)System.Delegate.Combine(this.cancelTransferJobResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.cancelTransferJobResponseReceived = (EventHandler<CancelTransferJobResponseReceivedEventArgs>)System.Delegate.Remove(this.cancelTransferJobResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_CancelTransferJobResponseReceived(object value0, CancelTransferJobResponseReceivedEventArgs value1)
        {
            EventHandler<CancelTransferJobResponseReceivedEventArgs> a = cancelTransferJobResponseReceived;
            if (a != null)
            {
                a.Invoke(value0, value1);
                return;
            }
            return;
        }

        public event EventHandler<GetTransferJobResponseReceivedEventArgs> GetTransferJobResponseReceived
        {
            // Adding the same handler twice makes Delegate.Combine list it twice, so it runs twice
            // per raise until it is removed twice.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.getTransferJobResponseReceived = (EventHandler<GetTransferJobResponseReceivedEventArgs>)System.Delegate.Combine(this.getTransferJobResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.getTransferJobResponseReceived = (EventHandler<GetTransferJobResponseReceivedEventArgs>)System.Delegate.Remove(this.getTransferJobResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_GetTransferJobResponseReceived(object value0, GetTransferJobResponseReceivedEventArgs value1)
        {
            EventHandler<GetTransferJobResponseReceivedEventArgs> a = getTransferJobResponseReceived;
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

            TransfererObjectListener* createdListener;
            // A 16-byte native block for the listener; Module1.delete below is given the same
            // size.
            void* memory = Module1.AllocateBlock(16ul);
            TransfererObjectListener* constructed;
            bool succeeded = false;
            try
            {
                // A null block is not treated as an error: constructed becomes null and succeeded
                // is still set, so the null listener flows on to the base call.
                if (memory != null)
                {
                    constructed = Module1.SetTransfererObjectListener((TransfererObjectListener*)memory, this);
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
                // True only if SetTransfererObjectListener threw before setting succeeded; the
                // block is freed and the exception propagates, leaving the listener field
                // unchanged.
                if (!succeeded)
                {
                    Module1.delete(memory, 16ul);
                }
            }
            createdListener = constructed;
            this.listener = createdListener;
            // The listener is stored in this class before the base receives it as the common
            // ObjectListener type.
            base.InitializeListener((ms.ndcp.ObjectListener*)createdListener);
            return;

        }

        // ============
        // メソッド
        public unsafe uint Start()
        {
            // object_impl_ is cast back to the transferer type to make the native call; the uint
            // result is returned as is.
            return Module1.GetTransfererState((ms.ndcp.transferer.Object*)this.object_impl_);
        }

        public unsafe uint Stop()
        {
            // Same cast as Start, returning the uint from Module1.GetTransfererCount unchanged.
            return Module1.GetTransfererCount((ms.ndcp.transferer.Object*)this.object_impl_);
        }

        // ============
        // 応答のハンドラ
        internal unsafe void RaiseRetrievePartialFileResponseReceived(ms.ndcp.transferer.RetrievePartialFileResponse* response)
        {

            RetrievePartialFileResponseReceivedEventArgs args;
            // The args type has two constructors; in this branch it also receives the MessageId
            // and Exception that GetErrorEventArgs extracts from the same response pointer.
            if (Module1.IsResponseSuccessful((ms.ndcp.Response*)response))
            {
                var errorArgs = GetErrorEventArgs((ms.ndcp.Response*)response);
                args = new RetrievePartialFileResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception, response);
            }
            else
            {
                // This branch builds the args from the response pointer alone.
                args = new RetrievePartialFileResponseReceivedEventArgs(response);
            }
            // The handler is read into a local once, then invoked with this as sender; without
            // subscribers the args are built and discarded.
            EventHandler<RetrievePartialFileResponseReceivedEventArgs> handler = this.retrievePartialFileResponseReceived;
            if (handler != null)
            {
                handler.Invoke(this, args);
                return;
            }
            return;
        }

        internal unsafe void RaiseCancelTransferJobResponseReceived(ms.ndcp.transferer.CancelTransferJobResponse* response)
        {
            CancelTransferJobResponseReceivedEventArgs args;
            // Same two-way construction as RaiseRetrievePartialFileResponseReceived, keyed on
            // Module1.IsResponseSuccessful for the cancel response.
            if (Module1.IsResponseSuccessful((ms.ndcp.Response*)response))
            {
                var errorArgs = GetErrorEventArgs((ms.ndcp.Response*)response);
                args = new CancelTransferJobResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception, response);
            }
            else
            {
                args = new CancelTransferJobResponseReceivedEventArgs(response);
            }
            EventHandler<CancelTransferJobResponseReceivedEventArgs> handler = this.cancelTransferJobResponseReceived;
            if (handler != null)
            {
                handler.Invoke(this, args);
                return;
            }
            return;
        }

        internal unsafe void RaiseGetTransferJobResponseReceived(ms.ndcp.transferer.GetTransferJobResponse* response)
        {

            GetTransferJobResponseReceivedEventArgs args;
            // Each Raise method casts its specific response to the base ms.ndcp.Response* for both
            // the status check and GetErrorEventArgs.
            if (Module1.IsResponseSuccessful((ms.ndcp.Response*)response))
            {
                var errorArgs = GetErrorEventArgs((ms.ndcp.Response*)response);
                args = new GetTransferJobResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception, response);
            }
            else
            {
                args = new GetTransferJobResponseReceivedEventArgs(response);
            }
            // The response pointer itself is passed to the args constructor in both branches, so
            // handlers get args built around the native response.
            EventHandler<GetTransferJobResponseReceivedEventArgs> handler = this.getTransferJobResponseReceived;
            if (handler != null)
            {
                handler.Invoke(this, args);
                return;
            }
            return;

        }

    }
}
