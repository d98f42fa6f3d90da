/*
 * Keeps Alt+F4 from closing the attached window by hooking its native message loop and swallowing
 * the system key-down for F4. The hook is installed when the window has loaded, because the window
 * handle it needs exists only then.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;


namespace RecControl.Behaviors
{
    /// <summary>
    /// 何らかの理由でトレイにアプリケーションを退避したいため
    /// Alt+F4でウィンドウを閉じられないようにする添付連動プロパティ
    /// </summary>
    public class CancelCloseWindowBehavior : Behavior<Window>
    {
        //システムキー押下時に送られてくるメッセージ(WM_SYSKEYDOWN)
        private static readonly int WMSyskeydown = 0x104;

        //F4キー
        private static readonly int VKF4 = 0x73;

        private HwndSource hookedSource;

        #region Initialize/Cleanup

        /// <summary>
        /// Attached時 
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // The hook is installed from Loaded rather than here, because the window handle does
            // not exist yet when the behaviour attaches.
            this.AssociatedObject.Loaded += new RoutedEventHandler(OnAssociatedObjectLoaded);
            if (this.AssociatedObject.IsLoaded)
            {
                OnAssociatedObjectLoaded(this.AssociatedObject, null);
            }
        }

        /// <summary>
        /// Detaching時
        /// </summary>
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
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Alt+F4 arrives as a system key-down whose wParam is the F4 virtual key; plain F4
            // without Alt comes as an ordinary key-down and passes through.
            if (msg == WMSyskeydown && wParam.ToInt32() == VKF4)
            {
                // Marking it handled keeps the message from default processing, so the window
                // never gets the close request; other messages are untouched.
                handled = true;
            }

            return IntPtr.Zero;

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
            //Windwoのメッセージをフッキング
            if (sender is Window)
            {
                hookedSource = HwndSource.FromHwnd(new WindowInteropHelper(sender as Window).Handle);
                hookedSource.AddHook(new HwndSourceHook(WndProc));
            }

        }

        #endregion

    }

}
