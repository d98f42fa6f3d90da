/*
 * Bit-flag enums naming drag and mouse events to cancel. Each member is a distinct power of two,
 * so several can be combined with OR, and None is zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    /// <summary>
    /// 5.0表のDataGridRowにドラッグ＆ドロップした時に、コピーしかしないのに、黒いマーク（禁止マーク）になるのが、なんとかならないかと思って作った機能
    /// </summary>
    [Flags]
    public enum CancelDragEventsFlag
    {
        None = 0,
        PreviewDragOver = 1,
        PreviewDragEnter = 2,
    }

    [Flags]
    public enum CancelMouseEventsFlag
    {
        None = 0,
        PreviewMouseDown = 1,
        PreviewMouseMove = 2,
        MouseEnter = 4,
    }
}
