/*
 * Swallows chosen mouse and drag events on an element by marking them handled. The two flag
 * properties choose which events get subscribed, one per value present, and a single handler
 * serves all of them. Subscriptions are made once in OnAttached and removed in OnDetaching by
 * reading the flags again. The flags should therefore be set before the behavior attaches and left
 * unchanged until it detaches.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class FrameworkElementEventCancelBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// With the None default nothing is subscribed. Values can be combined, and each one that
        /// HasFlag finds adds the matching event.
        /// </summary>
        public static readonly DependencyProperty CancelMouseEventsProperty =
            DependencyProperty.Register(
                "CancelMouseEvents",
                typeof(CancelMouseEventsFlag),
                typeof(FrameworkElementEventCancelBehavior),
                new UIPropertyMetadata(CancelMouseEventsFlag.None));

        public static readonly DependencyProperty CancelDragEventsProperty =
            DependencyProperty.Register(
                "CancelDragEvents",
                typeof(CancelDragEventsFlag),
                typeof(FrameworkElementEventCancelBehavior),
                new UIPropertyMetadata(CancelDragEventsFlag.None));

        public CancelMouseEventsFlag CancelMouseEvents
        {
            get { return (CancelMouseEventsFlag)GetValue(CancelMouseEventsProperty); }
            set { SetValue(CancelMouseEventsProperty, value); }
        }

        public CancelDragEventsFlag CancelDragEvents
        {
            get { return (CancelDragEventsFlag)GetValue(CancelDragEventsProperty); }
            set { SetValue(CancelDragEventsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Preview events tunnel, so handling them here keeps preview handlers on child
            // elements from running. It also blocks the paired bubbling event for handlers that
            // ignore handled events.
            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.PreviewMouseDown))
            {
                this.AssociatedObject.PreviewMouseDown += this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.PreviewMouseMove))
            {
                this.AssociatedObject.PreviewMouseMove += this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.MouseEnter))
            {
                // MouseEnter is a direct event, so marking it handled affects only other handlers
                // on this same element.
                this.AssociatedObject.MouseEnter += this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelDragEvents.HasFlag(CancelDragEventsFlag.PreviewDragEnter))
            {
                // Handling the preview drag events here stops drop handlers on elements inside
                // this one from running their own drag-over checks.
                this.AssociatedObject.PreviewDragEnter += this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelDragEvents.HasFlag(CancelDragEventsFlag.PreviewDragOver))
            {
                this.AssociatedObject.PreviewDragOver += this.OnAssociatedObjectRoutedEvent;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.PreviewMouseDown))
            {
                this.AssociatedObject.PreviewMouseDown -= this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.PreviewMouseMove))
            {
                this.AssociatedObject.PreviewMouseMove -= this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelMouseEvents.HasFlag(CancelMouseEventsFlag.MouseEnter))
            {
                this.AssociatedObject.MouseEnter -= this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelDragEvents.HasFlag(CancelDragEventsFlag.PreviewDragEnter))
            {
                this.AssociatedObject.PreviewDragEnter -= this.OnAssociatedObjectRoutedEvent;
            }
            if (this.CancelDragEvents.HasFlag(CancelDragEventsFlag.PreviewDragOver))
            {
                this.AssociatedObject.PreviewDragOver -= this.OnAssociatedObjectRoutedEvent;
            }
        }

        /// <summary>
        /// One method serves every event. Method group conversion accepts it for the mouse and drag
        /// handler delegates because their argument types derive from RoutedEventArgs.
        /// </summary>
        protected void OnAssociatedObjectRoutedEvent(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
