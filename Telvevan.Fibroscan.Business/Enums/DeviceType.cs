/*
 * Device models identified by fixed numeric codes, with zero meaning Unknown.
 */
namespace Telvevan.Fibroscan.Business.Enums
{
    public enum DeviceType
    {
        Unknown = 0,
        FS502 = 65,
        FS402 = 66,
        FS502Touch = 67,   
        FSEcho = 69
    }
}
