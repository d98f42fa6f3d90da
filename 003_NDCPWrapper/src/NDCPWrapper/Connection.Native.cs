/*
 * The native side of Connection: connect and disconnect, the device's object list, creation and
 * deletion of the wrappers for its objects, and release of the native connection.
 */
using System;
using System.Collections.Generic;
using NDCPWrapper.Capturer;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.PWS4000Series;
using NDCPWrapper.Rp;
using NDCPWrapper.Sdi;
using NDCPWrapper.Storage;
using NDCPWrapper.Sys;
using NDCPWrapper.Transferer;
using NDCPWrapper.UrmSeries;

namespace NDCPWrapper
{
    public partial class Connection
    {
        /// <summary>
        /// Set by Client when it registers the connection, and null for a connection that was never
        /// registered. release uses it to remove this connection from the client's pointer map.
        /// </summary>
        internal Client owner_;

        /// <summary>
        /// Starts connecting; Connected and Refreshed, or Disconnected, follow on the client.
        /// </summary>
        public unsafe void Connect()
        {
            // Returns at once; the result is reported later by the client's events, not by this
            // call.
            Module1.Connect(connection_impl_);
        }

        public unsafe void Disconnect()
        {
            Module1.Disconnect(connection_impl_);
        }

        /// <summary>
        /// The device's objects as last reported; empty while not connected.
        /// </summary>
        public unsafe List<ObjectInfo> ObjectIds
        {
            get
            {
                // Every read builds a new list from the native object infos, so the list a caller
                // keeps does not change with later reports.
                List<ObjectInfo> list = new List<ObjectInfo>();
                foreach (ms.ndcp.sim.DeviceObject native in Module1.GetObjectInfos(connection_impl_))
                {
                    ObjectInfo info = new ObjectInfo();
                    info.Id = native.Id;
                    // ClassNames is copied into a new List, so the ObjectInfo does not share the
                    // native collection.
                    info.ClassName = new List<string>(native.ClassNames);
                    info.Name = native.Name;
                    info.IsDisplay = native.IsDisplay;
                    list.Add(info);
                }
                return list;
            }
        }

        /// <summary>
        /// Each Create call wraps whatever native object CreateObject returns for id in a new
        /// wrapper. Two calls with the same id give two wrappers. The caller must call
        /// InitializeListener to get events and must dispose the wrapper.
        /// </summary>
        public unsafe StorageObject CreateStorageObject(string id)
        {
            return new StorageObject((ms.ndcp.storage.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe SystemObject CreateSystemObject(string id)
        {
            return new SystemObject((ms.ndcp.system.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe RpObject CreateRpObject(string id)
        {
            // RpObject is built on a capturer object pointer. This matches the capturer-series
            // slots its listener fills.
            return new RpObject((ms.ndcp.capturer.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe SdiObject CreateSdiObject(string id)
        {
            return new SdiObject((ms.ndcp.sdi.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe TransfererObject CreateTransfererObject(string id)
        {
            return new TransfererObject((ms.ndcp.transferer.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe CapturerObject CreateCapturerObject(string id)
        {
            // No listener is set here; CapturerObject.InitializeListener must follow before any
            // open or stop answer can be raised.
            return new CapturerObject((ms.ndcp.capturer.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe ClipPlayerObject CreateClipPlayerObject(string id)
        {
            return new ClipPlayerObject((ms.ndcp.clipplayer.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe UrmSeriesObject CreateUrmSeriesObject(string id)
        {
            return new UrmSeriesObject((ms.ndcp.urmseries.Object*)Module1.CreateObject(connection_impl_, id));
        }

        public unsafe PWS4000SeriesObject CreatePWS4000SeriesObject(string id)
        {
            return new PWS4000SeriesObject((ms.ndcp.pws4000series.Object*)Module1.CreateObject(connection_impl_, id));
        }

        /// <summary>
        /// The device stops answering the connection's objects with this id; their wrappers are
        /// still disposed by the caller.
        /// </summary>
        public unsafe void DeleteRpObject(string id)
        {
            // All four Delete methods issue the same DeleteObject call. The object kind in their
            // names changes nothing in what is sent.
            Module1.DeleteObject(connection_impl_, id);
        }

        public unsafe void DeleteSdiObject(string id)
        {
            Module1.DeleteObject(connection_impl_, id);
        }

        public unsafe void DeleteCapturerObject(string id)
        {
            Module1.DeleteObject(connection_impl_, id);
        }

        public unsafe void DeleteClipPlayerObject(string id)
        {
            Module1.DeleteObject(connection_impl_, id);
        }

        private unsafe void release()
        {
            if (connection_impl_ != null)
            {
                // Forget removes this pointer from the client's map before the native connection
                // is released. A later client callback for that pointer then finds no entry, and
                // its events carry a null sender instead of this wrapper.
                if (owner_ != null)
                {
                    owner_.Forget(this);
                }
                Module1.ReleaseConnection(connection_impl_);
                // Nulling the pointer makes a second release do nothing, and it keeps Forget from
                // being called twice.
                connection_impl_ = null;
            }
        }
    }
}
