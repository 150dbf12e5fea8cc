// Stand-in for the torneTec visualization host: managed Win32 helpers that deliver
// messages to WinForms controls instead of calling user32.dll.
using System;
using System.Windows.Forms;

namespace torneTec.Common.Interop.Win32Native
{
    public static class User32
    {
        public struct POINT
        {
            public int X;
            public int Y;
        }

        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public POINT pt;
        }

        /// <summary>Whether <paramref name="child"/> is a descendant window of <paramref name="parent"/>.</summary>
        public static bool IsChild(IntPtr parent, IntPtr child)
        {
            Control control = Control.FromHandle(child);
            for (control = control == null ? null : control.Parent; control != null; control = control.Parent)
            {
                if (control.Handle == parent)
                    return true;
            }
            return false;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            // Windows that are not WinForms controls get zero here, whereas user32 delivers the
            // message to any window.
            if (control == null)
                return IntPtr.Zero;
            Message message = Message.Create(hWnd, msg, wParam, lParam);
            control.WindowTarget.OnMessage(ref message);
            return message.Result;
        }

        public static bool TranslateMessage(ref MSG msg)
        {
            // This always returns false and produces no WM_CHAR messages, whereas user32's
            // TranslateMessage posts character messages for key messages.
            return false;
        }

        public static IntPtr DispatchMessage(ref MSG msg)
        {
            return SendMessage(msg.hwnd, (int)msg.message, msg.wParam, msg.lParam);
        }

        /// <summary>The icon is released by <see cref="System.Drawing.Icon.Dispose"/>.</summary>
        public static bool DestroyIcon(IntPtr hIcon)
        {
            // This frees nothing, unlike user32's DestroyIcon, which destroys the icon handle.
            return true;
        }
    }

    public static class MessageIDs
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;
        public const int WM_CANCELMODE = 0x001F;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_MOUSELEAVE = 0x02A3;
        public const int VK_BACK = 0x08;
        public const int VK_RETURN = 0x0D;
        public const int VK_LEFT = 0x25;
        public const int VK_UP = 0x26;
        public const int VK_RIGHT = 0x27;
        public const int VK_DOWN = 0x28;
    }
}
