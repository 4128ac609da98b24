// Stand-in for the host's administration library (RegistryAccess, modLibrary): the host can't be had.
using System;
using Microsoft.Win32;

namespace CylaTia.Administration
{
    public static class RegistryAccess
    {
        /// <summary>Reads HKEY_LOCAL_MACHINE\Key\ValueName; Default when the key or value is missing.
        /// Machine is "" for this machine.</summary>
        public static string GetRegistryString(string Key, string ValueName, string Default, string Machine)
        {
            return Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + Key, ValueName, Default) ?? Default);
        }

        public static long GetRegistryLong(string Key, string ValueName, long Default, string Machine)
        {
            return Convert.ToInt64(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + Key, ValueName, Default) ?? Default);
        }
    }

    public static class modLibrary
    {
        /// <summary>The directory of the running program.</summary>
        public static string GetApplicationDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        }
    }
}
