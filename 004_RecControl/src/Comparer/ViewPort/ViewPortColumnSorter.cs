/*
 * Compares view ports by status. Each PortStatusType is mapped to a private priority, so recording
 * ports come first and ports with no status come last. Ports with equal statuses return 0 with no
 * further tiebreak. Compare does not read the Direction property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using PortStatusType = RecControl.ViewModels.PortStatusType;

namespace RecControl.Comparer.ViewPort
{
    /// <summary>
    /// ポート列を比較する際に使用するコンパレータ
    /// </summary>
    public class ViewPortColumnSorter
    {
        /// <summary>
        /// ポートの状態の比較用のプライオリティ
        /// </summary>
        private enum StatusPriority
        {
            /// <summary>
            /// Lower underlying values sort earlier: Recording is 0 and Loading is 4.
            /// </summary>
            Recording,  /// 録画中が一番優先
            FrameChase,  /// Frame Chase中
            ChasingStop, /// Frame Chase Stop 中
            Playback,  // 再生中
            Loading,   // ロード中
            /// <summary>
            /// The explicit 5 equals the implicit value, so None stays directly after Loading.
            /// </summary>
            None = 5    // ステータスなし
        }

        /// <summary>
        /// PortStatusTypeをStatusPriorityに変換する
        /// </summary>
        /// <param name="input">PortStatusType列挙値</param>
        /// <returns>Prorityの値</returns>
        private StatusPriority ConvertPriority(PortStatusType input)
        {
            // PortStatusType.NONE and any value matching no case both map to None, so such ports
            // compare equal to each other by priority.
            StatusPriority ret = StatusPriority.None;
            switch (input)
            {
                case PortStatusType.LOADING: ret = StatusPriority.Loading; break;
                case PortStatusType.RECORDING: ret = StatusPriority.Recording; break;
                case PortStatusType.PLAYBACK: ret = StatusPriority.Playback; break;
                case PortStatusType.CHASINGSTOP: ret = StatusPriority.ChasingStop; break;
                case PortStatusType.FRAMECHASE: ret = StatusPriority.FrameChase; break;
                case PortStatusType.NONE: ret = StatusPriority.None; break;
                default: break;
            }
            return ret;
        }

        /// <summary>
        /// 適用する並び方向
        /// </summary>
        protected ListSortDirection Direction { get; set; }

        /// <summary>
        /// コンパレータ
        /// </summary>
        /// <param name="x">要素1</param>
        /// <param name="y">要素2</param>
        public int Compare(ViewModels.PortsPaneViewModel.ViewPort x, ViewModels.PortsPaneViewModel.ViewPort y)
        {
            int ret = 0;
            // For example, RECORDING (0) against LOADING (4) gives a negative result. Two
            // different statuses that map to the same priority also return 0.
            if (x.PortStatus != y.PortStatus)
            {
                ret = ConvertPriority(x.PortStatus).CompareTo(ConvertPriority(y.PortStatus));
            }
            return ret;
        }
    }
}
