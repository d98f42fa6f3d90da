/*
 * Orders file-list view models for the size column. FileSystemTypeCompare on Type decides first,
 * then Size in the chosen direction, then StringCompare on Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    /// <summary>
    /// サイズ用コンパレータ
    /// </summary>
    internal class SizeColumnSorter : FileInfoViewModelColumnSorterBase
    {
        public SizeColumnSorter(ListSortDirection direction)
            : base(direction)
        {
        }

        protected override int Compare(FileInfoViewModel x, FileInfoViewModel y)
        {
            int ret = FileSystemTypeCompare(x.Type, y.Type);

            if (ret == 0)
            {
                // Descending swaps the operands; sizes 100 and 200 give a positive result for x =
                // 100, so the larger item leads.
                if (Direction == ListSortDirection.Ascending)
                {
                    ret = x.Size.CompareTo(y.Size);
                }else
                {
                    ret = y.Size.CompareTo(x.Size);
                }

                if (ret == 0)
                {
                    ret = StringCompare(x.Name, y.Name, Direction);
                }
            }
            return ret;
        }
    }
}
