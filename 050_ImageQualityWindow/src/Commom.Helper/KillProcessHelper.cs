/*
 * Finds the toolbar that holds the tray icons, in the taskbar or in the overflow window, by window
 * class names, then sends it mouse-move messages over a grid covering its client area.
 */
using System;
using System.Runtime.InteropServices;

namespace Commom.Helper
{
    /// <summary>
    /// Clears the notification-area icons that ended processes left behind (Windows): the shell
    /// drops a dead process's icon when the mouse moves over it.
    /// </summary>
    public static class KillProcessHelper
    {
        private const uint WM_MOUSEMOVE = 0x0200;

        /// <summary>The icons shown in the taskbar's notification area.</summary>
        public static void RefreshTrayIcon()
        {
            // Chain: taskbar, notification area, pager, then the icon toolbar.
            IntPtr window = FindWindow("Shell_TrayWnd", null);
            window = FindWindowEx(window, IntPtr.Zero, "TrayNotifyWnd", null);
            window = FindWindowEx(window, IntPtr.Zero, "SysPager", null);
            MoveMouseOver(FindWindowEx(window, IntPtr.Zero, "ToolbarWindow32", null));
        }

        /// <summary>The icons of the overflow area (the hidden icons).</summary>
        public static void RefreshNotifyIcon()
        {
            // The overflow window is top-level, so it is found directly.
            IntPtr window = FindWindow("NotifyIconOverflowWindow", null);
            MoveMouseOver(FindWindowEx(window, IntPtr.Zero, "ToolbarWindow32", null));
        }

        private static void MoveMouseOver(IntPtr toolbar)
        {
            // No toolbar or no client size means nothing is sent.
            if (toolbar == IntPtr.Zero || !GetClientRect(toolbar, out RECT rect))
            {
                return;
            }
            // Steps of 5 pixels: a 100 by 40 area gets 20 × 8 = 160 messages.
            for (int x = 0; x < rect.Right; x += 5)
            {
                for (int y = 0; y < rect.Bottom; y += 5)
                {
                    // lParam holds y in the high word and x in the low: x = 10, y = 20 gives
                    // 0x0014000A.
                    SendMessage(toolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) | x));
                }
            }
        }

        /// <summary>
        /// Client rectangles start at 0, 0, so Right and Bottom are the width and height.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr window, out RECT rect);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);
    }
}
