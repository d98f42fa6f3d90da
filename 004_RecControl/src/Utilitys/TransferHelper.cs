/*
 * Helpers for transfer jobs. They check file names by .mxf and .mov extension, pick a Temp folder
 * for intermediate files, and merge transfer status events into one status per file name.
 * MergeServerStatus and MergeMediaStatus walk the events in list order and keep a precedence, so
 * that a later, weaker event does not overwrite a stronger status for the same file.
 * MergeServerStatus also records error end times and the create times of other events through the
 * two Update helpers. It then applies an error only when the error is no older than the latest
 * other activity. Server and local events are keyed by different name fields, and the two merges
 * swap which field each side uses.
 */
using Ingest.MWA;
using RecControl.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Utility;
using TransferStatus = RecControl.ViewModels.TransferStatus;

namespace RecControl.Utilitys
{
    public static class TransferHelper
    {
        /// <summary>
        /// Both patterns match only at the end of the name and ignore case, so clip.MXF matches and
        /// clip.mxf.bak does not.
        /// </summary>
        private static readonly Regex ExtractMxfFileRegex = new Regex(@"\.mxf$", RegexOptions.IgnoreCase);
        private static readonly Regex ExtractMovFileRegex = new Regex(@"\.mov$", RegexOptions.IgnoreCase);
        private static readonly string TempFolderName = "Temp";
        /// <summary>
        /// A backslash separator gives Windows-style paths such as C:\Temp\.
        /// </summary>
        private static readonly string Separator = "\\";

        /// <summary>
        /// NG_MOV_ONLY means every name ended in .mov. NG_MOV_AND_MXF covers every other list that
        /// is not purely .mxf.
        /// </summary>
        public enum CheckResult
        {
            OK = 0,
            NG_MOV_ONLY = 1,
            NG_MOV_AND_MXF = 2,
        }

        /// <summary>
        /// Only 1GbE transfers are restricted. An empty list matches an empty movList count of 0,
        /// so it returns NG_MOV_ONLY. A list of only .mxf names is OK, and any other mix, including
        /// names with neither extension, gives NG_MOV_AND_MXF.
        /// </summary>
        public static CheckResult CheckRegsiterTransferJob(bool isTransferringBy1GbE, List<string> input)
        {
            if (!isTransferringBy1GbE)
            {
                return CheckResult.OK;
            }
            List<string> movList = input.Where(x => ExtractMovFileRegex.IsMatch(x)).ToList();
            if (input.Count == movList.Count)
            {
                return CheckResult.NG_MOV_ONLY;
            }
            else
            {
                List<string> mxfList = input.Where(x => ExtractMxfFileRegex.IsMatch(x)).ToList();
                if (input.Count == mxfList.Count)
                {
                    return CheckResult.OK;
                }
                return CheckResult.NG_MOV_AND_MXF;
            }
        }

        public static List<string> ExtractMxfFiles(List<string> input)
        {
            return input.Where(x => ExtractMxfFileRegex.IsMatch(x)).ToList();
        }

        /// <summary>
        /// True when at least one name ends in .mxf; an empty list gives false.
        /// </summary>
        public static bool CheckContainMxfFile(List<string> input)
        {
            bool result = false;
            List<string> mxfList = input.Where(x => ExtractMxfFileRegex.IsMatch(x)).ToList();
            if (mxfList.Count != 0)
            {
                result = true;

            }
            return result;
        }
        /// <summary>
        /// True when at least one name ends in .mov; an empty list gives false.
        /// </summary>
        public static bool CheckContainMovFile(List<string> input)
        {
            bool result = false;
            List<string> mxfList = input.Where(x => ExtractMovFileRegex.IsMatch(x)).ToList();
            if (mxfList.Count != 0)
            {
                result = true;

            }
            return result;
        }

        public static bool CheckMovFile(string fileName)
        {
            return ExtractMovFileRegex.IsMatch(fileName);
        }
        /// <summary>
        /// Returns a Temp folder on the system drive. When srcPath is on another drive, it instead
        /// uses the first ready fixed drive other than the system drive, in name order, which may
        /// be the source drive itself. For example, source D:\clip.mxf with fixed drives C:, D: and
        /// E: gives D:\Temp\.
        /// </summary>
        public static string GetIntermediateFilePath(string srcPath)
        {
            string retPath = string.Empty;
            try
            {
                // SystemDrive has no trailing separator, so one is appended to match the form that
                // GetPathRoot and DriveInfo.Name return.
                string systemDrive = Environment.GetEnvironmentVariable("SystemDrive") + Separator;
                retPath = systemDrive + TempFolderName + Separator;

                if (systemDrive != System.IO.Path.GetPathRoot(srcPath))
                {
                    var candidate = System.IO.DriveInfo.GetDrives().ToList()
                        .Where(x => Utils.GetDriveType(x) == System.IO.DriveType.Fixed && x.IsReady && x.Name != systemDrive)
                            .OrderBy(x => x.Name).FirstOrDefault();

                    if (candidate != null)
                    {
                        retPath = candidate.Name + TempFolderName + Separator;
                    }
                }

                // The folder is created if absent, so callers can write into it directly on
                // success.
                if (!System.IO.Directory.Exists(retPath))
                {
                    System.IO.Directory.CreateDirectory(retPath);
                }
            }
            catch (Exception e)
            {
                // After an exception the path built so far is returned. It may be empty, or it may
                // name a folder that was not created.
                Utility.Logger.WriteWarn("Get intermediate file path failed. message={0}", e.Message);
            }

            return retPath;
        }

        /// <summary>
        /// Two passes build one status per file. In the first pass, Cancelling overrides anything,
        /// Transferring is not replaced by Waiting or None, and Waiting is not replaced by None;
        /// errors are only collected with their latest end time. In the second pass an error wins
        /// when the file has no other status, or when its end time is at or after the latest create
        /// time of the other events. So end 100 against create 90 shows an error, and against
        /// create 120 it keeps the other status.
        /// </summary>
        public static Dictionary<string, TransferStatus> MergeServerStatus(List<TransferStatusChangedEventArgs> statusList)
        {
            var ret = new Dictionary<string, TransferStatus>();
            // Per file: the latest error end time, and whether that error came from the server
            // side.
            var errorEndTimes = new Dictionary<string, Tuple<long, bool>>();
            // Per file: the latest create time among non-error events that set a status.
            var otherCreateTimes = new Dictionary<string, long>();

            statusList.ForEach(o =>
            {
                TransferStatus currentStatus = TransferStatus.None;
                // Server events are keyed by FileName. Local events count only when they carry a
                // DestFileName, which then becomes the key.
                if (o.FromServer) // Server from
                {
                    // currentStatus stays None when the file has no entry yet.
                    ret.TryGetValue(o.FileName, out currentStatus);

                    // Flags are tested in priority order, so an event with both Error and
                    // InProgress set is treated only as an error.
                    if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Error))
                    {
                        UpdateEndTimeIfNeeded(errorEndTimes, o);
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Cancelling))
                    {
                        ret[o.FileName] = TransferStatus.Cancelling;
                        UpdateCreateTimeIfNeeded(otherCreateTimes, o);
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.InProgress))
                    {
                        if (currentStatus != TransferStatus.Cancelling)
                        {
                            ret[o.FileName] = TransferStatus.Transferring;
                            UpdateCreateTimeIfNeeded(otherCreateTimes, o);
                        }
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Queued) || o.Status.HasFlag(Ingest.MWA.TransferStatus.Ready))
                    {
                        if (currentStatus != TransferStatus.Cancelling && currentStatus != TransferStatus.Transferring)
                        {
                            ret[o.FileName] = TransferStatus.Waiting;
                            UpdateCreateTimeIfNeeded(otherCreateTimes, o);
                        }
                    }
                    else // None
                    {
                        if (currentStatus != TransferStatus.Cancelling && currentStatus != TransferStatus.Transferring && currentStatus != TransferStatus.Waiting)
                        {
                            ret[o.FileName] = TransferStatus.None;
                            UpdateCreateTimeIfNeeded(otherCreateTimes, o);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(o.DestFileName)) // Local From
                {
                    ret.TryGetValue(o.DestFileName, out currentStatus);
                    // The local side has no Queued or Ready branch, so those flags fall into the
                    // last case. There, None does not override any cancelling, running or waiting
                    // status from either side.
                    if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Error_Retrieve))
                    {
                        UpdateEndTimeIfNeeded(errorEndTimes, o, false);
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Cancelling_Retrieve))
                    {
                        ret[o.DestFileName] = TransferStatus.Cancelling_Retrieve;
                        UpdateCreateTimeIfNeeded(otherCreateTimes, o, false);
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.InProgress_Retrieve))
                    {
                        if (currentStatus != TransferStatus.Cancelling_Retrieve)
                        {
                            ret[o.DestFileName] = TransferStatus.Retrieving;
                            UpdateCreateTimeIfNeeded(otherCreateTimes, o, false);
                        }
                    }
                    else // None
                    {
                        if (currentStatus != TransferStatus.Cancelling
                            && currentStatus != TransferStatus.Cancelling_Retrieve
                            && currentStatus != TransferStatus.Transferring
                            && currentStatus != TransferStatus.Retrieving
                            && currentStatus != TransferStatus.Waiting)
                        {
                            ret[o.DestFileName] = TransferStatus.None;
                            UpdateCreateTimeIfNeeded(otherCreateTimes, o, false);
                        }
                    }
                }

            });
            errorEndTimes.Foreach(e =>
            {
                bool merged = false;
                string fileName = e.Key;
                long endTime = e.Value.Item1;
                bool fromServer = e.Value.Item2;
                if (!ret.ContainsKey(fileName)) //  If Transfer status does not exist, Merge End time to Transfer status without compare
                {
                    merged = true;
                }
                else
                {
                    long createTime;
                    // An error that ended before the latest other activity started is treated as
                    // superseded, and the first-pass status stays.
                    if (otherCreateTimes.TryGetValue(fileName, out createTime) && endTime >= createTime)
                    {
                        merged = true;
                    }
                }

                if (merged)
                {
                    // The error kind follows the side recorded with the end time.
                    ret[fileName] = fromServer ? TransferStatus.Error : TransferStatus.Error_Retrieve;
                }
            });
            return ret;
        }

        /// <summary>
        /// Uses the same precedence as MergeServerStatus, but an error is written at once and
        /// overrides what is there. A later event can still replace it, so Error then InProgress
        /// leaves Transferring. Server events are keyed by DestFileName and local events by
        /// FileName, and a local Error_Retrieve is shown as Error.
        /// </summary>
        public static Dictionary<string, TransferStatus> MergeMediaStatus(List<TransferStatusChangedEventArgs> statusList)
        {
            var ret = new Dictionary<string, TransferStatus>();

            statusList.ForEach(o =>
            {
                TransferStatus currentStatus = TransferStatus.None;
                if (o.FromServer) // FromServer
                {
                    ret.TryGetValue(o.DestFileName, out currentStatus);
                    if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Error))
                    {
                        ret[o.DestFileName] = TransferStatus.Error;
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Cancelling))
                    {
                        ret[o.DestFileName] = TransferStatus.Cancelling;
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.InProgress))
                    {
                        if (currentStatus != TransferStatus.Cancelling)
                        {
                            ret[o.DestFileName] = TransferStatus.Transferring;
                        }
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Queued) || o.Status.HasFlag(Ingest.MWA.TransferStatus.Ready))
                    {
                        if (currentStatus != TransferStatus.Cancelling && currentStatus != TransferStatus.Transferring)
                        {
                            ret[o.DestFileName] = TransferStatus.Waiting;
                        }
                    }
                    else // None
                    {
                        if (currentStatus != TransferStatus.Cancelling && currentStatus != TransferStatus.Transferring && currentStatus != TransferStatus.Waiting)
                        {
                            ret[o.DestFileName] = TransferStatus.None;
                        }
                    }
                }
                else // FromLocal
                {
                    ret.TryGetValue(o.FileName, out currentStatus);
                    if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Error_Retrieve))
                    {
                        ret[o.FileName] = TransferStatus.Error;
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Cancelling_Retrieve))
                    {
                        ret[o.FileName] = TransferStatus.Cancelling_Retrieve;
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.InProgress_Retrieve))
                    {
                        if (currentStatus != TransferStatus.Cancelling_Retrieve)
                        {
                            ret[o.FileName] = TransferStatus.Retrieving;
                        }
                    }
                    else if (o.Status.HasFlag(Ingest.MWA.TransferStatus.Queued) || o.Status.HasFlag(Ingest.MWA.TransferStatus.Ready))
                    {
                        // Local Queued or Ready gives Waiting unless a retrieve is already
                        // cancelling or running.
                        if (currentStatus != TransferStatus.Cancelling_Retrieve && currentStatus != TransferStatus.Retrieving)
                        {
                            ret[o.FileName] = TransferStatus.Waiting;
                        }
                    }
                    else // None
                    {
                        if (currentStatus != TransferStatus.Cancelling_Retrieve
                            && currentStatus != TransferStatus.Retrieving
                            && currentStatus != TransferStatus.Waiting)
                        {
                            ret[o.FileName] = TransferStatus.None;
                        }
                    }
                }
            });
            return ret;
        }

        /// <summary>
        /// Keeps the largest end time per key and replaces an entry only when the new end time is
        /// strictly later, so equal times keep the first entry and its side flag. The key is
        /// FileName when fromServer is true and DestFileName otherwise.
        /// </summary>
        public static void UpdateEndTimeIfNeeded(Dictionary<string, Tuple<long, bool>> endTimes, TransferStatusChangedEventArgs arg, bool fromServer = true)
        {
            bool needUpdate = false;
            if (fromServer)
            {
                if (!endTimes.ContainsKey(arg.FileName))
                {
                    needUpdate = true;
                }
                else if (endTimes[arg.FileName].Item1 < arg.EndTime) // need update
                {
                    needUpdate = true;
                }
                if (needUpdate)
                {
                    Tuple<long, bool> endTimeFromServer = Tuple.Create(arg.EndTime, fromServer);
                    endTimes[arg.FileName] = endTimeFromServer;
                }
            }
            else
            {
                if (!endTimes.ContainsKey(arg.DestFileName))
                {
                    needUpdate = true;
                }
                else if (endTimes[arg.DestFileName].Item1 < arg.EndTime) // need update
                {
                    needUpdate = true;
                }
                if (needUpdate)
                {
                    Tuple<long, bool> endTimeFromServer = Tuple.Create(arg.EndTime, fromServer);
                    endTimes[arg.DestFileName] = endTimeFromServer;
                }
            }
        }

        /// <summary>
        /// Keeps the largest create time per key, using FileName when fromServer is true and
        /// DestFileName otherwise. The first value seen for a key is always stored.
        /// </summary>
        public static void UpdateCreateTimeIfNeeded(Dictionary<string, long> createTimes, TransferStatusChangedEventArgs arg, bool fromServer = true)
        {
            bool needUpdate = false;

            if (fromServer)
            {
                if (!createTimes.ContainsKey(arg.FileName))
                {
                    needUpdate = true;
                }
                else if (createTimes[arg.FileName] < arg.CreateTime) // need update
                {
                    needUpdate = true;
                }

                if (needUpdate)
                {
                    createTimes[arg.FileName] = arg.CreateTime;
                }
            }
            else
            {
                if (!createTimes.ContainsKey(arg.DestFileName))
                {
                    needUpdate = true;
                }
                else if (createTimes[arg.DestFileName] < arg.CreateTime) // need update
                {
                    needUpdate = true;
                }

                if (needUpdate)
                {
                    createTimes[arg.DestFileName] = arg.CreateTime;
                }
            }
        }
    }
}
