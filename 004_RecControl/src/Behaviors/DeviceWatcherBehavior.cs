/*
 * Turns Windows drive arrival and removal notifications into a call to the inherited Command on
 * the window. Once the window has loaded, a message hook is added to its HwndSource, but only if
 * the MediaPaneAutoupdate setting is true at that moment. The hook reads the drive letter from the
 * volume broadcast structure and logs it. It then hands the letter and a removal flag to
 * LastActionScheduler under one shared key, and the scheduled work runs the command on the UI
 * dispatcher.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace RecControl.Behaviors
{
    public class DeviceWatcherBehavior : CommandBehaviorBase<Window>
    {
        /// <summary>
        /// Every arrival and removal is pushed under this one key, so all drive events share a
        /// single slot in LastActionScheduler.
        /// </summary>
        private static readonly string DeviceChangedActionKey = "DriveWatcherBehavior.DeviceChanged";

        private HwndSource hookedSource;

        protected override void OnAttached()
        {
            base.OnAttached();
            // The hook is installed on Loaded rather than here because the window handle it needs
            // exists only once the window's source has been created.
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            if (AssociatedObject.IsLoaded)
            {
                OnAssociatedObjectLoaded(AssociatedObject, null);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            if (hookedSource != null)
            {
                hookedSource.RemoveHook(WndProc);
                hookedSource = null;
            }
        }

        /// <summary>
        /// For the arrival and removal codes handled below, lParam points at a volume broadcast
        /// structure, and only its unit mask is used.
        /// </summary>
        private static string GetDriveName(IntPtr lParam)
        {
            var v = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));
            return ToDriveName(v.DbcvUnitmask);
        }

        /// <summary>
        /// Returns the letter of the lowest set bit, with bit 0 as A. A mask of 0b100 shifts twice,
        /// stops at i = 2 and gives "C". When several bits are set, only the lowest letter is
        /// reported. A mask with none of the low 26 bits set runs i up to 26 and returns the fixed
        /// unknown text.
        /// </summary>
        private static string ToDriveName(uint mask)
        {
            int i = 0;
            while (i < 26 && (mask & 1u) == 0u)
            {
                mask >>= 1;
                i++;
            }
            string name = "unknown Drive Letter.";
            if (i < 26)
            {
                name = Convert.ToChar(Convert.ToInt32('A') + i).ToString();
            }
            return name;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // 送られてくるメッセージがオフになっている場合は、フックさせない。
            if (Properties.Settings.Default.MediaPaneAutoupdate == true)
            {
                var handle = new WindowInteropHelper(AssociatedObject).Handle;
                var windewSource = HwndSource.FromHwnd(handle);
                windewSource.AddHook(WndProc);
                hookedSource = windewSource;
            }
        }

        /// <summary>
        /// Only arrival and completed removal are acted on, and the query and pending codes fall
        /// through. Because handled is never set, every message still reaches the window's normal
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch ((WM)msg)
            {
                case WM.WM_DEVICECHANGE:
                    switch ((DBT)wParam.ToInt32())
                    {
                        case DBT.DBT_DEVICEARRIVAL:
                            {
                                var name = GetDriveName(lParam);
                                Utility.Logger.WriteInfo("Recieved WM_DEVICECHANGE. Device Added. Name: {0}", name);
                                // false marks an added drive; the removal branch passes true in
                                // the same position.
                                DeviceChangedAction(name, false);
                            }
                            break;
                        case DBT.DBT_DEVICEREMOVECOMPLETE:
                            {
                                var name = GetDriveName(lParam);
                                Utility.Logger.WriteInfo("Recieved WM_DEVICECHANGE. Device Removed. Name: {0}", name);
                                DeviceChangedAction(name, true);
                            }
                            break;
                    }
                    break;
            }
            return hwnd;
        }

        private void DeviceChangedAction(string driveName, bool isBlink)
        {
            Utility.LastActionScheduler.GetInstance().PushTask(
                DeviceChangedActionKey,
                () =>
                {
                    // Dispatcher.Invoke makes the command, which receives a Tuple of drive letter
                    // and removal flag, execute on the UI thread whatever thread the scheduler
                    // runs the task on.
                    Application.Current.Dispatcher.Invoke(() =>
                        Command.Execute(new Tuple<string, bool>(driveName, isBlink)));
                }
            );
        }

        private enum WM : int
        {
            WM_DEVICECHANGE = 0x0219
        }
        private enum DBT : int
        {
            DBT_DEVICEARRIVAL = 0x8000,
            DBT_DEVICEQUERYREMOVE = 0x8001,
            DBT_DEVICEQUERYREMOVEFAILED = 0x8002,
            DBT_DEVICEREMOVEPENDING = 0x8003,
            DBT_DEVICEREMOVECOMPLETE = 0x8004
        }
        /// <summary>
        /// Only DbcvUnitmask is read, and it follows the three uint fields declared before it.
        /// </summary>
        private struct DEV_BROADCAST_VOLUME
        {
            public uint DbcvSize { get; set; }
            public uint DbcvDevicetype { get; set; }
            public uint DbcvReserved { get; set; }
            public uint DbcvUnitmask { get; set; }
        }
    }
}
