/*
 * Stand-in for the native ms::ndcp::storage object (types, listener slots, requests) and the
 * simulated storage behind it: clips with their info, mountable USB devices and folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ms.ndcp.sim;

namespace ms.ndcp.storage
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnGetClipListResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnGetClipInfoResponse = OnGetClipListResponse + 1,
            OnDeleteResponse = OnGetClipListResponse + 2, OnRenameResponse = OnGetClipListResponse + 3, OnMountResponse = OnGetClipListResponse + 4,
            OnUnMountResponse = OnGetClipListResponse + 5, OnUSBFormatResponse = OnGetClipListResponse + 6, OnNewFolderResponse = OnGetClipListResponse + 7,
            VtableSize = OnGetClipListResponse + 8;
    }

    internal struct GetClipListResponse { internal ms.ndcp.Response @base; }
    internal struct GetClipInfoResponse { internal ms.ndcp.Response @base; }
    internal struct DeleteResponse { internal ms.ndcp.Response @base; }
    internal struct RenameResponse { internal ms.ndcp.Response @base; }
    internal struct MountResponse { internal ms.ndcp.Response @base; }
    internal struct UnMountResponse { internal ms.ndcp.Response @base; }
    internal struct USBFormatResponse { internal ms.ndcp.Response @base; }
    internal struct NewFolderResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    static uint StorageRequest(ms.ndcp.storage.Object* o, int slot, Func<StorageSim, Reply> request)
    {
        return Impl<SimObject>(o).Send(slot, d => request((StorageSim)d));
    }

    internal static uint StorageGetClipList(ms.ndcp.storage.Object* o) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnGetClipListResponse, s => s.GetClipList());
    internal static uint StorageGetClipInfo(ms.ndcp.storage.Object* o, string clipName) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnGetClipInfoResponse, s => s.GetClipInfo(clipName));
    internal static uint StorageDelete(ms.ndcp.storage.Object* o, string clipName) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnDeleteResponse, s => s.Delete(clipName));
    internal static uint StorageRename(ms.ndcp.storage.Object* o, string clipName, string newClipName) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnRenameResponse, s => s.Rename(clipName, newClipName));
    internal static uint StorageMount(ms.ndcp.storage.Object* o, string deviceId) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnMountResponse, s => s.Mount(deviceId));
    internal static uint StorageUnMount(ms.ndcp.storage.Object* o, string deviceId) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnUnMountResponse, s => s.UnMount(deviceId));
    internal static uint StorageUSBFormat(ms.ndcp.storage.Object* o, string deviceId) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnUSBFormatResponse, s => s.USBFormat(deviceId));
    internal static uint StorageNewFolder(ms.ndcp.storage.Object* o, string path) => StorageRequest(o, ms.ndcp.storage.ObjectListener.OnNewFolderResponse, s => s.NewFolder(path));
}

namespace ms.ndcp.sim
{
    public class StorageSim : DeviceObject
    {
        /// <summary>Clips by name, each a ClipInfo map.</summary>
        public Dictionary<string, Dictionary<string, object>> Clips { get; } = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>USB devices plugged in, and whether each is mounted.</summary>
        public Dictionary<string, bool> UsbDevices { get; } = new Dictionary<string, bool> { { "usb-1", false } };
        public HashSet<string> Folders { get; } = new HashSet<string>();

        public StorageSim(string id) : base("Storage", id, "0")
        {
            Properties["Status"] = Wire.Status("READY");
            Properties["Removable"] = false;
            Properties["Capacity"] = 1L << 40;
            Properties["AvailableSize"] = 1L << 40;
        }

        /// <summary>Adds a clip of the given length, as a recording would.</summary>
        public void AddClip(string name, long frames)
        {
            lock (Device.Sync)
                Clips[name] = Wire.ClipInfo(name, frames * 200000, frames, DateTime.Now);
            Change("AvailableSize", (long)Properties["AvailableSize"] - frames * 200000);
        }

        internal Reply GetClipList()
        {
            return Reply.Ok(("ClipList", Wire.List(Clips.Keys.OrderBy(k => k, StringComparer.Ordinal))));
        }

        internal Reply GetClipInfo(string clipName)
        {
            if (!Clips.ContainsKey(clipName))
                return Refuse(404, "no such clip: " + clipName);
            return Reply.Ok(("ClipInfo", Clips[clipName]));
        }

        internal Reply Delete(string clipName)
        {
            if (!Clips.Remove(clipName))
                return Refuse(404, "no such clip: " + clipName);
            return Reply.Ok();
        }

        internal Reply Rename(string clipName, string newClipName)
        {
            if (!Clips.ContainsKey(clipName))
                return Refuse(404, "no such clip: " + clipName);
            if (Clips.ContainsKey(newClipName))
                return Refuse(409, "clip exists: " + newClipName);
            Dictionary<string, object> info = new Dictionary<string, object>(Clips[clipName]);
            info["ClipName"] = newClipName;
            Clips.Remove(clipName);
            Clips[newClipName] = info;
            return Reply.Ok();
        }

        internal Reply Mount(string deviceId)
        {
            if (!UsbDevices.ContainsKey(deviceId))
                return Refuse(404, "no such device: " + deviceId);
            UsbDevices[deviceId] = true;
            return Reply.Ok(("DeviceId", deviceId));
        }

        internal Reply UnMount(string deviceId)
        {
            bool mounted;
            if (!UsbDevices.TryGetValue(deviceId, out mounted) || !mounted)
                return Refuse(409, "device not mounted: " + deviceId);
            UsbDevices[deviceId] = false;
            return Reply.Ok(("DeviceId", deviceId));
        }

        internal Reply USBFormat(string deviceId)
        {
            if (!UsbDevices.ContainsKey(deviceId))
                return Refuse(404, "no such device: " + deviceId);
            return Reply.Ok(("DeviceId", deviceId));
        }

        internal Reply NewFolder(string path)
        {
            if (!Folders.Add(path))
                return Refuse(409, "folder exists: " + path);
            return Reply.Ok(("Path", path));
        }
    }
}
