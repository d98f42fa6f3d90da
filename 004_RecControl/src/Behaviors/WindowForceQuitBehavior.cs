/*
 * Closes the attached CustomWindow when the app starts terminating. It listens to
 * StaticPropertiesNotifier from attach until detach. On a change notice for IsTerminating whose
 * current value is true, it closes the window; a notice carrying false, or one for any other
 * property, is ignored.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using RecControl.MVVM;
using ProUI.Controls;
using System.ComponentModel;
using RecControl.Utilitys;
using System.Linq.Expressions;

namespace RecControl.Behaviors
{
    public class WindowForceQuitBehavior : Behavior<CustomWindow>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            StaticPropertiesNotifier.AddHandler(this.OnStaticPropertiesNotifierPropertyChanged);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            StaticPropertiesNotifier.RemoveHandler(this.OnStaticPropertiesNotifierPropertyChanged);
        }

        private void OnStaticPropertiesNotifierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name to match is taken from the lambda rather than written out as text.
            if(e.PropertyName.Equals(Utils.ExtractPropertyName<bool>(() => StaticPropertiesNotifier.IsTerminating)))
            {
                if(StaticPropertiesNotifier.IsTerminating)
                {
                    ForceQuitWindow();
                }
            }
        }

        private void ForceQuitWindow()
        {
            if(AssociatedObject != null)
            {
                AssociatedObject.Close();
            }
        }
    }
}
