/*
 * Wraps a native external_controller object as a managed Object with one response event and a
 * native listener tied to this instance. The constructor does not create the listener, so
 * InitializeListener must be called to build it in a 16-byte native block and pass it to the base
 * class. Dispose calls ReleaseNative on both the explicit and the finalizer path, and a finally
 * block makes sure the matching base Dispose runs even if the release throws.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper;
using NDCPWrapper.Utils;

namespace NDCPWrapper.ExternalController
{
    public partial class ExternalControllerObject : Object
    {
        /// <summary>
        /// Set only by InitializeListener; it stays null before that call, and also after it if the
        /// native allocation returned null.
        /// </summary>
        unsafe ExternalControllerObjectListener* listener;

        // ============
        // イベントのハンドラ
        EventHandler<ResponseReceivedEventArgs> sendResponseReceived;

        /// <summary>
        /// The native pointer is upcast to the shared ms.ndcp.Object type for the base constructor;
        /// no listener is created here.
        /// </summary>
        public unsafe ExternalControllerObject(ms.ndcp.external_controller.Object* @object)
        :    base((ms.ndcp.Object*)@object)
        {

        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {

            // On the explicit path Destruct runs inside try so base.Dispose(true) still happens if
            // it throws; the return then skips the finalizer-path block below.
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
                this.ReleaseNative();
            }
            finally
            {
                base.Dispose(false);
            }
        }

        void Destruct()
        {
            {
                this.ReleaseNative();
                return;
            }
        }


        public event EventHandler<ResponseReceivedEventArgs> SendResponseReceived
        {
            // Synchronized locks on this instance, so two threads subscribing at once cannot both
            // read the old delegate and lose one handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.sendResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Combine(this.sendResponseReceived, value);
                return;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.sendResponseReceived = (EventHandler<ResponseReceivedEventArgs>)System.Delegate.Remove(this.sendResponseReceived, value);
                return;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_SendResponseReceived(object value0, ResponseReceivedEventArgs value1)
        {
            // Reading the field once into a local means a concurrent remove that sets it to null
            // cannot cause a null Invoke between the check and the call.
            EventHandler<ResponseReceivedEventArgs> a = sendResponseReceived;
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

            ExternalControllerObjectListener* createdListener;
            // The size passed here must match the size given to Module1.delete below.
            void* memory = Module1.AllocateBlock(16ul);
            ExternalControllerObjectListener* constructed;
            bool succeeded = false;
            try
            {
                if (memory != null)
                {
                    constructed = Module1.SetExternalControllerObjectListener((ExternalControllerObjectListener*)memory, this);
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
                // succeeded is still false only if SetExternalControllerObjectListener threw; the
                // raw block is then freed and the exception propagates before the listener field
                // is assigned.
                if (!succeeded)
                {
                    Module1.delete(memory, 16ul);
                }
            }
            createdListener = constructed;
            this.listener = createdListener;
            // When allocation returned null, this passes a null listener pointer on to the base
            // class.
            base.InitializeListener((ms.ndcp.ObjectListener*)createdListener);
            return;

        }

    }
}
