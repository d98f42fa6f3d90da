/*
 * The native side of PWS4000SeriesObject: clip-list and remaining-time requests, their answers,
 * and release of the listener.
 */
using System;
using System.Collections.Generic;

namespace NDCPWrapper.PWS4000Series
{
	public partial class PWS4000SeriesObject
	{
		/// <summary>
		/// Casts the common object pointer to the PWS4000 series native type. The returned uint is
		/// the message id that the later GetClipList answer carries, so a caller can match the
		/// answer to this request.
		/// </summary>
		public unsafe uint GetClipList()
		{
			return Module1.Pws4000SeriesGetClipList((ms.ndcp.pws4000series.Object*)this.object_impl_);
		}

		/// <summary>
		/// Recording time left, in seconds, for the given recorder objects together.
		/// </summary>
		public unsafe uint GetRemainingTime(List<string> objectIds)
		{
			// Passes objectIds through unchanged; the one request covers every listed id.
			return Module1.Pws4000SeriesGetRemainingTime((ms.ndcp.pws4000series.Object*)this.object_impl_, objectIds);
		}

		internal unsafe void RaiseGetClipListResponseReceived(ms.ndcp.pws4000series.GetClipListResponse* response)
		{
			GetClipListResponseReceivedEventArgs args;
			if (Module1.IsResponseSuccessful((ms.ndcp.Response*)response))
			{
				// GetErrorEventArgs returns the common argument type. Its MessageId and Exception
				// are copied into the clip-list arguments, which is the type this event carries.
				var errorArgs = GetErrorEventArgs((ms.ndcp.Response*)response);
				args = new GetClipListResponseReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
			}
			else
			{
				// In this branch the constructor reads the response itself.
				args = new GetClipListResponseReceivedEventArgs((ms.ndcp.Response*)response);
			}
			this.raise_GetClipListResponseReceived(this, args);
		}

		internal unsafe void RaiseGetRemainingTimeResponseReceived(ms.ndcp.pws4000series.GetRemainingTimeResponse* response)
		{
			GetRemainingTimeReceivedEventArgs args;
			if (Module1.IsResponseSuccessful((ms.ndcp.Response*)response))
			{
				// Copies MessageId and Exception across for the same reason as the clip-list
				// answer.
				var errorArgs = GetErrorEventArgs((ms.ndcp.Response*)response);
				args = new GetRemainingTimeReceivedEventArgs(errorArgs.MessageId, errorArgs.Exception);
			}
			else
			{
				args = new GetRemainingTimeReceivedEventArgs((ms.ndcp.Response*)response);
			}
			this.raise_GetRemainingTimeResponseReceived(this, args);
		}

		void Destruct()
		{
			this.ReleaseNative();
		}

		unsafe void ReleaseNative()
		{
			// Setting listener to null after deletion makes a second call do nothing. The object's
			// registration is cleared before the listener is deleted, so the object is never left
			// registered to a deleted listener.
			if (this.listener != null)
			{
				Module1.RegisterObjectListener(this.object_impl_, null);
				Module1.DeleteListener(this.listener);
				this.listener = null;
			}
		}
	}
}
