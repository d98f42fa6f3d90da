/*
 * Contract for view models sorted by column: they expose the items, a sorter for a column name and
 * direction, and the columns.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using RecControl.Comparer;

namespace RecControl.MVVM
{
    public interface ISorterViewModel<T> where T : class
    {
        ObservableCollection<T> GetSortItem();
        ColumnSorterBase<T> GetColumnSorter(string columnName, ListSortDirection direction);
        Array GetColumns();
    }
}
