/*
 * Orders file-list view models for the modification-time column. The result of
 * FileSystemTypeCompare on Type decides first. Within one type the timestamps decide, and when
 * those are equal StringCompare on Name decides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    /// <summary>
    /// 更新日時列用ソータクラス
    /// </summary>
    internal class ModificationTimeColumnSorter : FileInfoViewModelColumnSorterBase
    {
        public ModificationTimeColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int Compare(FileInfoViewModel x, FileInfoViewModel y)
        {
            int ret = FileSystemTypeCompare(x.Type, y.Type);

            if (ret == 0)
            {
                // Descending swaps the operands instead of negating the result; with x at 10:00
                // and y at 11:00, descending gives a positive value, so x moves after y.
                if ( this.Direction==ListSortDirection.Ascending )
                {
                    ret = x.ModificationTime.CompareTo(y.ModificationTime);
                }else
                {
                    ret = y.ModificationTime.CompareTo(x.ModificationTime);
                }

                // Equal times fall back to the name, and the same Direction is passed on.
                if (ret == 0)
                {
                    ret = StringCompare(x.Name, y.Name,Direction);
                }
            }
            return ret;
        }
    }
}
