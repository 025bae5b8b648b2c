/*
 * The four static properties each pass their own value name to GetValue. GetValue opens the
 * Fibroscan key under the local-machine hive, reads that one value and closes the key again before
 * it returns.
 */
using Microsoft.Win32;

namespace Telvevan.Fibroscan.Registry
{
    /// <summary>
    /// Reads the string values under HKEY_LOCAL_MACHINE\SOFTWARE\Telvevan\Fibroscan at every
    /// access. A missing key or value gives null.
    /// </summary>
    public static class RegistryKeyManager
    {
        private const string FibroscanKeyPath = @"SOFTWARE\Telvevan\Fibroscan";

        public static string FolderDataPath
        {
            get { return GetValue("FolderDataPath"); }
        }

        public static string ImportErrosPath
        {
            get { return GetValue("ImportErrosPath"); }
        }

        public static string TempPushPath
        {
            get { return GetValue("TempPushPath"); }
        }

        public static string FibroscanLogFilePath
        {
            get { return GetValue("FibroscanLogFilePath"); }
        }

        private static string GetValue(string name)
        {
            // The using block disposes the key handle even though the value is returned from
            // inside it.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(FibroscanKeyPath))
            {
                // A value stored with a non-string registry type, such as a DWORD, also gives null
                // because of the as cast.
                return key == null ? null : key.GetValue(name) as string;
            }
        }
    }
}
