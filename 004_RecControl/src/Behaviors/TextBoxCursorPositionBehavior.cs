/*
 * Binds a TextBox's caret to a view model's cursor position (the custom naming rule's
 * CursorPosition, where the macro dialog inserts). The caret the user moves is written back; a
 * position set from the view model moves the caret; and a text changed from the view model keeps
 * the position within the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    public class TextBoxCursorPositionBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty CursorPositionProperty = DependencyProperty.Register(
            nameof(CursorPosition), typeof(int), typeof(TextBoxCursorPositionBehavior),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCursorPositionChanged));

        public int CursorPosition
        {
            get { return (int)GetValue(CursorPositionProperty); }
            set { SetValue(CursorPositionProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += OnSelectionChanged;
            this.AssociatedObject.TextChanged += OnTextChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SelectionChanged -= OnSelectionChanged;
            this.AssociatedObject.TextChanged -= OnTextChanged;
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Only the user's caret counts; a text replaced from the view model resets the caret.
            if (this.AssociatedObject.IsKeyboardFocusWithin)
            {
                this.CursorPosition = this.AssociatedObject.CaretIndex;
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.AssociatedObject.IsKeyboardFocusWithin && this.CursorPosition > this.AssociatedObject.Text.Length)
            {
                this.CursorPosition = this.AssociatedObject.Text.Length;
            }
        }

        private static void OnCursorPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = ((TextBoxCursorPositionBehavior)d).AssociatedObject;
            if (textBox != null && textBox.CaretIndex != (int)e.NewValue)
            {
                textBox.CaretIndex = Math.Min((int)e.NewValue, textBox.Text.Length);
            }
        }
    }
}
