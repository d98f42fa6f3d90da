/*
 * Passes the new screen layout, as a LayoutType value, to handlers of a layout change.
 */
using RecControl.ViewModels;
using System;

namespace RecControl.InternalEventArgs
{
    public class LayoutChangedEventArgs : EventArgs
    {
        /// <summary>
        /// レイアウトタイプ
        /// </summary>
        public LayoutType Layout { get; private set; }

        /// <param name="layout">画面レイアウト</param>
        public LayoutChangedEventArgs(LayoutType layout)
        {
            Layout = layout;
        }
    }
}
