using System;
using System.Text.RegularExpressions;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// 数据类型帮助类
    /// </summary>
    public class DataTypeHelper
    {
        /// <summary>
        /// 字符串是否为空或为null
        /// </summary>
        /// <param name="data">目标数据</param>
        /// <returns>目标数据是否为空</returns>
        public static bool IsEmpty(string data)
        {
            // Whitespace-only strings have nonzero length and are not empty.
            return data == null || data.Length == 0;
        }

        /// <summary>
        /// 字符串是否为空或为null或是DBNull
        /// </summary>
        /// <param name="data">目标数据</param>
        /// <returns>目标数据是否为空</returns>
        public static bool IsEmpty(object data)
        {
            // Overloads are chosen by static type, so an empty string passed as object is not
            // treated as empty here. Only null and DBNull count.
            return data == null || data == DBNull.Value;
        }

        #region Number

        /// <summary>
        /// 判断字符串是否全是数字
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全是数字</returns>
        public static bool IsInt(string value)
        {
            // Accepts only unsigned digit strings of 1 to 10 characters, so "0000000001" and
            // "9999999999" both match, and a sign or whitespace never does. Regex \d also matches
            // non-ASCII Unicode digits. A null value throws on Length before the regex runs.
            return value.Length > 0 && 
                Regex.IsMatch(value, @"^\d{1,10}$");
        }

        /// <summary>
        /// 判断字符串是否全是Int16型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为Int16类型的值</returns>
        public static bool IsInt16(string value)
        {
            // The empty catch swallows every exception, so any parse failure reads as false. The
            // same holds for the other Is* converters below.
            try
            {
                // Convert.ToInt16 returns 0 for a null string, so null yields true. Parsing uses
                // the current culture and allows surrounding whitespace. Out-of-range values throw
                // OverflowException, which the catch turns into false.
                Convert.ToInt16(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全是Int32型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为Int32类型的值</returns>
        public static bool IsInt32(string value)
        {
            try
            {
                Convert.ToInt32(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全是Int64型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为Int64类型的值</returns>
        public static bool IsInt64(string value)
        {
            try
            {
                Convert.ToInt64(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全是UInt16型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为UInt16类型的值</returns>
        public static bool IsUInt16(string value)
        {
            try
            {
                Convert.ToUInt16(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全是UInt32型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为UInt32类型的值</returns>
        public static bool IsUInt32(string value)
        {
            try
            {
                Convert.ToUInt32(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全部为UInt64类型的值
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为UInt64类型的值</returns>
        public static bool IsUInt64(string value)
        {
            try
            {
                Convert.ToUInt64(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全部为Single类型的值
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为Single类型的值</returns>
        public static bool IsSingle(string value)
        {
            try
            {
                // Parsing uses the current culture, so "1,5" and "1.5" may differ between
                // machines.
                Convert.ToSingle(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否全部为double类型的值
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全部为double类型的值</returns>
        public static bool IsDouble(string value)
        {
            try
            {
                Convert.ToDouble(value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 判断字符串是否为无符号型的数据
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否为无符号型的数据</returns>
        public static bool IsUInt(string value)
        {
            // Same pattern as IsInt, so the two methods always agree.
            return value.Length > 0 && Regex.IsMatch(value, @"^\d{1,10}$");
        }

        /// <summary>
        /// 判断字符串是否全是数字
        /// </summary>
        /// <param name="value">目标数据</param>
        /// <returns>判断字符串是否全是数字</returns>
        public static bool IsNumeric(string value)
        {
            //字符串为空的话，就不是数字
            if (value.Length == 0) return false;

            //判断值是否全部满足数字
            return Regex.IsMatch(value, "^\\d+$|^-\\d+$|^-\\d+\\.?\\d+$|^\\d+\\.?\\d+$");
        }

        #endregion "数字"

        #region DateTime

        /// <summary>
        /// 判断是否时间类型
        /// </summary>
        /// <param name="value">目标字符串</param>
        /// <returns>字符串是否是时间</returns>
        public static bool IsDateTime(string value)
        {
            //定义时间
            DateTime Time;
            //解析时间
            if (!DateTime.TryParse(value, out Time))
                return false;

            //获取时间
            if (Time > DateTime.Parse("9999-12-31")) return false;

            //如果是时间可以用的话，那么久返回真
            return true;
        }

        #endregion "DateTime"

        #region "处理16进制与10进制"
        /// <summary>
        /// 按本机字节序 将 字节数组 转成 32位整数
        /// </summary>
        /// <param name="value">字节数组</param>
        /// <returns>32为整数</returns>
        public static UInt32 Bytes2Int32(byte[] value)
        {
            // Reads only the first 4 bytes and ignores the rest. Fewer than 4 bytes throws. On a
            // little-endian machine {1,0,0,0} gives 1.
            return BitConverter.ToUInt32(value, 0);
        }

        /// <summary>
        ///  按本机字节序 将 字节数组 转成 16位整数
        /// </summary>
        /// <param name="value">字节数组</param>
        /// <returns>16为整数</returns>
        public static UInt16 Bytes2Int16(byte[] value)
        {
            // Reads only the first 2 bytes, so at least 2 are required.
            return BitConverter.ToUInt16(value, 0);
        }

        /// <summary>
        ///  按本机字节序 将 字节数组 转成 16位整数
        /// </summary>
        /// <param name="value">字节数组</param>
        /// <returns>16为整数</returns>
        public static UInt16 Bytes2Int16(char[] value)
        {
            // The byte array matches the char count, so the same length rules apply to the chars.
            var bytes = new byte[value.Length];

            for (var i = 0; i < value.Length; i++)
            {
                bytes[i] = (byte)value[i];
            }
            return Bytes2Int16(bytes);
        }

        /// <summary>
        /// 按本机字节序 将 字节数组 转成 32位整数
        /// </summary>
        /// <param name="value">字节数组</param>
        /// <returns>32为整数</returns>
        public static UInt32 Bytes2Int32(char[] value)
        {
            var bytes = new byte[value.Length];

            for (var i = 0; i < value.Length; i++)
            {
                bytes[i] = (byte)value[i];
            }
            return Bytes2Int32(bytes);
        }
        #endregion
    }
}
