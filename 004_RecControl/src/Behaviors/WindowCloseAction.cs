/*
 * Closes the window that holds the element it is attached to: a dialog view model that asks to
 * be closed through a messenger (CloseDialogMessenger of the macro insertion dialogs) is answered
 * by this action in the dialog's view.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class WindowCloseAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var window = this.AssociatedObject as Window ?? Window.GetWindow(this.AssociatedObject);
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
