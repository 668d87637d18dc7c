using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class WindowsStandInTests
    {
        [DllImport("libwin32.so")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("libwin32.so")]
        private static extern int PressKey(int vkCode);

        [Fact]
        public void SetSystemTimeThenGetSystemTimeGivesUtc()
        {
            var beijing = new DateTime(2030, 6, 15, 20, 30, 0);
            DateTimeHelper.SetSystemTime(beijing);
            var utc = DateTimeHelper.GetSystemTime();
            Assert.InRange((utc - beijing.AddHours(-8)).TotalSeconds, 0, 2);
        }

        [Fact]
        public void ShowHideTaskbarHidesAndShowsParts()
        {
            IntPtr tray = WinAPIHelper.FindWindow("Shell_Traywnd", null);
            IntPtr clock = WinAPIHelper.FindWindowEx(WinAPIHelper.FindWindowEx(tray, IntPtr.Zero, "TrayNotifyWnd", null), IntPtr.Zero, "TrayClockWClass", null);
            IntPtr start = WinAPIHelper.FindWindowEx(tray, IntPtr.Zero, "Button", null);

            ApplicationInfo.ShowHideTaskbar(WinAPIHelper.emPart.Clock, WinAPIHelper.emAction.Hide);
            Assert.False(IsWindowVisible(clock));
            Assert.True(IsWindowVisible(start));
            ApplicationInfo.ShowHideTaskbar(WinAPIHelper.emPart.Clock, WinAPIHelper.emAction.Show);
            Assert.True(IsWindowVisible(clock));

            ApplicationInfo.ShowHideTaskbar(WinAPIHelper.emPart.StartMenu, WinAPIHelper.emAction.Hide);
            Assert.False(IsWindowVisible(start));
            ApplicationInfo.ShowHideTaskbar(WinAPIHelper.emPart.StartMenu, WinAPIHelper.emAction.Show);
            Assert.True(IsWindowVisible(start));
        }

        [Fact]
        public void KeyboardHookSwallowsHookedKeys()
        {
            var app = new ApplicationInfo();
            app.HookedKeys.Add(Keys.LWin);
            app.hook();
            for (int i = 0; i < 3; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            Assert.Equal(1, PressKey((int)Keys.LWin));
            Assert.Equal(0, PressKey((int)Keys.A));
            app.unhook();
            Assert.Equal(-1, PressKey((int)Keys.LWin));
        }

        [Fact]
        public void IsConnectInternetAgreesWithTheNetworkInterfaces()
        {
            bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            Assert.Equal(up, NetUtil.IsConnectInternet());
        }

        [Fact]
        public void RunCmdReturnsTheCommandsOutput()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", TestFiles.Stubs + ":" + path);
            try
            {
                Assert.Equal("hello cmd", ApplicationInfo.RunCmd("echo hello cmd", true).Trim());
                Assert.Equal("", ApplicationInfo.RunCmd("head -n 1", true));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
