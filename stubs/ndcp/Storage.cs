/*
 * Stand-in for the native ms::ndcp::storage object (types, listener slots, requests) and the
 * simulated storage behind it: clips with their info, and the external media (two USB slots that
 * mount, unmount and format, NAS shares) with their folders and clips.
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
    /// <summary>
    /// An external medium of the storage: a USB slot (device id "0" or "1", named ExternalStorage1
    /// or ExternalStorage2 in paths) or a NAS share (named by its alias, exporting its root
    /// directory). Entries are keyed by the "/"-separated path below the medium: a folder's map
    /// holds only ModifyDatetime, a clip's is its ClipInfo map.
    /// </summary>
    public class ExternalMedium
    {
        public string Name { get; }
        public string DeviceId { get; }
        public string RootDirectoryPath { get; }
        public bool Mounted { get; set; }
        public SortedDictionary<string, Dictionary<string, object>> Entries { get; } = new SortedDictionary<string, Dictionary<string, object>>(StringComparer.Ordinal);

        ExternalMedium(string name, string deviceId, string rootDirectoryPath)
        {
            Name = name;
            DeviceId = deviceId;
            RootDirectoryPath = rootDirectoryPath;
        }

        public static ExternalMedium Usb(string deviceId)
        {
            return new ExternalMedium("ExternalStorage" + (int.Parse(deviceId) + 1), deviceId, "");
        }

        /// <summary>A reachable NAS share whose root directory exists.</summary>
        public static ExternalMedium Nas(string alias, string rootDirectoryPath)
        {
            ExternalMedium m = new ExternalMedium(alias, null, rootDirectoryPath) { Mounted = true };
            m.AddFolder(rootDirectoryPath);
            return m;
        }

        public bool IsUsb { get { return DeviceId != null; } }

        public void AddFolder(string path)
        {
            Entries[path] = Wire.Map(("ModifyDatetime", Wire.Datetime(DateTime.Now)));
        }

        public bool IsFolder(string path)
        {
            Dictionary<string, object> entry;
            return path == "" || Entries.TryGetValue(path, out entry) && !entry.ContainsKey("ClipName");
        }

        /// <summary>The entries directly inside a folder, by name.</summary>
        public IEnumerable<KeyValuePair<string, Dictionary<string, object>>> Children(string folder)
        {
            string prefix = folder == "" ? "" : folder + "/";
            return Entries.Where(e => e.Key.StartsWith(prefix, StringComparison.Ordinal) && e.Key.IndexOf('/', prefix.Length) < 0)
                .Select(e => new KeyValuePair<string, Dictionary<string, object>>(e.Key.Substring(prefix.Length), e.Value));
        }
    }

    public class StorageSim : DeviceObject
    {
        /// <summary>Clips by name, each a ClipInfo map.</summary>
        public Dictionary<string, Dictionary<string, object>> Clips { get; } = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>Two USB slots, unmounted, and one NAS share.</summary>
        public List<ExternalMedium> Media { get; } = new List<ExternalMedium> { ExternalMedium.Usb("0"), ExternalMedium.Usb("1"), ExternalMedium.Nas("NAS1", "vol1") };

        public StorageSim(string id) : base("Storage", id, "0")
        {
            Properties["Status"] = Wire.Status("READY");
            Properties["Removable"] = false;
            // Capacity and AvailableSize are in KB, as the device reports them: 1 TiB.
            Properties["Capacity"] = 1L << 30;
            Properties["AvailableSize"] = 1L << 30;
        }

        /// <summary>Adds a clip of the given length, as a recording would.</summary>
        public void AddClip(string name, long frames)
        {
            lock (Device.Sync)
                Clips[name] = Wire.ClipInfo(name, frames * 200000, frames, DateTime.Now);
            Change("AvailableSize", (long)Properties["AvailableSize"] - frames * 200000 / 1024);
        }

        /// <summary>
        /// The mounted medium a path starts with, and the rest of the path below it; false for
        /// a path on no mounted medium.
        /// </summary>
        public bool Locate(string path, out ExternalMedium medium, out string rest)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            medium = Media.FirstOrDefault(m => m.Mounted && m.Name == parts[0]);
            rest = parts.Length > 1 ? parts[1].TrimEnd('/') : "";
            return medium != null;
        }

        internal Reply NoSuchPath(string path)
        {
            return Refuse(550, "0x00E58201 no such directory: " + path);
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
            Dictionary<string, object> info;
            if (!Clips.TryGetValue(clipName, out info))
                return Refuse(404, "no such clip: " + clipName);
            Clips.Remove(clipName);
            Change("AvailableSize", (long)Properties["AvailableSize"] + (long)info["FileSize"] / 1024);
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
            info["ModifyDatetime"] = Wire.Datetime(DateTime.Now);
            Clips.Remove(clipName);
            Clips[newClipName] = info;
            return Reply.Ok();
        }

        ExternalMedium Usb(string deviceId)
        {
            return Media.FirstOrDefault(m => m.IsUsb && m.DeviceId == deviceId);
        }

        /// <summary>An empty device id mounts every USB slot.</summary>
        internal Reply Mount(string deviceId)
        {
            List<ExternalMedium> media = deviceId == "" ? Media.Where(m => m.IsUsb).ToList() : new List<ExternalMedium> { Usb(deviceId) };
            if (media.Contains(null))
                return Refuse(404, "no such device: " + deviceId);
            media.ForEach(m => m.Mounted = true);
            return Reply.Ok(("DeviceId", deviceId));
        }

        internal Reply UnMount(string deviceId)
        {
            ExternalMedium m = Usb(deviceId);
            if (m == null)
                return Refuse(404, "no such device: " + deviceId);
            if (!m.Mounted)
                return Refuse(409, "device not mounted: " + deviceId);
            m.Mounted = false;
            return Reply.Ok(("DeviceId", deviceId));
        }

        internal Reply USBFormat(string deviceId)
        {
            ExternalMedium m = Usb(deviceId);
            if (m == null)
                return Refuse(404, "no such device: " + deviceId);
            if (!m.Mounted)
                return Refuse(409, "device not mounted: " + deviceId);
            m.Entries.Clear();
            return Reply.Ok(("DeviceId", deviceId));
        }

        /// <summary>Makes a folder at a path on a mounted medium, inside an existing folder.</summary>
        internal Reply NewFolder(string path)
        {
            ExternalMedium m;
            string rest;
            if (!Locate(path, out m, out rest) || rest == "" || !m.IsFolder(rest.Contains('/') ? rest.Substring(0, rest.LastIndexOf('/')) : ""))
                return NoSuchPath(path);
            if (m.Entries.ContainsKey(rest))
                return Refuse(409, "folder exists: " + path);
            m.AddFolder(rest);
            return Reply.Ok(("Path", path));
        }
    }
}
