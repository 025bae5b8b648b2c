/*
 * Supplies the key container name and key file name for a device. Both methods ignore the device
 * type and return the same fixed strings.
 */
using Telvevan.Fibroscan.Business.Enums;

namespace Telvevan.Fibroscan.Business.Helpers
{
    public static class KeyForDeviceHelper
    {
        public static string GetSoftwareKeyContainerName(DeviceType deviceType)
        {
            return "FS_Telvevan";
        }

        public static string GetKeyContainerFileName(DeviceType deviceType)
        {
            return "FS.dat";
        }
    }
}
