/*
 * Builds device records from TransferJob values and NAS settings with the device sim in
 * ms.ndcp.sim, then checks what JobDataInfo and UrmNasConfigInfo read back from them. Job gives
 * one fully filled job, and each test changes a field or two before calling Record. EpochMs turns
 * a DateTime into the epoch-millisecond text that the parsed times are compared with.
 */
using System;
using Ingest.Data;
using ms.ndcp.sim;
using Xunit;

namespace RecControl.Tests.IngestRules
{
    /// <summary>
    /// The hex records a recorder device sends (transfer jobs, NAS
    /// destinations), made by the NDCP stand-in and read by Ingest's parsers.
    /// </summary>
    public class DeviceRecordTests
    {
        static string EpochMs(DateTime local)
        {
            // The DateTime values built by Job have Unspecified kind, which the DateTimeOffset
            // constructor treats as local time, so the expected milliseconds follow the time zone
            // of the machine running the tests.
            return new DateTimeOffset(local).ToUnixTimeMilliseconds().ToString();
        }

        static TransferJob Job(string status)
        {
            // TotalSize 0x0102030405 is 4328719365, above the 32-bit range, so the parsed size
            // must keep all 64 bits; TransferredSize 0x0100 is the 256 that the running-job test
            // expects.
            return new TransferJob
            {
                JobId = "0f8fad5b-d9cb-469f-a165-70867728950e",
                FileName = "A001C002.mxf",
                PhysicalFilePath = "/HKCU-REC55/NAS1//A001C002.mxf",
                Status = status,
                TotalSize = 0x0102030405L,
                TransferredSize = 0x0100L,
                Requested = new DateTime(2024, 5, 6, 7, 8, 9),
                Updated = new DateTime(2024, 5, 6, 7, 9, 0),
                Started = new DateTime(2024, 5, 6, 7, 8, 10),
                Ended = new DateTime(2024, 5, 6, 7, 8, 59),
                ErrorMessage = "disk full",
            };
        }

        [Fact]
        public void CompletedJob_Parsed()
        {
            var info = new JobDataInfo(Job("COMPLETED").Record());

            Assert.Equal("0f8fad5b-d9cb-469f-a165-70867728950e", info.JobId);
            Assert.Equal("A001C002.mxf", info.FileNameOnlyName);
            // The record's path has a leading segment and a doubled slash, and the parser is
            // expected to drop the segment and collapse the slashes.
            Assert.Equal("NAS1/A001C002.mxf", info.FileNameWithFullPath);
            Assert.Equal("COMPLETED", info.JobStatus);
            Assert.Equal(0x0102030405L.ToString(), info.TotalTransferSize);
            // A completed job counts as fully transferred.
            Assert.Equal(info.TotalTransferSize, info.TransferedSize);
            Assert.Equal(EpochMs(new DateTime(2024, 5, 6, 7, 8, 9)), info.RequestReceivedTime);
            Assert.Equal(EpochMs(new DateTime(2024, 5, 6, 7, 9, 0)), info.JobStatusUpdateTime);
            Assert.Equal(EpochMs(new DateTime(2024, 5, 6, 7, 8, 10)), info.TransferStartTime);
            Assert.Equal(EpochMs(new DateTime(2024, 5, 6, 7, 8, 59)), info.TransferEndTime);
            Assert.Equal("disk full", info.ErrorMessage);
        }

        [Fact]
        public void RunningJob_KeepsItsOwnSizeAndHasNoEndTime()
        {
            var job = Job("IN_PROGRESS");
            // Clearing Started makes the record carry no start time, which is expected to read
            // back as an empty string.
            job.Started = null;
            var info = new JobDataInfo(job.Record());

            Assert.Equal("IN_PROGRESS", info.JobStatus);
            // With a status other than COMPLETED, the transferred size stays the job's own 0x0100,
            // written in decimal.
            Assert.Equal("256", info.TransferedSize);
            Assert.Equal("", info.TransferStartTime);
            // Ended is still set from Job, yet a job in progress is expected to report no end
            // time.
            Assert.Equal("", info.TransferEndTime);
        }

        [Theory]
        [InlineData("READY")]
        [InlineData("CANCELLING")]
        [InlineData("CANCELLED")]
        [InlineData("ERROR")]
        public void JobStatus_Mapped(string status)
        {
            Assert.Equal(status, new JobDataInfo(Job(status).Record()).JobStatus);
        }

        [Fact]
        public void Job_ServerAndUserNames_ReadAsText()
        {
            var job = Job("READY");
            job.ServerName = "NAS-A";
            job.UserName = "operator";
            var info = new JobDataInfo(job.Record());

            Assert.Equal("NAS-A", info.ServerName);
            Assert.Equal("operator", info.UserName);
        }

        [Fact]
        public void NasConfig_Disabled_GivesNoPath()
        {
            // An alias and a root path are given, but the entry is disabled, so both are expected
            // to read back empty.
            var info = new UrmNasConfigInfo(UrmSeriesSim.NasConfigRecord(1, false, "NAS-B", "/share/b/"));

            Assert.False(info.PathConfigEnable);
            Assert.Equal(string.Empty, info.NasAliasName);
            Assert.Equal(string.Empty, info.RootDirectoryPath);
        }
    }
}
