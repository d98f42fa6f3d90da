/*
 * The native side of Object: its id and name, the common requests (each returns the message id of
 * the request, 0 when it could not be sent), the answers to subscribe, unsubscribe and set-property
 * requests, the error arguments built from an error response, and release of the native object.
 */
namespace NDCPWrapper
{
	using System;
	using System.Collections.Generic;

	public partial class Object
	{
		public unsafe string Id
		{
			get
			{
				return Module1.GetObjectId(this.object_impl_);
			}
		}

		/// <summary>
		/// Port number of the object, as text.
		/// </summary>
		public unsafe string Name
		{
			get
			{
				return Module1.GetObjectName(this.object_impl_);
			}
		}

		public unsafe uint Subscribe()
		{
			return Module1.Subscribe(this.object_impl_);
		}

		public unsafe uint Unsubscribe()
		{
			return Module1.Unsubscribe(this.object_impl_);
		}

		public unsafe uint GetProperty(List<string> properties)
		{
			return Module1.GetProperty(this.object_impl_, properties);
		}

		public unsafe uint GetCapability(List<string> capabilities)
		{
			return Module1.GetCapability(this.object_impl_, capabilities);
		}

		internal unsafe void RaiseSetPropertyResponseReceived(ms.ndcp.common.SetPropertyResponse* response)
		{
			this.raise_SetPropertyResponseReceived(this, this.GetResponseEventArgs((ms.ndcp.Response*)response));
		}

		internal unsafe void RaiseSubscribeResponseReceived(ms.ndcp.common.SubscribeResponse* response)
		{
			this.raise_SubscribeResponseReceived(this, this.GetResponseEventArgs((ms.ndcp.Response*)response));
		}

		internal unsafe void RaiseUnsubscribeResponseReceived(ms.ndcp.common.UnsubscribeResponse* response)
		{
			this.raise_UnsubscribeResponseReceived(this, this.GetResponseEventArgs((ms.ndcp.Response*)response));
		}

		/// <summary>
		/// Arguments of an answer that carries nothing but its message id, or its error.
		/// </summary>
		internal unsafe ResponseReceivedEventArgs GetResponseEventArgs(ms.ndcp.Response* response)
		{
			if (Module1.IsResponseSuccessful(response))
			{
				return this.GetErrorEventArgs(response);
			}
			return new ResponseReceivedEventArgs(Module1.GetMessageId(response));
		}

		internal unsafe ErrorResponseReceivedEventArgs GetErrorEventArgs(ms.ndcp.Response* response)
		{
			ms.ndcp.sim.Reply error = Module1.GetError(response);
			Exception exception = new Exception();
			exception.Id = error.ErrorId;
			exception.Code = error.Code;
			exception.Detail = error.Detail;
			exception.Message = error.Message;
			return new ErrorResponseReceivedEventArgs(Module1.GetMessageId(response), exception);
		}

		/// <summary>
		/// Releases the native object; a second call finds the pointer cleared and does nothing.
		/// </summary>
		private unsafe void ReleaseObjectImpl()
		{
			if (this.object_impl_ != null)
			{
				Module1.ReleaseObject(this.object_impl_);
				this.object_impl_ = null;
			}
		}
	}

	/// <summary>
	/// Arguments built from an error response; they convert to the arguments of any answer that has
	/// no other value than the error.
	/// </summary>
	internal class ErrorResponseReceivedEventArgs : ResponseReceivedEventArgs
	{
		public ErrorResponseReceivedEventArgs(uint messageId, Exception exception) : base(messageId, exception) { }

		public static implicit operator Storage.MountResponseReceivedEventArgs(ErrorResponseReceivedEventArgs e) { return new Storage.MountResponseReceivedEventArgs(e.MessageId, e.Exception); }
		public static implicit operator Storage.UnMountResponseReceivedEventArgs(ErrorResponseReceivedEventArgs e) { return new Storage.UnMountResponseReceivedEventArgs(e.MessageId, e.Exception); }
		public static implicit operator Storage.USBFormatResponseReceivedEventArgs(ErrorResponseReceivedEventArgs e) { return new Storage.USBFormatResponseReceivedEventArgs(e.MessageId, e.Exception); }
		public static implicit operator Storage.NewFolderResponseReceivedEventArgs(ErrorResponseReceivedEventArgs e) { return new Storage.NewFolderResponseReceivedEventArgs(e.MessageId, e.Exception); }
	}
}
