/*
 * Opens the port settings dialog (naming rules, custom naming rules and auto transfer per port)
 * for the selected server, from MainWindowViewModel. A camera control unit model gets the CCU
 * form, which also shows the other registered CCUs so that settings can be copied to them; every
 * other model gets the plain form. The dialog's view model closes the window through
 * CloseWindowAction once its input checks pass; only then are the settings written back into the
 * ServerInfo objects and handed to the command, which sends them to the IngestManager. Closing
 * the window any other way changes nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Ingest.Data;
using Ingest.Device;
using RecControl.MVVM;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    /// <summary>
    /// ポート設定ダイアログを開く
    /// </summary>
    public static class SettingPortDialogAction
    {
        /// <summary>
        /// CCU系の機種のポート設定ダイアログを開く
        /// </summary>
        /// <param name="command">設定したServerInfo（選択したサーバーと他のCCU）を受け取るコマンド</param>
        /// <param name="serverInfo">選択したサーバー</param>
        /// <param name="serverCollection">登録済みのサーバー</param>
        public static void OpenPortModalDialog(Command<ObservableCollection<ServerInfo>> command, ServerInfo serverInfo, ObservableCollection<SettingServerInfoViewModel> serverCollection)
        {
            var others = new ObservableCollection<ServerInfo>(serverCollection
                .Select(x => x.ServerInfo)
                .Where(x => x != null && x.ServerId != serverInfo.ServerId && ServerModelUtil.IsUrm(x.ServerModel)));

            using (var vm = new CCUSettingPortDialogViewModel(serverInfo.GetName(), others))
            {
                vm.SetServerInfo(serverInfo, others);
                var dlg = new CCUSettingPortDialog { DataContext = vm, Owner = Application.Current.MainWindow };
                vm.CloseWindowAction = () =>
                {
                    dlg.DialogResult = true;
                    dlg.Close();
                };

                if (dlg.ShowDialog() == true)
                {
                    vm.MigrateServerInfo(ref serverInfo, ref others);
                    var updateList = new ObservableCollection<ServerInfo> { serverInfo };
                    foreach (var other in others)
                    {
                        updateList.Add(other);
                    }
                    command.Execute(updateList);
                }
            }
        }

        /// <summary>
        /// ポート設定ダイアログを開く
        /// </summary>
        /// <param name="command">設定したServerInfoを受け取るコマンド</param>
        /// <param name="serverInfo">選択したサーバー</param>
        /// <param name="serverCollection">登録済みのサーバー</param>
        public static void OpenPortModalDialog(Command<ServerInfo> command, ServerInfo serverInfo, ObservableCollection<SettingServerInfoViewModel> serverCollection)
        {
            using (var vm = new SettingPortDialogViewModel())
            {
                vm.SetServerInfo(serverInfo);
                var dlg = new SettingPortDialog { DataContext = vm, Owner = Application.Current.MainWindow };
                vm.CloseWindowAction = () =>
                {
                    dlg.DialogResult = true;
                    dlg.Close();
                };

                if (dlg.ShowDialog() == true)
                {
                    vm.MigrateServerInfo(ref serverInfo);
                    command.Execute(serverInfo);
                }
            }
        }
    }
}
