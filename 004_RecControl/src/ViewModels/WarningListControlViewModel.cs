/*
 * View model of the warning list: one row (ViewServer) per server that has warnings, such as a
 * lost connection or an external storage or NAS that is not mounted. The rows are rebuilt from
 * PortsPaneViewModel's WarningDatas each time its warnings change, and WarningListUpdated then
 * reports the new rows with the warning count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ingest;
using RecControl.InternalEventArgs;
using RecControl.MVVM;
using static RecControl.ViewModels.PortsPaneViewModel;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ワーニング一覧のViewModel
    /// </summary>
    public class WarningListControlViewModel : ViewModelBase
    {
        /// <summary>
        /// ワーニング一覧の1行（サーバー単位）
        /// </summary>
        public class ViewServer : ViewModelBase
        {
            /// <summary>
            /// Messages is stored by reference, as passed in; Message and the warning count in
            /// Refresh read this same list later.
            /// </summary>
            public ViewServer(int serverId, string serverName, List<string> messages)
            {
                this.ServerId = serverId;
                this.ServerName = serverName;
                this.Messages = messages;
            }

            /// <summary>サーバーID</summary>
            public int ServerId { get; private set; }

            /// <summary>サーバー名</summary>
            public string ServerName { get; private set; }

            /// <summary>ワーニングメッセージ</summary>
            public List<string> Messages { get; private set; }

            /// <summary>表示用のワーニングメッセージ（改行区切り）</summary>
            public string Message
            {
                // Puts one message per line; a server with an empty message list shows an empty
                // string.
                get { return string.Join(Environment.NewLine, this.Messages); }
            }
        }

        #region Fields

        private IngestManager ingestManager;
        private WarningDatas warningDatas;

        #endregion

        #region Construction

        /// <summary>
        /// warningDatas may be null: nothing is subscribed, Refresh is never called, so the list
        /// stays empty and WarningListUpdated is never raised.
        /// </summary>
        public WarningListControlViewModel(IngestManager ingestManager, WarningDatas warningDatas)
        {
            this.ingestManager = ingestManager;
            this.warningDatas = warningDatas;
            this.WarningList = new ObservableCollection<ViewServer>();

            if (this.warningDatas != null)
            {
                this.warningDatas.WarningsChanged += this.OnWarningDatasWarningsChanged;
                // This first fill runs inside the constructor, before any caller can subscribe to
                // WarningListUpdated, so its event reaches no handler.
                this.Refresh();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// ワーニング一覧が更新された時に起こるイベント
        /// </summary>
        public event EventHandler<WarningDatasEventArg> WarningListUpdated;

        #endregion

        #region Properties

        /// <summary>ワーニング一覧</summary>
        public ObservableCollection<ViewServer> WarningList { get; private set; }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.warningDatas != null)
            {
                this.warningDatas.WarningsChanged -= this.OnWarningDatasWarningsChanged;
                // Cleared so that a Refresh still queued to the UI thread after disposal returns
                // at its null check without rebuilding.
                this.warningDatas = null;
            }
            base.Dispose(disposing);
        }

        private void OnWarningDatasWarningsChanged(object sender, EventArgs e)
        {
            // The rebuild goes through ExecuteUIThreadAction because WarningList is an
            // ObservableCollection bound to the view, which must be changed on the UI thread.
            this.ExecuteUIThreadAction(this.Refresh);
        }

        /// <summary>
        /// ワーニング一覧を作り直す
        /// </summary>
        private void Refresh()
        {
            if (this.warningDatas == null)
            {
                return;
            }

            // Names come from IngestManager's cached server list; a server ID that has warnings
            // but no entry there gets an empty name.
            var servers = this.ingestManager.GetCachedServerInfoList();
            // The rows are cleared and built again, not merged, so each change of warnings
            // replaces every row.
            this.WarningList.Clear();
            // One row per server ID, ordered by ID: warnings for servers 3 and 1 give row 1 first,
            // then row 3.
            foreach (var pair in this.warningDatas.GetWarnings().OrderBy(x => x.Key))
            {
                var server = servers.FirstOrDefault(x => x.ServerId == pair.Key);
                this.WarningList.Add(new ViewServer(pair.Key, server != null ? server.GetName() : string.Empty, pair.Value));
            }

            // Counts messages, not rows: two servers with 2 and 3 warnings give a count of 5.
            var count = this.WarningList.Sum(x => x.Messages.Count);
            // The count goes out as text, which WarningListDialogViewModel shows as its
            // WarningCount.
            this.WarningListUpdated?.Invoke(this, new WarningDatasEventArg(this.WarningList, count.ToString()));
        }

        #endregion
    }
}
