/*
 * Probe sizes as powers of two, so several can combine into one flagged value.
 */
using System;

namespace Telvevan.Fibroscan.Business.Enums
{
    [Flags]
    public enum ProbeType
    {
        None = 0,
        Medium = 1,
        Small = 2,
        XL = 4,
    }
}
