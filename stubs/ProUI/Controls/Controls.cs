/*
 * Stand-ins for the ProUI control library's Pane, ImageButton, ImageToggleButton and
 * HorizontalSimpleSlider: RecControl uses only what their WPF bases give.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ProUI.Controls
{
    /// <summary>A region of the main window (a user control).</summary>
    public class Pane : UserControl
    {
    }

    /// <summary>A push button; with IsDefault it is a dialog's OK button (see CustomWindow).</summary>
    public class ImageButton : Button
    {
    }

    public class ImageToggleButton : ToggleButton
    {
    }

    public class HorizontalSimpleSlider : Slider
    {
    }
}
