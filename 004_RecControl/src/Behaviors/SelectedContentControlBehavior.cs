/*
 * Lets a view model follow the selections made on items of a Selector. It listens for a
 * left-button press on a ContentControl inside the Selector. When every required modifier key is
 * held, it finds the enclosing Selector and passes the clicked item's data context to the
 * Selector's view model through ChangeSelection. The event is left unhandled, so the Selector
 * still carries out its own selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using RecControl.MVVM;
using RecControl.Utilitys;

namespace RecControl.Behaviors
{
    /// <summary>
    /// ContentControlをセレクタのContentとしたとき、ContentがPreviewMouseButtonDownを受けたとき、選択したり複数選択する挙動をViewModelでも認識可能にする。
    /// </summary>
    public class SelectedContentControlBehavior : Behavior<ContentControl>
    {
        /// <summary>
        /// ConditionModifierKeys
        /// </summary>
        public static readonly DependencyProperty ConditionModifierKeysProperty =
            DependencyProperty.Register(
                "ConditionModifierKeys",
                typeof(List<ModifierKeys>),
                typeof(SelectedContentControlBehavior),
                new PropertyMetadata(new List<ModifierKeys>()));

        /// <summary>
        /// ModifierKeysが押されているとき、動作する。
        /// </summary>
        public List<ModifierKeys> ConditionModifierKeys
        {
            // The default is an empty list, which imposes no key condition; a list such as
            // [Control] makes the behaviour react only to Ctrl-clicks.
            get { return (List<ModifierKeys>)this.GetValue(ConditionModifierKeysProperty); }
            set { this.SetValue(ConditionModifierKeysProperty, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectedContentControlBehavior()
        {
            this.SetValue(ConditionModifierKeysProperty, new List<ModifierKeys>());
        }

        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseLeftButtonDown += this.OnAssociatedObjectPreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseLeftButtonDown -= this.OnAssociatedObjectPreviewMouseLeftButtonDown;
            base.OnDetaching();
        }

        private void OnAssociatedObjectPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var downKeys = Keyboard.Modifiers;
            // Every listed key must be held, but extra keys are allowed: with [Control], a
            // Ctrl+Shift press passes and a plain click returns.
            if (this.ConditionModifierKeys.Any(x => !downKeys.HasFlag(x)))
            {
                return;
            }
            // A press on a ContentControl that has no enclosing Selector, or whose Selector has no
            // data context, changes nothing.
            var parentSelector = UIHelper.GetParent<Selector>(this.AssociatedObject);
            if (parentSelector == null || parentSelector.DataContext == null)
            {
                return;
            }
            var selectorViewModel = parentSelector.DataContext as ISelectorViewModel;
            if (selectorViewModel == null)
            {
                return;
            }

            // The item's DataContext is sent, not the control itself. e.Handled is never set, so
            // the press keeps routing and the Selector's built-in selection still happens.
            selectorViewModel.ChangeSelection(this.AssociatedObject.DataContext);
        }
    }
}
