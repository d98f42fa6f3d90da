/*
 * Orders file-list view models for the transfer-status column. FileSystemTypeCompare on Type
 * decides first. Within one type, TransferStatus.None is pinned to the end, other statuses compare
 * by their own enum order, and ties fall back to StringCompare on Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    /// <summary>
    /// 転送ステータス列用ソータ
    /// </summary>
    internal class TransferStatusColumnSorter : FileInfoViewModelColumnSorterBase
    {
        public TransferStatusColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int Compare(FileInfoViewModel x, FileInfoViewModel y)
        {
            int ret = FileSystemTypeCompare(x.Type, y.Type);

            if (ret == 0)
            {
                if (x.TransferStatus != y.TransferStatus)
                {
                    // None sorts after every other status when ascending and before them when
                    // descending, whatever its underlying enum value is.
                    if (Direction == ListSortDirection.Ascending)
                    {
                        if (x.TransferStatus == TransferStatus.None)
                        {
                            ret = 1;
                        }
                        else if (y.TransferStatus == TransferStatus.None)
                        {
                            ret = -1;
                        }
                        else
                        {
                            // No priority table is used here; the declared order of TransferStatus
                            // is the sort order.
                            ret = x.TransferStatus.CompareTo(y.TransferStatus);
                        }
                    }
                    else
                    {
                        if (x.TransferStatus == TransferStatus.None)
                        {
                            ret = -1;
                        }
                        else if (y.TransferStatus == TransferStatus.None)
                        {
                            ret = 1;
                        }
                        else
                        {
                            // The operands are swapped, so later-declared statuses come first.
                            ret = y.TransferStatus.CompareTo(x.TransferStatus);
                        }
                    }
                }

                // This step is reached when the statuses are equal, because ret is still 0.
                if (ret == 0)
                {
                    ret = StringCompare(x.Name, y.Name, Direction);
                }
            }
            return ret;
        }
    }
}
