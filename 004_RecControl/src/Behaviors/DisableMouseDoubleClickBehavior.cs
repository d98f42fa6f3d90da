/*
 * Keeps a double-click on the window's title bar or frame from reaching the window, so the usual
 * maximize or restore on double-click does not happen. A hook on the window's message loop
 * swallows the non-client left double-click message. The hook is installed only when the
 * MediaPaneAutoupdate setting is false at the moment the window loads.
 */
using System;
using System.Windows;
using System.Windows.Interop;


namespace RecControl.Behaviors
{
    /// <summary>
    /// IDEビュー画面(トレイ先)へのサイズの変更を防ぐ為にマウスのダブルクリックを防ぐ
    /// </summary>
    public class DisableMouseDoubleClickBehavior : CommandBehaviorBase<Window>
    {
        #region Initialize/Cleanup

        private HwndSource hookedSource;

        protected override void OnAttached()
        {
            base.OnAttached();

            // The window handle the hook needs exists only after load, hence the Loaded
            // subscription.
            this.AssociatedObject.Loaded += new RoutedEventHandler(OnAssociatedObjectLoaded);
            if (this.AssociatedObject.IsLoaded)
            {
                OnAssociatedObjectLoaded(this.AssociatedObject, null);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            
            this.AssociatedObject.Loaded -= new RoutedEventHandler(OnAssociatedObjectLoaded);
            if (hookedSource != null)
            {
                hookedSource.RemoveHook(new HwndSourceHook(WndProc));
                hookedSource = null;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// WndProcメソッド
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            WM m = (WM)msg;
            // Only non-client double-clicks match, so double-clicks inside the client area still
            // reach WPF controls.
            if (m == WM.WM_NCLBUTTONDBLCLK)
            {
                handled = true;
            }
            return hwnd;
        }


        #endregion

        #region WindowsMassege

        /// <summary>
        /// ウィンドウメッセージ
        /// </summary>
        enum WM
        {
            WM_NCLBUTTONDBLCLK = 0x00A3,
        }

        #endregion


        #region イベント

        /// <summary>
        /// Loadedイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
           // The setting is read once per load; changing it later does not add or remove the hook
           // for a window that has already loaded.
           if (!RecControl.Properties.Settings.Default.MediaPaneAutoupdate)
            {
                //Windwoのメッセージをフッキング
                hookedSource = HwndSource.FromHwnd(new WindowInteropHelper(this.AssociatedObject).Handle);
                hookedSource.AddHook(new HwndSourceHook(WndProc));

            }
            
        }

        #endregion
    }


}
