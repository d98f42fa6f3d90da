/*
 * Runs its actions when the bound Value turns true: the view opens a dialog when its view model
 * asks for one through a flag (for example RecordingControlViewModel.IsShowDialog and
 * IsShowDialogMouseUp, which the view model resets once the dialog's command has run).
 */
using System.Windows;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class PropertyTrueTrigger : TriggerBase<FrameworkElement>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(bool), typeof(PropertyTrueTrigger), new PropertyMetadata(false, OnValueChanged));

        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (PropertyTrueTrigger)d;
            if ((bool)e.NewValue && trigger.AssociatedObject != null)
            {
                trigger.InvokeActions(null);
            }
        }
    }
}
