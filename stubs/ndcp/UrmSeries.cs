/*
 * Stand-in for the native ms::ndcp::urmseries object (types, listener slots, requests) and the
 * simulated recorder block behind it: clip lists of its storage and of the external media's
 * folders, NAS destinations and the CCU basic configuration as hex records, warnings from the media's
 * mount state and the recording time left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ms.ndcp.sim;

namespace ms.ndcp.urmseries
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnGetClipListResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnGetExternalClipListResponse = OnGetClipListResponse + 1,
            OnGetNasTransferDestPathConfigResponse = OnGetClipListResponse + 2, OnGetCcuBasicConfigResponse = OnGetClipListResponse + 3,
            OnGetWarningResponse = OnGetClipListResponse + 4, OnGetRemainingTimeResponse = OnGetClipListResponse + 5,
            VtableSize = OnGetClipListResponse + 6;
    }

    internal struct GetClipListResponse { internal ms.ndcp.Response @base; }
    internal struct GetExternalClipListResponse { internal ms.ndcp.Response @base; }
    internal struct GetNasTransferDestPathConfigResponse { internal ms.ndcp.Response @base; }
    internal struct GetCcuBasicConfigResponse { internal ms.ndcp.Response @base; }
    internal struct GetWarningResponse { internal ms.ndcp.Response @base; }
    internal struct GetRemainingTimeResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    static uint UrmSeriesRequest(ms.ndcp.urmseries.Object* o, int slot, Func<UrmSeriesSim, Reply> request)
    {
        return Impl<SimObject>(o).Send(slot, d => request((UrmSeriesSim)d));
    }

    internal static uint UrmSeriesGetClipList(ms.ndcp.urmseries.Object* o, string path) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetClipListResponse, u => u.GetClipList(path));
    internal static uint UrmSeriesGetExternalClipList(ms.ndcp.urmseries.Object* o, string path) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetExternalClipListResponse, u => u.GetExternalClipList(path));
    internal static uint UrmSeriesGetNasTransferDestPathConfig(ms.ndcp.urmseries.Object* o) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetNasTransferDestPathConfigResponse, u => u.GetNasTransferDestPathConfig());
    internal static uint UrmSeriesGetCcuBasicConfig(ms.ndcp.urmseries.Object* o) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetCcuBasicConfigResponse, u => u.GetCcuBasicConfig());
    internal static uint UrmSeriesGetWarning(ms.ndcp.urmseries.Object* o) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetWarningResponse, u => u.GetWarning());
    internal static uint UrmSeriesGetRemainingTime(ms.ndcp.urmseries.Object* o, List<string> objectIds) => UrmSeriesRequest(o, ms.ndcp.urmseries.ObjectListener.OnGetRemainingTimeResponse, u => u.GetRemainingTime(objectIds));
}

namespace ms.ndcp.sim
{
    public class UrmSeriesSim : DeviceObject
    {
        /// <summary>The CCU number of the basic configuration; model and serial number come from the system object.</summary>
        public string CcuNumber { get; set; } = "1";

        public UrmSeriesSim(string id) : base("UrmSeries", id, "0")
        {
        }

        /// <summary>A zeroed record of the given size with ASCII fields (cut to their length) at byte offsets.</summary>
        public static byte[] Record(int size, params (int offset, int length, string text)[] fields)
        {
            byte[] record = new byte[size];
            foreach (var f in fields)
            {
                byte[] text = Encoding.ASCII.GetBytes(f.text ?? "");
                Array.Copy(text, 0, record, f.offset, Math.Min(text.Length, f.length));
            }
            return record;
        }

        /// <summary>A CCU basic configuration record: 12 header bytes, then model name, serial number and CCU number, 16 bytes each.</summary>
        public static string CcuBasicConfigRecord(string modelName, string serialNumber, string ccuNumber)
        {
            return Convert.ToHexString(Record(60, (12, 16, modelName), (28, 16, serialNumber), (44, 16, ccuNumber)));
        }

        /// <summary>
        /// A NAS destination record: 8 header bytes, the NAS number, the enabled flag, 2 reserved
        /// bytes, the alias (16 bytes) and the root directory path (160 bytes).
        /// </summary>
        public static string NasConfigRecord(int nasNo, bool enabled, string alias, string rootDirectoryPath)
        {
            byte[] record = Record(188, (12, 16, alias), (28, 160, rootDirectoryPath));
            record[8] = (byte)nasNo;
            record[9] = (byte)(enabled ? 1 : 0);
            return Convert.ToHexString(record);
        }

        StorageSim Storage { get { return Device.Find<StorageSim>(); } }

        IEnumerable<ExternalMedium> Media { get { return Storage?.Media ?? Enumerable.Empty<ExternalMedium>(); } }

        internal Reply GetClipList(string path)
        {
            StorageSim storage = Storage;
            IEnumerable<object> lines = storage == null ? Enumerable.Empty<object>() : storage.Clips.Values.Select(c => (object)Pws4000SeriesSim.ListingLine(c));
            return Reply.Ok(("ClipList", Wire.List(lines)));
        }

        /// <summary>The mounted media at the root (""), else the folders and clips in a folder of one.</summary>
        internal Reply GetExternalClipList(string path)
        {
            StorageSim storage = Storage;
            ExternalMedium medium;
            string rest;
            IEnumerable<string> lines;
            if (string.IsNullOrEmpty(path))
                lines = Media.Where(m => m.Mounted).Select(m => Pws4000SeriesSim.ListingLine(true, 0, Wire.Datetime(DateTime.Now), m.Name));
            else if (storage != null && storage.Locate(path, out medium, out rest) && medium.IsFolder(rest))
                lines = medium.Children(rest).Select(c => c.Value.ContainsKey("ClipName")
                    ? Pws4000SeriesSim.ListingLine(false, (long)c.Value["FileSize"], (Dictionary<string, object>)c.Value["ModifyDatetime"], c.Key)
                    : Pws4000SeriesSim.ListingLine(true, 0, (Dictionary<string, object>)c.Value["ModifyDatetime"], c.Key));
            else
                return Reply.Ok(("DirectoryPath", path)).WithError(storage == null ? Refuse(40002, "no storage") : storage.NoSuchPath(path));
            return Reply.Ok(("DirectoryPath", path), ("ClipList", Wire.List(lines)));
        }

        /// <summary>One record per NAS share, numbered from 0.</summary>
        internal Reply GetNasTransferDestPathConfig()
        {
            List<ExternalMedium> nas = Media.Where(m => !m.IsUsb).ToList();
            return Reply.Ok(("ConfigList", Wire.List(nas.Select((m, i) => (object)NasConfigRecord(i, true, m.Name, "/" + m.RootDirectoryPath + "/")))));
        }

        /// <summary>Empty when the device has no system object to name its model.</summary>
        internal Reply GetCcuBasicConfig()
        {
            SystemSim system = Device.Find<SystemSim>();
            Dictionary<string, object> product = system == null ? null : (Dictionary<string, object>)system.Properties["Product"];
            return Reply.Ok(("CcuBasicConfigData", product == null ? "" : CcuBasicConfigRecord((string)product["ModelName"], (string)product["SerialNumber"], CcuNumber)));
        }

        /// <summary>Whether each USB slot and each of the first three NAS shares is mounted, with the shares' aliases.</summary>
        internal Reply GetWarning()
        {
            List<ExternalMedium> usb = Media.Where(m => m.IsUsb).ToList();
            List<ExternalMedium> nas = Media.Where(m => !m.IsUsb).ToList();
            Reply r = Reply.Ok();
            for (int i = 0; i < 2; i++)
                r.Fields["ExternalStorage" + (i + 1)] = i < usb.Count && usb[i].Mounted;
            for (int i = 0; i < 3; i++)
            {
                r.Fields["NasStorage" + (i + 1)] = i < nas.Count && nas[i].Mounted;
                r.Fields["NasAliasName" + (i + 1)] = i < nas.Count ? nas[i].Name : "";
            }
            return r;
        }

        internal Reply GetRemainingTime(List<string> objectIds)
        {
            StorageSim storage = Storage;
            if (storage == null)
                return Refuse(40002, "no storage");
            return Reply.Ok(("RemainingTime", Pws4000SeriesSim.MinutesLeft(storage, objectIds.Count)));
        }
    }
}
