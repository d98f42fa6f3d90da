/*
 * Opens the retry window for a failed transfer, filled from a dictionary in the message body, and
 * answers the message with the chosen destination. The isArchived entry tells two cases apart: an
 * archived job offers its old destination path and server, while a retrieved one offers a choice
 * of server from a list. On OK the callback replies with the server ID for a retrieved job or with
 * the destination path for an archived one.
 */
using System.Collections.Generic;
using LangResource;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    public class TransferRetryDialogAction : DialogActionBase<TransferRetryDialog>
    {
        protected override DialogViewModelBase CreateViewModel(MessageEventArgs args)
        {
            var vm = new TransferRetryDialogViewModel();
            vm.OkButtonContent = XmlResources.GetXmlResources().DialogOK;
            vm.CancelButtonContent = XmlResources.GetXmlResources().DialogCANCEL;
            // The body must be a dictionary holding every key read below for the case chosen. A
            // missing key, or a boxed value of another type, throws.
            Dictionary<string, object> dic = args.Message.Body as Dictionary<string, object>;

            // アーカイブ済みの場合
            // そうでなければ退避済み
            if ((bool)dic["isArchived"])   // アーカイブ済み
            {
                string dstPath = (string)dic["oldDstPath"];
                vm.MainPathVM.PathContent = dstPath; // Destination
                // serverId is read as an int here but as a string in the other case, so the sender
                // must box it to match the isArchived value.
                vm.MainPathVM.ServerId = (int)dic["serverId"];
                vm.ServerId = vm.MainPathVM.ServerId.ToString();  // SERVER
                vm.Partial = (bool)dic["partial"];
                vm.PartialTCString = (string)dic["partialTCString"];  // TIMECODE
                vm.MainPathVM.IsArchived = true; // Archive only
                vm.IsRetrieved = false; // IsNotRetrieved
            }
            else  // 退避済み
            {
                vm.FileName = (string)dic["fileName"];
                vm.DestServer = (string)dic["destServer"];
                vm.ServerId = (string)dic["serverId"];
                vm.ServerInfoList = (List<Ingest.Data.ServerInfo>)dic["serverInfoList"];
                vm.MainPathVM.IsArchived = false;   // Archive only
                vm.IsRetrieved = true;  // IsRetrieved
            }
            return vm;
        }

        protected override void Callback(DialogViewModelBase vm, MessageEventArgs args, bool result)
        {
            if (result && args != null && args.Callback != null && vm is TransferRetryDialogViewModel)
            {
                if ((vm as TransferRetryDialogViewModel).IsRetrieved)
                {
                    // 退避済みの場合は転送先サーバのServerIdを応答
                    args.Message.Response = (vm as TransferRetryDialogViewModel).ServerId;
                }
                else
                {
                    // アーカイブ済みの場合は転送先パスを応答
                    args.Message.Response = (vm as TransferRetryDialogViewModel).MainPathVM.PathContent;
                }
                args.Callback(args.Message);
            }
        }
    }
}
