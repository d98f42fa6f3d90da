/*
 * The other half of SettingPaneViewModel: whether a server still has a transfer that has not
 * ended, which keeps it from being removed.
 */
using System.Linq;
using Ingest.Data;
using MwaTransferStatus = Ingest.MWA.TransferStatus;

namespace RecControl.ViewModels
{
    public partial class SettingPaneViewModel
    {
        private bool CheckHasTransferingJob(ServerInfo target)
        {
            if (target == null)
            {
                return false;
            }

            return this.IngestManager.GetTransferJobList(
                target.ServerId,
                MwaTransferStatus.Queued,
                MwaTransferStatus.Ready,
                MwaTransferStatus.InProgress,
                MwaTransferStatus.InProgress_Retrieve,
                MwaTransferStatus.Cancelling,
                MwaTransferStatus.Cancelling_Retrieve).Any();
        }
    }
}
