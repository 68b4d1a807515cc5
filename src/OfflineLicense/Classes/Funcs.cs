/*
 * Reads a value under HKEY_LOCAL_MACHINE as text, giving an empty string when the key or the value
 * is absent.
 */
using Microsoft.Win32;

namespace OfflineLicense.Classes
{
    public static class Funcs
    {
        public static string ReadKey(string key, string name)
        {
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key))
            {
                object value = regKey == null ? null : regKey.GetValue(name);
                return value == null ? "" : value.ToString();
            }
        }
    }
}
