/*
 * Stand-in for the native ms::ndcp::urmseries object (types, listener slots, requests) and the
 * simulated recorder block behind it: clip lists of its storage and of external directories, NAS
 * destinations, the CCU configuration text, storage warnings and the recording time left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>External directories and the clips (ClipInfo maps) in each.</summary>
        public Dictionary<string, List<Dictionary<string, object>>> ExternalDirectories { get; } = new Dictionary<string, List<Dictionary<string, object>>>();
        public List<string> NasDestinations { get; } = new List<string>();
        public string CcuBasicConfig { get; set; } = "";
        /// <summary>Warning flags: ExternalStorage1/2, NasStorage1/2/3; alias names NasAliasName1/2/3.</summary>
        public Dictionary<string, object> Warnings { get; } = new Dictionary<string, object>
        {
            { "ExternalStorage1", false }, { "ExternalStorage2", false }, { "NasStorage1", false }, { "NasStorage2", false }, { "NasStorage3", false },
            { "NasAliasName1", "" }, { "NasAliasName2", "" }, { "NasAliasName3", "" },
        };

        public UrmSeriesSim(string id) : base("UrmSeries", id, "0")
        {
        }

        internal Reply GetClipList(string path)
        {
            StorageSim storage = Device.Find<StorageSim>();
            IEnumerable<object> lines = storage == null ? Enumerable.Empty<object>() : storage.Clips.Values.Select(c => (object)Pws4000SeriesSim.ListingLine(c, "/"));
            return Reply.Ok(("ClipList", Wire.List(lines)));
        }

        internal Reply GetExternalClipList(string path)
        {
            List<Dictionary<string, object>> clips;
            if (!ExternalDirectories.TryGetValue(path, out clips))
                return Reply.Ok(("DirectoryPath", path)).WithError(Refuse(404, "no such directory: " + path));
            return Reply.Ok(("DirectoryPath", path), ("ClipList", Wire.List(clips.Select(c => (object)Pws4000SeriesSim.ListingLine(c, path.TrimEnd('/') + "/")))));
        }

        internal Reply GetNasTransferDestPathConfig()
        {
            return Reply.Ok(("ConfigList", Wire.List(NasDestinations)));
        }

        internal Reply GetCcuBasicConfig()
        {
            return Reply.Ok(("CcuBasicConfigData", CcuBasicConfig));
        }

        internal Reply GetWarning()
        {
            Reply r = Reply.Ok();
            foreach (var w in Warnings)
                r.Fields[w.Key] = w.Value;
            return r;
        }

        internal Reply GetRemainingTime(List<string> objectIds)
        {
            StorageSim storage = Device.Find<StorageSim>();
            if (storage == null)
                return Refuse(40002, "no storage");
            long bytesPerSecond = 200000L * 30 * Math.Max(1, objectIds.Count);
            return Reply.Ok(("RemainingTime", (long)storage.Properties["AvailableSize"] / bytesPerSecond));
        }
    }
}
