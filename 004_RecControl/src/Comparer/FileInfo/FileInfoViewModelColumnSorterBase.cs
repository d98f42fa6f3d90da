/*
 * Second IComparer base, fixed to FileInfoViewModel items. Compare(object, object) type-checks
 * both items and hands them to the abstract typed Compare, which subclasses build from the two
 * helpers. Direction is set at construction and read by StringCompare.
 */
using System.Collections;
using System.ComponentModel;
using RecControl.ViewModels;

namespace RecControl.Comparer.FileInfo
{
    public abstract class FileInfoViewModelColumnSorterBase : IComparer
    {
        protected abstract int Compare(FileInfoViewModel x, FileInfoViewModel y);

        protected ListSortDirection Direction { get; set; }

        public FileInfoViewModelColumnSorterBase(ListSortDirection direction)
        {
            this.Direction = direction;
        }

        public int Compare(object x, object y)
        {
            if (x is FileInfoViewModel && y is FileInfoViewModel)
            {
                return Compare(x as FileInfoViewModel, y as FileInfoViewModel);
            }

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Puts directories ahead of everything else, whatever Direction is. Items of the same
        /// type, or two differing non-directory types, give 0, so the caller can fall through to
        /// another key.
        /// </summary>
        protected int FileSystemTypeCompare(FileSystemType x, FileSystemType y)
        {
            int compareValue = 0;

            if (x != y)
            {
                if (x == FileSystemType.Directory)
                {
                    compareValue = -1;
                }
                else if (y == FileSystemType.Directory)
                {
                    compareValue = 1;
                }
            }

            return compareValue;
        }

        /// <summary>
        /// String.CompareTo is culture-sensitive under the current culture. The operands are
        /// swapped for descending, so "a" vs "b" is negative ascending and positive descending.
        /// </summary>
        protected int StringCompare(string x, string y, ListSortDirection direction)
        {
            int compareValue = 0;
            if (this.Direction == ListSortDirection.Ascending)
            {
                compareValue = x.CompareTo(y);
            }
            else
            {
                compareValue = y.CompareTo(x);
            }

            return compareValue;
        }
    }
}
