/*
 * The native side of UrmSeriesObject: clip-list, configuration, warning and remaining-time
 * requests, their answers, and release of the listener.
 */
using System;
using System.Collections.Generic;

namespace NDCPWrapper.UrmSeries
{
    public partial class UrmSeriesObject
    {
        public unsafe uint GetClipList(string path)
        {
            // Casts to the URM series native type. path is passed as given, and the returned uint
            // is the message id the later answer carries.
            return Module1.UrmSeriesGetClipList((ms.ndcp.urmseries.Object*)this.object_impl_, path);
        }

        public unsafe uint GetExternalClipList(string path)
        {
            // Uses the same pattern as GetClipList, but through the external clip-list request.
            return Module1.UrmSeriesGetExternalClipList((ms.ndcp.urmseries.Object*)this.object_impl_, path);
        }

        public unsafe uint GetNasTransferDestPathConfig()
        {
            // Each configuration and warning request takes no arguments and returns its message
            // id.
            return Module1.UrmSeriesGetNasTransferDestPathConfig((ms.ndcp.urmseries.Object*)this.object_impl_);
        }

        public unsafe uint GetCcuBasicConfig()
        {
            return Module1.UrmSeriesGetCcuBasicConfig((ms.ndcp.urmseries.Object*)this.object_impl_);
        }

        public unsafe uint GetWarning()
        {
            return Module1.UrmSeriesGetWarning((ms.ndcp.urmseries.Object*)this.object_impl_);
        }

        /// <summary>
        /// Recording time left, in seconds, for the given recorder objects together.
        /// </summary>
        public unsafe uint GetRemainingTime(List<string> objectIds)
        {
            // Passes objectIds unchanged, so the one request covers every listed id.
            return Module1.UrmSeriesGetRemainingTime((ms.ndcp.urmseries.Object*)this.object_impl_, objectIds);
        }

        /// <summary>
        /// Unlike the other series, these Raise methods take the common Response pointer, so no
        /// cast is needed before the Module1 calls.
        /// </summary>
        internal unsafe void RaiseGetClipListResponseReceived(ms.ndcp.Response* response)
        {
            GetClipListResponseReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                // The common error arguments are unpacked, and their MessageId and Exception are
                // copied into the type this event delivers.
                var errorArgs = GetErrorEventArgs(response);
                args = new GetClipListResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
            }
            else
            {
                // In this branch the clip-list constructor reads the response itself.
                args = new GetClipListResponseReceivedEventArgs(response);
            }
            this.raise_GetClipListResponseReceived(this, args);
        }

        internal unsafe void RaiseGetExternalClipListResponseReceived(ms.ndcp.Response* response)
        {
            GetExternalClipListResponseReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                var errorArgs = GetErrorEventArgs(response);
                // Unlike the other answers here, this error-branch constructor also receives the
                // response pointer along with the message id and exception.
                args = new GetExternalClipListResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception, response);
            }
            else
            {
                args = new GetExternalClipListResponseReceivedEventArgs(response);
            }
            this.raise_GetExternalClipListResponseReceived(this, args);
        }

        internal unsafe void RaiseGetNasTransferDestPathConfigResponseReceived(ms.ndcp.Response* response)
        {
            GetNasTransferDestPathConfigReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                var errorArgs = GetErrorEventArgs(response);
                // Copies MessageId and Exception into the configuration arguments the event
                // expects.
                args = new GetNasTransferDestPathConfigReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
            }
            else
            {
                args = new GetNasTransferDestPathConfigReceivedEventArgs(response);
            }
            this.raise_GetNasTransferDestPathConfigResponseReceived(this, args);
        }

        internal unsafe void RaiseGetCcuBasicConfigResponseReceived(ms.ndcp.Response* response)
        {
            GetCcuBasicConfigReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                var errorArgs = GetErrorEventArgs(response);
                // Copies MessageId and Exception into the configuration arguments the event
                // expects.
                args = new GetCcuBasicConfigReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
            }
            else
            {
                args = new GetCcuBasicConfigReceivedEventArgs(response);
            }
            this.raise_GetCcuBasicConfigResponseReceived(this, args);
        }

        internal unsafe void RaiseGetWarningResponseReceived(ms.ndcp.Response* response)
        {
            GetWarningResponseReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                var errorArgs = GetErrorEventArgs(response);
                // Copies MessageId and Exception into the warning arguments.
                args = new GetWarningResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
            }
            else
            {
                args = new GetWarningResponseReceivedEventArgs(response);
            }
            this.raise_GetWarningResponseReceived(this, args);
        }

        internal unsafe void RaiseGetRemainingTimeResponseReceived(ms.ndcp.Response* response)
        {
            GetRemainingTimeReceivedEventArgs args;
            if (Module1.IsResponseSuccessful(response))
            {
                var errorArgs = GetErrorEventArgs(response);
                // Copies MessageId and Exception into the remaining-time arguments, the same type
                // the PWS4000 series uses.
                args = new GetRemainingTimeReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
            }
            else
            {
                args = new GetRemainingTimeReceivedEventArgs(response);
            }
            this.raise_GetRemainingTimeResponseReceived(this, args);
        }

        void Destruct()
        {
            // The destruction path only releases the listener; the native object itself is not
            // released here.
            this.ReleaseNative();
        }

        unsafe void ReleaseNative()
        {
            // The object's registration is cleared before the listener is deleted, so it never
            // points at a deleted listener. Setting the field to null makes a second call a no-op.
            if (this.listener != null)
            {
                Module1.RegisterObjectListener(this.object_impl_, null);
                Module1.DeleteListener(this.listener);
                this.listener = null;
            }
        }
    }
}
