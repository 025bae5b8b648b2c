/*
 * Turns a space-separated list of probe names into combined ProbeType flags, and turns exact flag
 * values back into display text. Parsing ORs each recognized token into the result. Token order
 * and duplicates therefore change nothing, and unknown tokens are skipped. For example, "Small XL"
 * yields 2|4 = 6. Output recognizes only the three single flags and three listed combinations.
 * Anything else, such as Medium|Small, becomes "None".
 */
using System;
using Telvevan.Fibroscan.Business.Enums;

namespace Telvevan.Fibroscan.Business.Converters
{
    public static class ProbeTypeConverter
    {
        public static ProbeType Convert(string probeType)
        {
            var probeTypeResult = ProbeType.None;
            // more than 1 probe for example
            foreach (var probeTypeSplit in probeType.Split(' '))
                switch (probeTypeSplit)
                {
                    case "Medium":
                        probeTypeResult |= ProbeType.Medium;
                        break;
                    case "Small":
                        probeTypeResult |= ProbeType.Small;
                        break;
                    case "XL":
                        probeTypeResult |= ProbeType.XL;
                        break;
                }
            return probeTypeResult;
        }

        public static string Convert(ProbeType probeType)
        {
            if (probeType == ProbeType.Medium)
            {
                return "Medium";
            }
            if (probeType == ProbeType.Small)
            {
                return "Small";
            }
            if (probeType == ProbeType.XL)
            {
                return "XL";
            }
            // Output uses " | " separators, which still parse back. For example, "Small | XL"
            // splits into "Small", "|" and "XL", and the "|" token is ignored.
            if (probeType == (ProbeType.Medium | ProbeType.Small | ProbeType.XL))
            {
                return "Small | Medium | XL";
            }
            if (probeType == (ProbeType.Small | ProbeType.XL))
            {
                return "Small | XL";
            }
            if (probeType == (ProbeType.Medium | ProbeType.XL))
            {
                return "Medium | XL";
            }
            return "None";
        }
    }
}
