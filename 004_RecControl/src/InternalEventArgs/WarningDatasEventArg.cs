/*
 * Passes the warning list, grouped as ViewServer entries, to listeners together with a count
 * already formatted as a string. The using static directive brings in that nested type.
 */
using static RecControl.ViewModels.WarningListControlViewModel;
using System;
using System.Collections.ObjectModel;

namespace RecControl.InternalEventArgs
{
    public class WarningDatasEventArg : EventArgs
    {
        /// <summary>
        /// ワーニング一覧
        /// </summary>
        public ObservableCollection<ViewServer> WarningList { get; private set; }

        /// <summary>
        ///　ワーニング件数
        /// </summary>
        public string WarningCount { get; private set; }

        /// <param name="WarningList">ワーニング一覧</param>
        /// <param name="WarningCount">ワーニング件数</param>
        public WarningDatasEventArg(ObservableCollection<ViewServer> WarningList, string WarningCount)
        {
            // The parameters share the property names, so this. is needed to assign the properties
            // rather than the parameters themselves.
            this.WarningList = WarningList;
            this.WarningCount = WarningCount;
        }
    }
}
