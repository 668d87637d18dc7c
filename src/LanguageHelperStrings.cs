using System.Collections.Generic;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// LanguageHelper的字符串表：键为表中的偏移量（每项为4字节长度加UTF-16字符）
    /// </summary>
    internal static class LanguageHelperStrings
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 1336, "Lan_Key='{0}'" },
            { 1366, "-" },
            { 1372, "_" },
            { 1378, "zh-CN" }
        };

        internal static string Get(int id)
        {
            return Strings[id];
        }
    }
}
