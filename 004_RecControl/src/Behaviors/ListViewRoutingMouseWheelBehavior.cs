/*
 * Keeps a ListView from swallowing mouse-wheel scrolling: each wheel event it previews is
 * cancelled and a copy is raised on the list's parent, so an enclosing scroll container scrolls
 * instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    /// <summary>
    /// ListViewのMouseWheelを親要素へルーティングする動作
    /// </summary>
    public class ListViewRoutingMouseWheelBehavior : Behavior<ListView>
    {
        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview handled stops the ListView's own scrolling; the new
            // MouseWheelEvent starts bubbling from the logical parent with the same device,
            // timestamp and delta.
            e.Handled = true;
            var eventArg =
                new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                    {RoutedEvent = UIElement.MouseWheelEvent};

            ((UIElement)AssociatedObject.Parent).RaiseEvent(eventArg);
        }
    }
}
