/*
 * Wraps a native ms.ndcp.Object pointer in a disposable managed object that exposes six response
 * and notification events. Each event keeps its handlers in a private delegate field. Its add and
 * remove accessors lock on the instance, and a matching protected raise_ method takes a copy of
 * that field and invokes it, so derived wrappers fire events through those methods. The stored
 * pointer is used by InitializeListener, which hands it and a native listener to
 * Module1.RegisterObjectListener. Disposal ends in ReleaseObjectImpl whether it runs with true or false.
 */
namespace NDCPWrapper
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Runtime.ExceptionServices;
	using System.Runtime.InteropServices;

	public partial class Object : IDisposable
	{
		/// <summary>
		/// Backing delegates for the six events. Each is null until the first handler is added and
		/// becomes null again when the last one is removed, which is why every raise_ method checks
		/// for null.
		/// </summary>
		private EventHandler<ResponseReceivedEventArgs> setPropertyResponseReceived;
		private EventHandler<GetPropertyResponseReceivedEventArgs> getPropertyResponseReceived;
		private EventHandler<GetCapabilityResponseReceivedEventArgs> getCapabilityResponseReceived;
		private EventHandler<ResponseReceivedEventArgs> subscribeResponseReceived;
		private EventHandler<ResponseReceivedEventArgs> unsubscribeResponseReceived;
		private EventHandler<PropertyChangedNotifyReceivedEventArgs> propertyChangedNotifyReceived;
		/// <summary>
		/// Native object this wrapper fronts. It is internal so other wrappers in the assembly can
		/// reach it, and InitializeListener reads it.
		/// </summary>
		internal unsafe ms.ndcp.Object* object_impl_;

		/// <summary>
		/// Stores the pointer as given, with no null check. A null pointer is accepted here and is
		/// only passed on later by InitializeListener.
		/// </summary>
		public unsafe Object(ms.ndcp.Object* @object)
		{
			this.object_impl_ = @object;
		}

		/// <summary>
		/// Called only from Dispose(bool) when its argument is true. It ends in the same ReleaseObjectImpl call
		/// that the false branch makes directly, so both branches finish with that call.
		/// </summary>
		private void OnDispose()
		{
			this.ReleaseObjectImpl();
		}

		public string ObjectClassName
		{
			get
			{
				return string.Empty;
			}
		}

		public event EventHandler<ResponseReceivedEventArgs> SetPropertyResponseReceived
		{
			// Synchronized makes the accessor lock on this instance, so concurrent add and remove
			// calls cannot lose a handler during the read-combine-write of the field. The raise_
			// methods take no lock and rely on delegates being immutable.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Delegate.Combine on a null field yields the new handler alone. Adding the same
				// handler twice makes it run twice per raise.
				this.setPropertyResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Combine(this.setPropertyResponseReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Delegate.Remove drops the last matching occurrence. Removing a handler that was
				// never added leaves the field unchanged, and removing the only one sets the field
				// to null.
				this.setPropertyResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Remove(this.setPropertyResponseReceived, value);
			}
		}

		/// <summary>
		/// SpecialName marks this as the event's raise method. It is protected so derived wrappers
		/// fire the event here instead of reading the field themselves.
		/// </summary>
		[SpecialName]
		protected void raise_SetPropertyResponseReceived(object value0, ResponseReceivedEventArgs value1)
		{
			// Copying the field into a local first means a handler removed on another thread
			// between the null check and the call cannot cause a NullReferenceException. A handler
			// removed at that moment may still run once.
			EventHandler<ResponseReceivedEventArgs> handler = this.setPropertyResponseReceived;
			if (handler != null)
			{
				// Handlers run synchronously on the calling thread in the order they were added.
				// An exception from one handler stops the rest and propagates to the caller.
				handler(value0, value1);
			}
		}

		/// <summary>
		/// Uses the same locked add/remove and copy-then-invoke pattern as
		/// SetPropertyResponseReceived; only the event-args type differs.
		/// </summary>
		public event EventHandler<GetPropertyResponseReceivedEventArgs> GetPropertyResponseReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.getPropertyResponseReceived = (EventHandler<GetPropertyResponseReceivedEventArgs>)Delegate.Combine(this.getPropertyResponseReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.getPropertyResponseReceived = (EventHandler<GetPropertyResponseReceivedEventArgs>)Delegate.Remove(this.getPropertyResponseReceived, value);
			}
		}

		[SpecialName]
		protected void raise_GetPropertyResponseReceived(object value0, GetPropertyResponseReceivedEventArgs value1)
		{
			EventHandler<GetPropertyResponseReceivedEventArgs> handler = this.getPropertyResponseReceived;
			if (handler != null)
			{
				handler(value0, value1);
			}
		}

		public event EventHandler<GetCapabilityResponseReceivedEventArgs> GetCapabilityResponseReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.getCapabilityResponseReceived = (EventHandler<GetCapabilityResponseReceivedEventArgs>)Delegate.Combine(this.getCapabilityResponseReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.getCapabilityResponseReceived = (EventHandler<GetCapabilityResponseReceivedEventArgs>)Delegate.Remove(this.getCapabilityResponseReceived, value);
			}
		}

		[SpecialName]
		protected void raise_GetCapabilityResponseReceived(object value0, GetCapabilityResponseReceivedEventArgs value1)
		{
			EventHandler<GetCapabilityResponseReceivedEventArgs> handler = this.getCapabilityResponseReceived;
			if (handler != null)
			{
				handler(value0, value1);
			}
		}

		/// <summary>
		/// Subscribe, unsubscribe and set-property answers all share ResponseReceivedEventArgs. A
		/// handler attached to more than one of these events must tell them apart by sender or
		/// args.
		/// </summary>
		public event EventHandler<ResponseReceivedEventArgs> SubscribeResponseReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.subscribeResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Combine(this.subscribeResponseReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.subscribeResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Remove(this.subscribeResponseReceived, value);
			}
		}

		[SpecialName]
		protected void raise_SubscribeResponseReceived(object value0, ResponseReceivedEventArgs value1)
		{
			EventHandler<ResponseReceivedEventArgs> handler = this.subscribeResponseReceived;
			if (handler != null)
			{
				handler(value0, value1);
			}
		}

		public event EventHandler<ResponseReceivedEventArgs> UnsubscribeResponseReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.unsubscribeResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Combine(this.unsubscribeResponseReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.unsubscribeResponseReceived = (EventHandler<ResponseReceivedEventArgs>)Delegate.Remove(this.unsubscribeResponseReceived, value);
			}
		}

		[SpecialName]
		protected void raise_UnsubscribeResponseReceived(object value0, ResponseReceivedEventArgs value1)
		{
			EventHandler<ResponseReceivedEventArgs> handler = this.unsubscribeResponseReceived;
			if (handler != null)
			{
				handler(value0, value1);
			}
		}

		public event EventHandler<PropertyChangedNotifyReceivedEventArgs> PropertyChangedNotifyReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.propertyChangedNotifyReceived = (EventHandler<PropertyChangedNotifyReceivedEventArgs>)Delegate.Combine(this.propertyChangedNotifyReceived, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.propertyChangedNotifyReceived = (EventHandler<PropertyChangedNotifyReceivedEventArgs>)Delegate.Remove(this.propertyChangedNotifyReceived, value);
			}
		}

		[SpecialName]
		protected void raise_PropertyChangedNotifyReceived(object value0, PropertyChangedNotifyReceivedEventArgs value1)
		{
			EventHandler<PropertyChangedNotifyReceivedEventArgs> handler = this.propertyChangedNotifyReceived;
			if (handler != null)
			{
				handler(value0, value1);
			}
		}

		public virtual unsafe uint SetProperty(Dictionary<string, object> properties)
		{
			return Module1.SetProperty(this.object_impl_, NDCPWrapper.Type.PropertyConverter.ToWire(properties));
		}

		internal virtual unsafe void RaiseGetPropertyResponseReceived(ms.ndcp.common.GetPropertyResponse* response_impl)
		{
			ms.ndcp.Response* response = (ms.ndcp.Response*)response_impl;
			GetPropertyResponseReceivedEventArgs args;
			if (Module1.IsResponseSuccessful(response))
			{
				ResponseReceivedEventArgs error = this.GetErrorEventArgs(response);
				args = new GetPropertyResponseReceivedEventArgs(error.MessageId, error.Exception);
			}
			else
			{
				args = new GetPropertyResponseReceivedEventArgs(Module1.GetMessageId(response), NDCPWrapper.Type.PropertyConverter.ToResult(Module1.GetResponseValue(response, "Result"), false));
			}
			this.raise_GetPropertyResponseReceived(this, args);
		}

		internal virtual unsafe void RaiseGetCapabilityResponseReceived(ms.ndcp.common.GetCapabilityResponse* response_impl)
		{
			ms.ndcp.Response* response = (ms.ndcp.Response*)response_impl;
			GetCapabilityResponseReceivedEventArgs args;
			if (Module1.IsResponseSuccessful(response))
			{
				ResponseReceivedEventArgs error = this.GetErrorEventArgs(response);
				args = new GetCapabilityResponseReceivedEventArgs(error.MessageId, error.Exception);
			}
			else
			{
				args = new GetCapabilityResponseReceivedEventArgs(Module1.GetMessageId(response), NDCPWrapper.Type.PropertyConverter.ToResult(Module1.GetResponseValue(response, "Result"), true));
			}
			this.raise_GetCapabilityResponseReceived(this, args);
		}

		internal virtual unsafe void RaisePropertyChangedNotifyReceived(StdLib.ErrorInfo* property_impl)
		{
			PropertyChangedNotifyReceivedEventArgs args = new PropertyChangedNotifyReceivedEventArgs();
			args.Property = NDCPWrapper.Type.PropertyConverter.ToProperties(Module1.GetNotifiedProperties(property_impl), false);
			this.raise_PropertyChangedNotifyReceived(this, args);
		}

		/// <summary>
		/// Passes the stored native pointer and the given listener to
		/// Module1.RegisterObjectListener. It is virtual so derived wrappers can change how
		/// registration happens.
		/// </summary>
		internal virtual unsafe void InitializeListener(ms.ndcp.ObjectListener* listener)
		{
			Module1.RegisterObjectListener(this.object_impl_, listener);
		}

		/// <summary>
		/// HandleProcessCorruptedStateExceptions lets a catch in this method see corrupted-state
		/// exceptions, such as access violations raised by native code. MarshalAs U1 marshals the
		/// flag as a single byte.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// True means the call came from Dispose(). That branch goes through OnDispose and
			// returns early, so ReleaseObjectImpl is reached exactly once per call on either branch.
			if (disposing)
			{
				this.OnDispose();
				return;
			}
			this.ReleaseObjectImpl();
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Stops the runtime from finalizing an object that is already disposed. Nothing guards
			// against a second Dispose(), which would call ReleaseObjectImpl again.
			GC.SuppressFinalize(this);
		}
	}
}
