/*
 * Hands a list's selection to its view model: on each SelectionChanged of the DataGrid or ListBox
 * it is attached to, the control's SelectedItems go to ISelectorViewModel.SetSelectedItems of the
 * control's DataContext (the view models act on their Selected…Collection).
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using RecControl.MVVM;

namespace RecControl.Behaviors
{
    public class SelectedItemsBehavior : Behavior<Selector>
    {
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

        private void OnAssociatedObjectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectorViewModel = this.AssociatedObject.DataContext as ISelectorViewModel;
            IList items = this.AssociatedObject is MultiSelector multiSelector
                ? multiSelector.SelectedItems
                : (this.AssociatedObject as ListBox)?.SelectedItems;
            if (selectorViewModel == null || items == null)
            {
                return;
            }
            selectorViewModel.SetSelectedItems(items);
        }
    }
}
