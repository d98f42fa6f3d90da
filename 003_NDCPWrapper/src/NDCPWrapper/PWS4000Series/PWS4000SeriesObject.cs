/*
 * Wraps a native pws4000series object as a managed Object with two response events and a native
 * listener tied to this instance. The constructor only writes a debug log line and disposes the
 * base if that throws. InitializeListener must then be called to build the listener and register
 * it with the base class. Dispose routes the explicit path through Destruct and the finalizer path
 * straight to ReleaseNative, with base Dispose guaranteed in both.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper;
using NDCPWrapper.Utils;

namespace NDCPWrapper.PWS4000Series
{
	public partial class PWS4000SeriesObject : Object
	{
		/// <summary>
		/// Null until InitializeListener runs, and stays null if the 16-byte allocation returns
		/// null.
		/// </summary>
		unsafe PWS4000SeriesObjectListener* listener;


		// ============
		// イベントのハンドラ
		EventHandler<GetClipListResponseReceivedEventArgs> getClipListResponseReceived;
		EventHandler<GetRemainingTimeReceivedEventArgs> getRemainingTimeResponseReceived;

		public unsafe PWS4000SeriesObject(ms.ndcp.pws4000series.Object* @object)
		:	base((ms.ndcp.Object*)@object)
		{
			// bSuccess only becomes true after the log call returns, so if DebugLogger.WriteLine
			// throws, the finally disposes the base object before the exception leaves the
			// constructor.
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


		public event EventHandler<GetClipListResponseReceivedEventArgs> GetClipListResponseReceived
		{
			// The lock on this instance keeps the read-combine-write of the delegate field atomic
			// against other adds and removes.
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
			// The local snapshot guards against the field being emptied by another thread between
			// the null check and Invoke.
			EventHandler<GetClipListResponseReceivedEventArgs> a = getClipListResponseReceived;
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
			// Same snapshot pattern; with no subscribers the call does nothing.
			EventHandler<GetRemainingTimeReceivedEventArgs> a = getRemainingTimeResponseReceived;
			if (a != null)
			{
				a.Invoke(value0, value1);
				return;
			}
			return;
		}

		// ===========
		// 初期化
		public unsafe void InitializeListener()
		{

			PWS4000SeriesObjectListener* createdListener;
			void* memory = Module1.AllocateBlock(16ul);
			PWS4000SeriesObjectListener* constructed;
			bool succeeded = false;
			try
			{
				if (memory != null)
				{
					constructed = Module1.SetPWS4000SeriesObjectListener((PWS4000SeriesObjectListener*)memory, this);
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
				// Frees the block only when SetPWS4000SeriesObjectListener threw, so a constructed
				// listener is never freed here and the exception still propagates.
				if (!succeeded)
				{
					Module1.delete(memory, 16ul);
				}
			}
			createdListener = constructed;
			this.listener = createdListener;
			base.InitializeListener((ms.ndcp.ObjectListener*)createdListener);
			return;

		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{

			// When disposing, Destruct does the cleanup and the finally still runs
			// base.Dispose(true) if it throws; the finalizer path below calls ReleaseNative
			// directly.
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
	}
}
