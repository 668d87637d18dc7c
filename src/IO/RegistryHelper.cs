/*
 * Writes and reads one named registry value under a subkey of a given key, turning any exception
 * into false or null. Writing creates the subkey when it is missing, while reading opens it
 * read-only and never creates it.
 */
using Microsoft.Win32;

namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    public class RegistryHelper
    {
        public static bool SetValue(RegistryKey key, string subKey, RegistryValueKind kind, string name, string value) {
            try {
                RegistryKey registryKey = key.OpenSubKey(subKey, true);
                if (registryKey == null)
                {
                    // A missing subkey is created, closed, then opened again writable so the value
                    // can be set.
                    key.CreateSubKey(subKey).Close();
                    registryKey = key.OpenSubKey(subKey, true);
                }
                registryKey.SetValue(name, value, kind);
                registryKey.Close();
                // This closes the caller's key too, so the caller can't use it after a write.
                key.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static object GetValue(RegistryKey key, string subKey, string name) {
            object result;
            try {
                RegistryKey registryKey = key.OpenSubKey(subKey, false);
                if (registryKey != null)
                {
                    result = registryKey.GetValue(name);
                    registryKey.Close();
                }
                else
                {
                    // A missing subkey gives null, as does an absent value or any exception, so
                    // callers can't tell these cases apart.
                    result = null;
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        public RegistryHelper() {
        }
    }
}
