/*
 * Stand-in for the native ms::ndcp::pws4000series object (types, listener slots, requests) and the
 * simulated server block behind it: the clip list of its storage as directory-listing lines, and
 * the recording time left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ms.ndcp.sim;

namespace ms.ndcp.pws4000series
{
    public struct Object { internal ms.ndcp.Object @base; }

    internal struct ObjectListener
    {
        internal ms.ndcp.ObjectListener @base;
        internal const int OnGetClipListResponse = ms.ndcp.ObjectListener.FirstKindSlot, OnGetRemainingTimeResponse = OnGetClipListResponse + 1,
            VtableSize = OnGetClipListResponse + 2;
    }

    internal struct GetClipListResponse { internal ms.ndcp.Response @base; }
    internal struct GetRemainingTimeResponse { internal ms.ndcp.Response @base; }
}

internal unsafe partial class Module1
{
    internal static uint Pws4000SeriesGetClipList(ms.ndcp.pws4000series.Object* o) => Impl<SimObject>(o).Send(ms.ndcp.pws4000series.ObjectListener.OnGetClipListResponse, d => ((Pws4000SeriesSim)d).GetClipList());
    internal static uint Pws4000SeriesGetRemainingTime(ms.ndcp.pws4000series.Object* o, List<string> objectIds) => Impl<SimObject>(o).Send(ms.ndcp.pws4000series.ObjectListener.OnGetRemainingTimeResponse, d => ((Pws4000SeriesSim)d).GetRemainingTime(objectIds));
}

namespace ms.ndcp.sim
{
    public class Pws4000SeriesSim : DeviceObject
    {
        public Pws4000SeriesSim(string id) : base("PWS4000Series", id, "0")
        {
        }

        /// <summary>
        /// "ls -l" style line: mode, links, owner, group, size, month, day, time (the year for
        /// entries older than half a year), name.
        /// </summary>
        internal static string ListingLine(bool folder, long size, Dictionary<string, object> modified, string name)
        {
            Func<string, int> f = k => (int)(long)modified[k];
            DateTime m = new DateTime(f("Year"), f("Month"), f("Day"), f("Hour"), f("Minute"), 0);
            string timeOrYear = m > DateTime.Now.AddMonths(-6) ? "{1:HH:mm}" : "{1:yyyy}";
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{2}r--r-- 1 root root {0} {1:MMM} {1:%d} " + timeOrYear + " {3}",
                size, m, folder ? "drwx" : "-rw-", name);
        }

        /// <summary>The listing line of one clip, named as the storage names it, so the name is taken back.</summary>
        internal static string ListingLine(Dictionary<string, object> clip)
        {
            return ListingLine(false, (long)clip["FileSize"], (Dictionary<string, object>)clip["ModifyDatetime"], (string)clip["ClipName"]);
        }

        internal Reply GetClipList()
        {
            StorageSim storage = Device.Find<StorageSim>();
            IEnumerable<object> lines = storage == null ? Enumerable.Empty<object>() : storage.Clips.Values.Select(c => (object)ListingLine(c));
            return Reply.Ok(("ClipList", Wire.List(lines)));
        }

        /// <summary>Recording time left, in minutes (as the recording panels show it), on the storage the given ports record to.</summary>
        internal Reply GetRemainingTime(List<string> objectIds)
        {
            StorageSim storage = Device.Find<StorageSim>();
            if (storage == null)
                return Refuse(40002, "no storage");
            return Reply.Ok(("RemainingTime", MinutesLeft(storage, objectIds.Count)));
        }

        /// <summary>Minutes of recording that the storage's free space holds for the given number of ports.</summary>
        internal static long MinutesLeft(StorageSim storage, int ports)
        {
            long bytesPerSecond = 200000L * 30 * Math.Max(1, ports);
            return (long)storage.Properties["AvailableSize"] * 1024 / bytesPerSecond / 60;
        }
    }
}
