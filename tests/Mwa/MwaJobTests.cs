/*
 * Drives IngestManager against an MWA server that the test starts on a loopback port, reached
 * through the process-wide MWA_BASE_URI variable. Most tests start MWA, start a manager, register
 * a server and then check the result through a second, freshly initialized manager. That way
 * values are read back from MWA rather than from the first manager's cache. Many IngestManager
 * calls report only through events, so each test subscribes with Next before making the call and
 * awaits the task afterwards. States that MWA reaches over time are awaited with Eventually. A
 * short stepMilliseconds lets jobs finish within a test, and a very long one keeps them where they
 * are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using Ingest.MWA;
using MwaStandIn;
using Xunit;

namespace RecControl.Tests.Mwa
{
    /// <summary>
    /// The MWA jobs of IngestManager, against the MWA stand-in on a free loopback port.
    /// One class, so the tests (which set the process-wide MWA_BASE_URI) never run at once.
    /// </summary>
    [Collection(IngestHarness.Collection)]
    public class MwaJobTests : IngestHarness
    {
        [Fact]
        public async Task Startup_ProbesMwaAndRaisesInitlizeCompletedWithItsServers()
        {
            StartMwa();
            var first = await StartManager();
            var registered = await Register(first, "REC-1", ServerModel.PWS4400);

            var manager = NewManager();
            // DeleteAllTransferJobAsync serves as the startup probe here: it returns true when MWA
            // answers, against the false returned in the test that starts no MWA.
            Assert.True(await manager.DeleteAllTransferJobAsync());
            var servers = await Initialize(manager);

            // The gateway providers are not servers.
            Assert.Equal(new[] { "REC-1" }, servers.Select(x => x.Name));
            Assert.Equal(registered.ProviderId, servers[0].ProviderId);
        }

        [Fact]
        public async Task Startup_WithoutMwa_ProbeReportsFailure()
        {
            // No MWA is started, so the base address points at a free loopback port with nothing
            // listening.
            Environment.SetEnvironmentVariable("MWA_BASE_URI", string.Format("http://127.0.0.1:{0}/", FreePort()));
            var manager = NewManager();

            Assert.False(await manager.DeleteAllTransferJobAsync());
        }

        [Theory]
        [InlineData(ServerModel.PWS4500)]
        [InlineData(ServerModel.BPU4800)]
        [InlineData(ServerModel.HDCU5000)]
        public async Task Server_RegisterUpdateDelete_ReadBackByANewManager(ServerModel model)
        {
            StartMwa();
            var manager = await StartManager();
            var registered = await Register(manager, "CAM-1", model);

            // A new manager has no cached servers, so what Initialize returns was read back from
            // MWA.
            var read = (await Initialize(NewManager())).Single();
            Assert.Equal(model, read.ServerModel);
            Assert.Equal(registered.LocationId, read.LocationId);
            Assert.Equal(registered.SessionId, read.SessionId);
            Assert.Equal("127.0.0.1", read.TransferConnectionInfo.Host);
            // Each recording port of the model has one naming-rule entry, so their count equals
            // the model's MaxRecPortCount.
            Assert.Equal(registered.ServerDefine.MaxRecPortCount, read.NameRuleInfoDictionary.Count);

            read.Name = "CAM-2";
            var updater = await StartManager();
            // The handler is attached before the update starts, so a completion raised quickly is
            // not missed.
            var updated = Next<Ingest.MWA.ServerInfoEventArgs>(h => updater.UpdateServerInfoCompleted += h);
            await updater.UpdateServerInfoAsync(read);
            await updated;
            var reread = (await Initialize(NewManager())).Single();
            Assert.Equal("CAM-2", reread.Name);
            Assert.Equal(model, reread.ServerModel);

            var deleter = await StartManager();
            var deleted = Next<Ingest.MWA.ServerInfoEventArgs>(h => deleter.DeleteServerInfoCompleted += h);
            // The delete is not awaited; its end is seen only through DeleteServerInfoCompleted.
            deleter.DeleteServerInfoAsync(deleter.GetCachedServerInfoList().Single());
            await deleted;
            Assert.Empty(await Initialize(NewManager()));
        }

        [Fact]
        public async Task PortSettings_SavedAndReadBack()
        {
            StartMwa();
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);

            server.NamingRuleType = NamingRuleType.Custom;
            // Only port 2 is changed, so port 1 can show further down that the other ports keep
            // their defaults.
            server.NameRuleInfoDictionary[2] = new NameRuleInfo("Z9", CameraPosition.R, 12, 345);
            server.CustomNameRuleInfoDictionary[2] = new CustomNameRuleInfo("%CamID%_%Reel%");
            server.TransferInfoDictionary[2] = new TransferInfo(true, "/main", "/main-backup", "/sub", "");
            server.PortCommonInfoDictionary[2] = new PortCommonInfo(true);
            // Saving port settings is observed through GetSingleServerInfoCompleted, not through
            // an update event.
            var saved = Next<Ingest.MWA.ServerInfoEventArgs>(h => manager.GetSingleServerInfoCompleted += h);
            manager.UpdateServerInfoPortSettingAsync(server);
            await saved;

            var read = (await Initialize(NewManager())).Single();
            Assert.Equal(NamingRuleType.Custom, read.NamingRuleType);
            var rule = read.NameRuleInfoDictionary[2];
            Assert.Equal(("Z9", CameraPosition.R, 12, 345), (rule.CameraId, rule.CameraPosition, rule.ReelNo, rule.ShotNo));
            Assert.Equal("%CamID%_%Reel%", read.CustomNameRuleInfoDictionary[2].RuleExpression);
            var transfer = read.TransferInfoDictionary[2];
            Assert.Equal((true, "/main", "/main-backup", "/sub", ""),
                (transfer.AutoTransfer, transfer.MainDestination, transfer.MainBackupDestination, transfer.SubDestination, transfer.SubBackupDestination));
            Assert.True(read.PortCommonInfoDictionary[2].IsFavorite);
            Assert.False(read.TransferInfoDictionary[1].AutoTransfer);
        }

        [Fact]
        public async Task TransferJob_ListedAndReportedUntilCompleted()
        {
            // A 300 ms step lets the job run to completion within the test's wait.
            StartMwa(stepMilliseconds: 300);
            int pagePort = FreePort();
            // The device page runs on its own free port and is given to the server as its
            // host:port address.
            owned.Add(DevicePage.Start(pagePort, "PWS-4400"));
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400, "127.0.0.1:" + pagePort);
            // The status list is asked for the connected servers only.
            var connected = Next<Ingest.Device.ServerInfoEventArgs>(h => manager.ConnectCompleted += h);
            manager.ConnectAsync(server.ServerId);
            await connected;

            var id = await RegisterTransferJob(manager, server, "clip001.mxf");
            // Each job is registered with a main and a backup destination, so one job id is
            // expected twice, once per destination.
            var listed = manager.GetTransferJobList(server.ServerId, TransferStatus.Queued, TransferStatus.InProgress, TransferStatus.Completed);
            Assert.Equal(new[] { "/dst/clip001.mxf", "/backup/clip001.mxf" }, listed.Where(x => x.Id == id).Select(x => x.InputDest));

            var statuses = new List<TransferStatusChangedEventArgs>();
            // The event can come on another thread, so the shared list is locked; a null status
            // list counts as empty.
            manager.TransferStatusListChanged += (s, e) => { lock (statuses) statuses.AddRange(e.TransferStatusList ?? new List<TransferStatusChangedEventArgs>()); };
            await Eventually(() =>
            {
                // Each pass of Eventually asks again for the status of the connected server, with
                // an empty file list for it.
                manager.GetTransferStatusListAsync(new List<int> { server.ServerId }, TransferStatus.None,
                    new Dictionary<int, List<string>> { { server.ServerId, new List<string>() } });
                // Two Completed entries are awaited, one for each destination of the job.
                lock (statuses) return statuses.Count(x => x.JobId == id && x.Status == TransferStatus.Completed) == 2;
            });
            lock (statuses)
            {
                var done = statuses.Where(x => x.JobId == id && x.Status == TransferStatus.Completed).ToList();
                Assert.All(done, x => Assert.Equal("clip001.mxf", x.FileName));
                // CreateTime must be set, that is above zero, and the end may not come before it.
                Assert.All(done, x => Assert.True(x.EndTime >= x.CreateTime && x.CreateTime > 0));
            }
        }

        [Fact]
        public async Task TransferJob_CancelledWhileQueuedByFileName()
        {
            // A 600000 ms step keeps both jobs queued, so the cancel finds clip002 still waiting.
            StartMwa(stepMilliseconds: 600000);
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);
            var keep = await RegisterTransferJob(manager, server, "clip001.mxf");
            var cancel = await RegisterTransferJob(manager, server, "clip002.mxf");

            // As the server list's transfer stop does for a clip it shows as waiting.
            manager.CancelTransferJobAsync(server.ServerId, "clip002.mxf", "Waiting");

            await Eventually(() => manager.GetTransferJobList(server.ServerId, TransferStatus.Cancelled).Any(x => x.Id == cancel));
            // The job of clip001 must not be touched by a cancel given for clip002.
            Assert.All(manager.GetTransferJobList().Where(x => x.Id == keep), x => Assert.Equal(TransferStatus.Queued, x.Status));
        }

        [Fact]
        public async Task TransferJob_RetryMarksTheFailedJobAndRegistersANewOne()
        {
            // With the long step the job does not fail on its own; the failure comes only from
            // MwaFails.
            var mwa = StartMwa(stepMilliseconds: 600000);
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);
            var failed = await RegisterTransferJob(manager, server, "clip001.mxf");
            await MwaFails(mwa, failed);
            // The error shows on both destination entries of the job.
            Assert.Equal(2, manager.GetTransferJobList(server.ServerId, TransferStatus.Error).Count(x => x.Id == failed));

            // With retry set, a new job is registered for the same file, under a new id.
            var retried = await RegisterTransferJob(manager, server, "clip001.mxf", retry: true);

            Assert.NotEqual(failed, retried);
            // The failed job leaves the list some time after the retry, so this is polled.
            await Eventually(() => !manager.GetTransferJobList().Any(x => x.Id == failed));
            Assert.Equal(2, manager.GetTransferJobList(server.ServerId, TransferStatus.Queued).Count(x => x.Id == retried));
        }

        [Fact]
        public async Task DeleteAll_RemovesFinishedJobsOnly()
        {
            StartMwa(stepMilliseconds: 600000);
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);
            var queued = await RegisterTransferJob(manager, server, "clip001.mxf");
            var cancelled = await RegisterTransferJob(manager, server, "clip002.mxf");
            // This overload cancels by job id, unlike the cancel by file name in the test above.
            manager.CancelTransferJobAsync(cancelled);
            await Eventually(() => manager.GetTransferJobList().Any(x => x.Id == cancelled && x.Status == TransferStatus.Cancelled));

            Assert.True(await manager.DeleteAllTransferJobAsync());

            // Distinct folds the two destination entries of the queued job into one id; the
            // cancelled job is gone.
            Assert.Equal(new[] { queued }, manager.GetTransferJobList().Select(x => x.Id).Distinct());
        }

        [Fact]
        public async Task RetrieveJob_RegisteredForTheServerAndCompleted()
        {
            StartMwa(stepMilliseconds: 300);
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);

            var registered = Next<RegisterTransferJobListCompletedEventArgs>(h => manager.RegisterTransferJobListCompleted += h);
            manager.RegisterRetrieveJobAsync(server.ServerId, new List<string> { "clip009.mxf" }, "/archive", tmpPath: "/tmp/work");
            // Retrieve job ids come back keyed by file name, as they do for transfer jobs.
            var id = (await registered).IdList["clip009.mxf"];

            await Eventually(() => manager.GetTransferJobList(server.ServerId, TransferStatus.Completed).Any(x => x.Id == id));
            var job = manager.GetTransferJobList().Single(x => x.Id == id);
            // The source is the given folder joined with the file name: /archive plus clip009.mxf.
            Assert.Equal("/archive/clip009.mxf", job.Src);
        }

        [Fact]
        public void TransferJobInfo_WithoutCreateTime_IsBuiltWithTheBasisTime()
        {
            var transfer = new Ingest.MWA.Data.TransferJobDetailTransfer("mwa://REC-1/clip001.mxf", "/dst");
            // An empty CreateTime is expected to give the Unix epoch; the check goes through
            // ToUniversalTime so the kind of the stored time does not matter.
            transfer.CreateTime = "";

            var info = new TransferJobInfo(null, "job-1", TransferStatus.Queued, transfer, 0, "/dst", "template");

            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), info.CreateTime.ToUniversalTime());
        }

        [Fact]
        public async Task TransferStatusList_ServerMissingFromTheFileList_StillReportsAllChanged()
        {
            StartMwa();
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);
            await RegisterTransferJob(manager, server, "clip001.mxf");

            var all = Next<EventArgs>(h => manager.AllTransferStatusListChanged += h);
            // The file-list dictionary has no entry for the server, and the test needs only
            // AllTransferStatusListChanged to be raised anyway.
            manager.GetTransferStatusListAsync(new List<int> { server.ServerId }, TransferStatus.None, new Dictionary<int, List<string>>());
            await all;
        }

        [Fact]
        public async Task Refresh_ServerRegisteredElsewhere_DoesNotThrow()
        {
            StartMwa();
            var manager = await StartManager();
            await Register(manager, "REC-1", ServerModel.PWS4400);
            // REC-2 is registered by another manager, so the first manager's refresh meets a
            // server it never cached.
            await Register(await StartManager(), "REC-2", ServerModel.PWS4500);

            var refreshed = await manager.GetServerInfoAsync();
            // The refresh returns only the manager's own server and is expected not to throw.
            Assert.Equal(new[] { "REC-1" }, refreshed.Select(x => x.Name));
        }

        [Fact]
        public async Task Startup_OldServerWithAMissingPort_IsMigratedAndSaved()
        {
            StartMwa();
            var manager = await StartManager();
            var server = await Register(manager, "REC-1", ServerModel.PWS4400);
            // Removing port 8 from both dictionaries and saving leaves a stored server with a port
            // missing.
            server.NameRuleInfoDictionary.Remove(8);
            server.TransferInfoDictionary.Remove(8);
            var saved = Next<Ingest.MWA.ServerInfoEventArgs>(h => manager.GetSingleServerInfoCompleted += h);
            manager.UpdateServerInfoPortSettingAsync(server);
            await saved;

            var read = (await Initialize(NewManager())).Single();
            // Startup of a new manager is expected to add the missing port back, giving eight
            // entries again.
            Assert.Equal(8, read.NameRuleInfoDictionary.Count);
        }

        [Fact]
        public async Task Startup_ServerWhoseLocationIsGone_LaterServersStillLoad()
        {
            StartMwa();
            var manager = await StartManager();
            var lost = await Register(manager, "REC-1", ServerModel.PWS4400);
            await Register(manager, "REC-2", ServerModel.PWS4500, "127.0.0.5", "127.0.0.5");
            using (var http = new HttpClient())
                await http.DeleteAsync(Environment.GetEnvironmentVariable("MWA_BASE_URI") + "locations/" + lost.LocationId);

            var servers = await Initialize(NewManager());
            // REC-1 is skipped, and loading goes on to REC-2.
            Assert.Equal(new[] { ("REC-2", ServerModel.PWS4500) }, servers.Select(x => (x.Name, x.ServerModel)));
        }

        [Theory]
        [InlineData("clip001", "/dst/clip001")]
        [InlineData("CON", "/dst/_CON")]
        public void TransferBody_NameWithoutExtension_IsBuilt(string name, string dest)
        {
            var body = new TransferJobManager("http://127.0.0.1:1/").CreateInputBody("REC-1", name, "/dst");
            // CON, a reserved device name on Windows, is expected with an underscore in front; an
            // ordinary name is only joined to /dst.
            Assert.Contains("<string>" + dest + "</string>", body);
        }

        // ---- helpers ----

        static async Task<string> RegisterTransferJob(IngestManager manager, ServerInfo server, string file, bool retry = false)
        {
            // Subscribing before the registration call keeps a quick completion from being missed;
            // the returned id is looked up by file name.
            var registered = Next<RegisterTransferJobListCompletedEventArgs>(h => manager.RegisterTransferJobListCompleted += h);
            // Every job made here has /dst as its main destination and /backup as its backup,
            // which is why listings show each job twice.
            manager.RegisterTransferJobAsync(server.ServerId, file, "/dst", "/backup", retry);
            return (await registered).IdList[file];
        }

        /// <summary>The copy fails on the MWA side: MWA records the error on the job.</summary>
        static async Task MwaFails(MwaServer mwa, string jobId)
        {
            using (var http = new HttpClient())
            {
                // The PUT goes to the job's activity instance with the REQUEST_ERROR_UPDATE
                // operation and an errorCode key/value pair in the body.
                var url = string.Format("http://127.0.0.1:{0}/activity-instances/{1}?operation=REQUEST_ERROR_UPDATE", mwa.Port, jobId);
                // EnsureSuccessStatusCode makes the test fail at once if MWA refuses the update.
                var body = new StringContent("[{\"key\":\"errorCode\",\"value\":\"MWARC.00001102\"}]");
                (await http.PutAsync(url, body)).EnsureSuccessStatusCode();
            }
        }
    }
}
