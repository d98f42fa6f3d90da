/*
 * Orders file-list view models for the server-status column. FileSystemTypeCompare on Type decides
 * first. Within one type, statuses are mapped to a private priority order, with ServerStatus.None
 * kept at the far end. Ties, including two distinct statuses that map to the same priority, fall
 * back to StringCompare on Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    /// <summary>
    /// サーバステータス用コンパレータ
    /// </summary>
    internal class ServerStatusColumnSorter : FileInfoViewModelColumnSorterBase
    {
        public ServerStatusColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        /// <summary>
        /// サーバステータス比較用プライオリティ
        /// </summary>
        private enum ServerStatusPriority
        {
            /// <summary>
            /// Declaration order gives underlying values 0 through 5, so comparing priorities puts
            /// Recording first and None last.
            /// </summary>
            Recording,  /// 録画中が一番優先
            FrameChase,  /// Frame Chase中
            ChasingStop, /// Frame Chase Stop 中
            Playback,  /// 再生中
            Loading,   /// ロード中
            None       /// ステータスなし
        }

        /// <summary>
        /// ステータスをプライオリティに変換する
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private ServerStatusPriority ConvertPriority(ServerStatus input)
        {
            // A value that matches no case keeps the initial None. This includes
            // ServerStatus.None, which has no case of its own.
            ServerStatusPriority ret = ServerStatusPriority.None;
            switch (input)
            {
                case ServerStatus.LoadingFlag:
                    ret = ServerStatusPriority.Loading; break;
                case ServerStatus.RecordingFlag:
                    ret = ServerStatusPriority.Recording; break;
                case ServerStatus.Playback:
                    ret = ServerStatusPriority.Playback; break;
                case ServerStatus.ChasingStop:
                    ret = ServerStatusPriority.ChasingStop; break;
                case ServerStatus.FrameChase:
                    ret = ServerStatusPriority.FrameChase; break;

                default:
                    break;
            }
            return ret;
        }

        protected override int Compare(FileInfoViewModel x, FileInfoViewModel y)
        {
            int ret = FileSystemTypeCompare(x.Type, y.Type);

            if (ret == 0)
            {
                // Equal statuses skip this block and reach the name tiebreak with ret still 0.
                if (x.ServerStatus != y.ServerStatus)
                {
                    // ServerStatus.None is handled before any priority mapping. It sorts after
                    // every other status when ascending and before them when descending; for
                    // example, x = None and y = Playback gives 1 ascending and -1 descending.
                    if (Direction == ListSortDirection.Ascending)
                    {
                        if (x.ServerStatus == ServerStatus.None)
                        {
                            ret = 1;
                        }
                        else if (y.ServerStatus == ServerStatus.None)
                        {
                            ret = -1;
                        }
                        else
                        {
                            // Priorities compare by their enum values; Recording (0) against
                            // Playback (3) gives a negative result, so recording rows come first.
                            ret = ConvertPriority(x.ServerStatus).CompareTo(ConvertPriority(y.ServerStatus));
                        }
                    }
                    else
                    {
                        if (x.ServerStatus == ServerStatus.None)
                        {
                            ret = -1;
                        }
                        else if (y.ServerStatus == ServerStatus.None)
                        {
                            ret = 1;
                        }
                        else
                        {
                            // The operands are swapped, so higher-numbered priorities such as
                            // Loading come first.
                            ret = ConvertPriority(y.ServerStatus).CompareTo(ConvertPriority(x.ServerStatus));
                        }
                    }
                }

                // This also catches two different unmapped statuses, since both become None
                // priority and compare equal.
                if (ret == 0)
                {
                    ret = StringCompare(x.Name, y.Name, Direction);
                }
            }
            return ret;
        }
    }
}
