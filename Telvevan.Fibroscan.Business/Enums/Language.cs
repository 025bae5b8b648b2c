/*
 * Languages keyed by numeric codes. None and Default share zero, so they compare equal and every
 * switch treats them identically.
 */
namespace Telvevan.Fibroscan.Business.Enums
{
    public enum Language
    {
        None = 0,
        Default = 0,
        EnglishUS = 1033,
        EnglishUK = 2057,
        Chinese = 2052,
        French = 1036,
        German = 1031,
        Italian = 1040,
        Japanese = 17,
        Russian = 1049,
        Portuguese = 2070,
        PortugueseBrazil = 1046,
        Spanish = 3082
    }
}
