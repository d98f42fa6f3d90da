/*
 * Builds the transfer status entries for one server from its archive jobs and retrieve jobs and
 * passes them to OnTransferStatusListChanged. Archive jobs count when the location of their "src"
 * input equals the server's location name. Retrieve jobs are first filtered by template name and
 * count when their "dest" location matches. Each transfer in a job's XML properties whose Retried
 * flag is false becomes one entry, with the final argument true for archive and false for
 * retrieve.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml.Serialization;
using System.Linq;
using Ingest.Data;
using Ingest.MWA;
using Ingest.MWA.Data;
using Ingest.Properties;
using Utility;

namespace Ingest
{
	/// <summary>
	/// Class to Provide Ingest functionality.
	/// </summary>
	public partial class IngestManager : IDisposable
	{
		/// <summary>
		/// Collects the transfer status of the archive and retrieve jobs of a server and raises the status list changed notification.
		/// </summary>
		/// <param name="serverId">The server identifier.</param>
		/// <param name="archiveList">The archive job list.</param>
		/// <param name="list">The transfer job list.</param>
		/// <param name="serverFileList">The file list of each server.</param>
		private void NotifyTransferStatusList(int serverId, List<TransferJob> archiveList, TrasnferJobList list, Dictionary<int, List<string>> serverFileList)
		{
			List<TransferStatusChangedEventArgs> statusList = null;
			try
			{
				if (this.IsOutOfRange(serverId))
				{
					throw new ArgumentOutOfRangeException("serverId", "Non-existent ID has been selected");
				}

				string location;
				// The lock is held only while the location name is copied, not during the job
				// scans.
				lock (this.serverInfoListLock)
				{
					location = this.serverInfoList[serverId].LocationName;
				}

				Logger.WriteDebug("location: {0}", location);
				statusList = new List<TransferStatusChangedEventArgs>();

				foreach (var job in archiveList)
				{
					// First throws if a job has no "src" input, so one malformed job sends the
					// whole method into the catch.
					var source = job.InputDetailsList.First(x => x.Key == "src");
					if (MWA.Utils.GetLocationFromInputSource(source.Value) == location)
					{
						string fileName = MWA.Utils.GetFileNameFromInputSource(source.Value);
						TransferStatus jobStatus = MWA.Utils.ConvertTransferStatus(job.Status.Name, true);
						// bool.Parse throws on any Retried text other than true or false (in any
						// letter case), which also empties the result.
						foreach (var transfer in MWA.Utils.ToDataClassByXml<TransferJobDetail>(job.Properties.Default).Transfer.Where(x => !bool.Parse(x.Retried)))
						{
							TransferStatus status = MWA.Utils.ConvertTransferStatus(transfer.Status, jobStatus, true);
							statusList.Add(new TransferStatusChangedEventArgs(job.Id, status, serverId, fileName, transfer.CreateTime, transfer.EndTime, transfer.Dest, true));
						}
					}
				}

				var retrieveList = list.Models.Where(x => x.TemplateName == RetrieveJobTemplateNameCompareData.Value.ToString()).ToList();
				this.ingestServerList[serverId].GetClipListAsync(0);

				foreach (var job in retrieveList)
				{
					if (MWA.Utils.GetLocationFromInputSource(job.InputDetailsList.First(x => x.Key == "dest").Value) == location)
					{
						string sourceName = job.InputDetailsList.First(x => x.Key == "src").Value;
						TransferStatus jobStatus = MWA.Utils.ConvertTransferStatus(job.Status.Name, false);
						foreach (var transfer in MWA.Utils.ToDataClassByXml<TransferJobDetail>(job.Properties.Default).Transfer.Where(x => !bool.Parse(x.Retried)))
						{
							string destFileName = MWA.Utils.GetFileNameFromInputSource(transfer.Dest);
							TransferStatus status = MWA.Utils.ConvertTransferStatus(transfer.Status, jobStatus, false);
							// Prefers the name as it exists on the server, either the exact one or
							// a "Tmp_"-prefixed one. For example, dest "clip.mxf" matches the
							// entry "Tmp_clip.mxf", and the dest name is used if neither exists. A
							// missing serverId key throws.
							string serverFileName = serverFileList[serverId].FirstOrDefault(x => x == destFileName || x == "Tmp_" + destFileName);
							if (serverFileName == null)
							{
								serverFileName = destFileName;
							}

							statusList.Add(new TransferStatusChangedEventArgs(job.Id, status, serverId, sourceName, transfer.CreateTime, transfer.EndTime, serverFileName, false));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// On any failure listeners receive null rather than a partial list.
				statusList = null;
				this.WriteLogIgnore(ex);
			}

			// Raised outside the try, so it fires on both success and failure.
			this.OnTransferStatusListChanged(statusList, serverId);
		}
	}
}
