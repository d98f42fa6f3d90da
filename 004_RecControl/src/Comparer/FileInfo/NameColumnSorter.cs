/*
 * Orders file-list view models for the name column. FileSystemTypeCompare on Type decides first,
 * and only when it returns 0 are names compared through StringCompare in the current direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    /// <summary>
    /// ファイル名用ソータ
    /// </summary>
    internal class NameColumnSorter : FileInfoViewModelColumnSorterBase
    {
        public NameColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int Compare(FileInfoViewModel x, FileInfoViewModel y)
        {
            int ret = FileSystemTypeCompare(x.Type, y.Type);

            if (ret == 0)
            {
                ret = StringCompare(x.Name, y.Name,Direction);
            }
            return ret;
        }
    }
}
