using System;
using System.Runtime.InteropServices;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// Windows API声明
    /// </summary>
    public class WinAPIHelper
    {
        #region kernel32
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public short Year;
            public short Month;
            public short DayOfWeek;
            public short Day;
            public short Hour;
            public short Minute;
            public short Second;
            public short Milliseconds;
        }

        [DllImport("kernel32.dll")]
        public static extern bool SetSystemTime(ref SYSTEMTIME time);

        [DllImport("kernel32.dll")]
        public static extern void GetSystemTime(out SYSTEMTIME time);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string lpFileName);
        #endregion

        #region user32
        /// <summary>
        /// 任务栏的部位
        /// </summary>
        public enum emPart
        {
            StartMenu,
            FastBegin,
            DesktopIcon,
            Clock,
            ProgramButton
        }

        /// <summary>
        /// 显示或隐藏
        /// </summary>
        public enum emAction
        {
            Show,
            Hide
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct keyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        public delegate int keyboardHookProc(int code, int wParam, ref keyboardHookStruct lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowsHookEx(int idHook, keyboardHookProc callback, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(IntPtr hInstance);

        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(IntPtr idHook, int nCode, int wParam, ref keyboardHookStruct lParam);
        #endregion
    }
}
