/*
 * Holds descriptive data for one device object: an id, a list of class names, a name and a display
 * flag. All of these are plain get/set fields that are serialized with the object.
 */
namespace NDCPWrapper
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.ExceptionServices;
	using System.Runtime.InteropServices;

	[Serializable]
	public class ObjectInfo : IDisposable
	{
		private string id;
		private List<string> className;
		private string name;
		private bool isDisplay;

		public ObjectInfo()
		{
		}

		public string Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public List<string> ClassName
		{
			get
			{
				return this.className;
			}
			set
			{
				this.className = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public bool IsDisplay
		{
			get
			{
				return this.isDisplay;
			}
			set
			{
				this.isDisplay = value;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			// Dispose(bool) releases nothing, so in effect this only suppresses finalization.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
