using System;
using System.Linq;
using System.Data;
namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// Looks up translated text in a shared DataTable, matching the key without regard to case and
    /// choosing the output column from the language name.
    /// </summary>
    public class LanguageHelper
    {
        public static DataTable LanguageData;
        public static string Lan_Kind;
        public  static System.Collections.Hashtable Supported_Language;
        
        public static string GetString(string Lan_Key, string Lan_Name)
        {
            DataRow[] drs;
            if (LanguageData != null)
            {
                // Select is set to ignore case, and the key is also lowercased.
                LanguageData.CaseSensitive = false;
                if (Lan_Key != null)
                {
                    // Single quotes are doubled so the key stays a literal inside the filter
                    // expression.
                    drs = LanguageData.Select(string.Format(LanguageHelperStrings.Get(1336), Lan_Key.ToLower().Replace("'", "''")));
                    if (drs.Length > 0)
                    {
                        try
                        {
                            // If the derived column name does not exist, the exception is caught
                            // and the key itself is returned.
                            return drs[0][Lan_Name.Replace(LanguageHelperStrings.Get(1366), LanguageHelperStrings.Get(1372))].ToString();
                        }
                        catch
                        {
                            return Lan_Key;
                        }
                    }
                    else
                    {
                        return Lan_Key;
                    }
                }
                else
                {
                    // A null key gives an empty string, but a null table returns the key
                    // unchanged, including null.
                    return string.Empty;
                }
            }
            else
            {
                return Lan_Key;
            }
        }



        static LanguageHelper()
        {
            LanguageData = null;
            Lan_Kind = LanguageHelperStrings.Get(1378);
            // The table is wrapped so that concurrent callers share one synchronized instance.
            Supported_Language = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
        }
    }
}
