/*
 * Stand-in for the ProUI control library's CustomWindow: the window that RecControl's dialogs
 * derive from. A Click of a default ImageButton (the dialog's OK button) that no handler marked
 * as handled ends a modal dialog with DialogResult true; a handler keeps the dialog open by
 * setting Handled, as the dialogs do on an input error.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace ProUI.Controls
{
    public class CustomWindow : Window
    {
        static CustomWindow()
        {
            // Class handlers without handledEventsToo see only a Click that is still unhandled.
            EventManager.RegisterClassHandler(typeof(CustomWindow), ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
        }

        private static void OnButtonClick(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as ImageButton;
            if (button == null || !button.IsDefault || button.Command != null || !ComponentDispatcher.IsThreadModal)
            {
                return;
            }
            e.Handled = true;
            ((CustomWindow)sender).DialogResult = true;
        }
    }
}
