/*
 * Converts between DateTime values and the Windows system clock through WinAPIHelper's SYSTEMTIME
 * structure: one method writes the clock after shifting the time back eight hours, and the other
 * reads the clock back into a DateTime.
 */
using System;
using System.Windows.Forms;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// DateTime相关帮助类
    /// </summary>
    public class DateTimeHelper
    {


        /// <summary>
        /// 修改操作系统当前时间
        /// </summary>
        public static void SetSystemTime(DateTime newTime)
        {
            WinAPIHelper.SYSTEMTIME sysTime = new WinAPIHelper.SYSTEMTIME();
            // The input is shifted back a fixed eight hours before being written, so 00:30 becomes
            // 16:30 on the previous day.
            DateTime utcTime = newTime.AddHours(-8);

            sysTime.Year = Convert.ToInt16(utcTime.Year);
            sysTime.Month = Convert.ToInt16(utcTime.Month);
            sysTime.Day = Convert.ToInt16(utcTime.Day);
            // DayOfWeek converts to its enum number, Sunday being 0; milliseconds are never set.
            sysTime.DayOfWeek = Convert.ToInt16(utcTime.DayOfWeek);
            sysTime.Hour = Convert.ToInt16(utcTime.Hour);
            sysTime.Minute = Convert.ToInt16(utcTime.Minute);
            sysTime.Second = Convert.ToInt16(utcTime.Second);
            WinAPIHelper.SetSystemTime(ref sysTime);
        }
        /// <summary>
        /// 获取系统时间
        /// </summary>
        /// <returns>DateTime</returns>
        public static DateTime GetSystemTime()
        {
            try
            {
                WinAPIHelper.SYSTEMTIME time = new WinAPIHelper.SYSTEMTIME();
                WinAPIHelper.GetSystemTime(out time);
                // No eight-hour shift is applied on the way back, and milliseconds are dropped.
                return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
            }
            catch
            {
                // If the read fails, local time is returned instead.
                return DateTime.Now;
            }
        }    
    }
}
