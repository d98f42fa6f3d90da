/*
 * Adapts a typed comparison to the non-generic IComparer that list sorting uses. Compare(object,
 * object) checks that both items are T and forwards them to the abstract typed Compare, which a
 * subclass writes on top of the helpers here. The order comes from Direction, fixed at
 * construction. For descending, the helpers swap the operands instead of negating the result.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace RecControl.Comparer
{
    public abstract class ColumnSorterBase<T> : IComparer
        where T : class
    {
        protected abstract int Compare(T x, T y);

        protected ListSortDirection Direction { get; set; }

        public ColumnSorterBase(ListSortDirection direction)
        {
            this.Direction = direction;
        }

        /// <summary>
        /// A null item also fails the is T test, so it raises ArgumentException here and never
        /// reaches the subclass.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x is T && y is T)
            {
                return Compare(x as T, y as T);
            }

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Takes the order from the Direction property: ascending calls x.CompareTo(y), descending
        /// calls y.CompareTo(x).
        /// </summary>
        protected int CompareDefault<ComparableClass>(ComparableClass x, ComparableClass y, ListSortDirection direction)
          where ComparableClass : System.IComparable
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

        /// <summary>
        /// Two values are ordered by CompareDefault. A lone null goes after the value when the
        /// passed direction is ascending and before it when descending: ascending (5, null) gives
        /// -1, descending gives 1. Two nulls compare equal.
        /// </summary>
        protected int CompareNullableDefault<ComparableClass>(Nullable<ComparableClass> x, Nullable<ComparableClass> y, ListSortDirection direction)
            where ComparableClass : struct , System.IComparable
        {
            int compareValue = 0;
            if (x.HasValue && y.HasValue)
            {
                compareValue = CompareDefault<ComparableClass>(x.Value, y.Value, direction);
            }
            else if (x.HasValue)
            {
                compareValue = (direction == ListSortDirection.Ascending) ? -1 : 1;
            }
            else if (y.HasValue)
            {
                compareValue = (direction == ListSortDirection.Ascending) ? 1 : -1;
            }
            else
            {
                compareValue = 0;
            }
            return compareValue;
        }
    }
}
