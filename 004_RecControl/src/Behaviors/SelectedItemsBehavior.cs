/*
 * Hands a list's selection to its view model: on each SelectionChanged of the DataGrid or ListBox
 * it is attached to, the control's SelectedItems go to ISelectorViewModel.SetSelectedItems of the
 * control's DataContext (the view models act on their Selected…Collection). Where SelectedItems is
 * bound to that collection, a change the view model makes to it (Select all) is shown in the control.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using RecControl.MVVM;

namespace RecControl.Behaviors
{
    /// <summary>
    /// Works with a DataGrid (a MultiSelector) or a ListBox; on any other Selector it finds no
    /// selection list, so both directions do nothing.
    /// </summary>
    public class SelectedItemsBehavior : Behavior<Selector>
    {
        /// <summary>
        /// When the bound collection is swapped, the callback moves the CollectionChanged handler
        /// from the old collection to the new one, so only the current collection drives the
        /// control.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(INotifyCollectionChanged), typeof(SelectedItemsBehavior),
                new PropertyMetadata(null, OnSelectedItemsChanged));

        /// <summary>ビューの選択を写すときは、ビューモデルへ書き戻さない</summary>
        private bool isSyncing;

        /// <summary>ビューモデルの選択中コレクション</summary>
        public INotifyCollectionChanged SelectedItems
        {
            get { return (INotifyCollectionChanged)this.GetValue(SelectedItemsProperty); }
            set { this.SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += this.OnAssociatedObjectSelectionChanged;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.SelectionChanged -= this.OnAssociatedObjectSelectionChanged;
            base.OnDetaching();
        }

        private IList GetControlSelectedItems()
        {
            // ListBox is not a MultiSelector, so it is checked second; a ComboBox gives null.
            return this.AssociatedObject is MultiSelector multiSelector
                ? multiSelector.SelectedItems
                : (this.AssociatedObject as ListBox)?.SelectedItems;
        }

        private void OnAssociatedObjectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The whole current selection is handed over, not just the added and removed items of
            // this event.
            var selectorViewModel = this.AssociatedObject.DataContext as ISelectorViewModel;
            IList items = this.GetControlSelectedItems();
            // While isSyncing is set, the control is being changed from the view model's
            // collection, which already holds that selection, so nothing is written back.
            if (selectorViewModel == null || items == null || this.isSyncing)
            {
                return;
            }
            // The flag stays set during SetSelectedItems because refilling the bound collection
            // raises CollectionChanged; without it, a Clear would reach
            // OnViewModelSelectedItemsChanged and empty the control's list that is being copied.
            this.isSyncing = true;
            try
            {
                selectorViewModel.SetSelectedItems(items);
            }
            finally
            {
                // Cleared in finally so that an exception does not block both directions for good.
                this.isSyncing = false;
            }
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (SelectedItemsBehavior)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= behavior.OnViewModelSelectedItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += behavior.OnViewModelSelectedItemsChanged;
            }
        }

        private void OnViewModelSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // AssociatedObject is null before attaching, and also after detaching if the handler
            // is still subscribed.
            IList items = this.AssociatedObject != null ? this.GetControlSelectedItems() : null;
            if (items == null || this.isSyncing)
            {
                return;
            }
            this.isSyncing = true;
            try
            {
                // A Reset, such as Clear, carries no OldItems, so the control's list is emptied. A
                // Replace removes the old item and adds the new one. A Move removes and re-adds
                // the same item.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    items.Clear();
                }
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        items.Remove(item);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        items.Add(item);
                    }
                }
            }
            finally
            {
                this.isSyncing = false;
            }
        }
    }
}
