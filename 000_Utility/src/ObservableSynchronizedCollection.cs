/*
 * An ObservableCollection that any thread may change and read. Changes are made on the thread of
 * the SynchronizationContext that was current when the collection was created (the UI thread for
 * a view model), so bound views get their change notifications on that thread; a change from
 * another thread waits there until it is done. Without a context, changes run on the calling
 * thread. Changes and enumeration are locked against each other, and enumeration walks a
 * snapshot, so LINQ and foreach on a background thread don't fail when the collection changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// スレッドセーフなObservableCollection
    /// </summary>
    public class ObservableSynchronizedCollection<T> : ObservableCollection<T>, IEnumerable<T>
    {
        private readonly object syncRoot = new object();
        private readonly SynchronizationContext context;
        private readonly int contextThreadId;

        public ObservableSynchronizedCollection()
        {
            context = SynchronizationContext.Current;
            contextThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            lock (syncRoot)
            {
                return new List<T>(Items).GetEnumerator();
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected override void InsertItem(int index, T item)
        {
            // Add passes the count it read before the call; another thread may have removed items
            // since, so an index past the end appends.
            Invoke(() => base.InsertItem(Math.Min(index, Items.Count), item));
        }

        protected override void SetItem(int index, T item)
        {
            Invoke(() => base.SetItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            Invoke(() => base.RemoveItem(index));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            Invoke(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            Invoke(() => base.ClearItems());
        }

        private void Invoke(Action change)
        {
            if (context == null || Thread.CurrentThread.ManagedThreadId == contextThreadId)
            {
                lock (syncRoot)
                {
                    change();
                }
                return;
            }

            context.Send(_ =>
            {
                lock (syncRoot)
                {
                    change();
                }
            }, null);
        }
    }
}
