/*
 * Attaches to a ToolTip and calls its UpdateLayout whenever its visibility changes, so measure and
 * arrange run at once on show and hide. The handler is removed on detach, and any exception from
 * the layout pass is swallowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class ToolTipIsVisibleChangedUpdateLayoutBehavior : Behavior<ToolTip>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.IsVisibleChanged += OnAssociatedObjectIsVisibleChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.IsVisibleChanged -= OnAssociatedObjectIsVisibleChanged;
        }

        private void OnAssociatedObjectIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (this.AssociatedObject != null)
                {
                    this.AssociatedObject.UpdateLayout();
                }
            }
            catch
            { }
        }
    }
}
