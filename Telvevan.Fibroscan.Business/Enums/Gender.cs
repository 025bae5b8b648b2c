/*
 * Patient gender codes, with zero as Unknown, the enum's default value.
 */
namespace Telvevan.Fibroscan.Business.Enums
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
