/*
 * Unit tests for the text conversions of languages and probe sets, and for the key-container names
 * chosen per device type. They need no registry, files or database.
 */
using Telvevan.Fibroscan.Business.Converters;
using Telvevan.Fibroscan.Business.Enums;
using Telvevan.Fibroscan.Business.Helpers;
using Xunit;

namespace Fibroscan.Tests
{
    public class BusinessTests
    {
        [Fact]
        public void LanguageConverter_ConvertsTextToLanguageAndBack()
        {
            // The text "EnglishGB" maps to Language.EnglishUK, and converting that enum back gives
            // "EnglishGB" again.
            Assert.Equal(Language.EnglishUK, LanguageConverter.Convert("EnglishGB"));
            Assert.Equal("EnglishGB", LanguageConverter.Convert(Language.EnglishUK));
            // The report code comes from the parsed enum, so "PortugueseBrazil" yields "br".
            Assert.Equal("br", LanguageConverter.GetReportLanguageCode(LanguageConverter.Convert("PortugueseBrazil")));
            // Unrecognised text such as "english" yields Language.None.
            Assert.Equal(Language.None, LanguageConverter.Convert("english"));
        }

        [Fact]
        public void ProbeTypeConverter_ConvertsSeveralProbes()
        {
            // Probe text lists flags separated by " | ", and they are combined into one flags
            // value.
            Assert.Equal(ProbeType.Small | ProbeType.XL, ProbeTypeConverter.Convert("Small | XL"));
            // The output lists the flags as Small, Medium, XL whatever order they were combined
            // in.
            Assert.Equal("Small | Medium | XL", ProbeTypeConverter.Convert(ProbeType.Medium | ProbeType.Small | ProbeType.XL));
            Assert.Equal("None", ProbeTypeConverter.Convert(ProbeType.Medium | ProbeType.Small));
        }

        [Fact]
        public void KeyForDeviceHelper_NamesTheKeyContainer()
        {
            // FS502 gives the container name "FS_Telvevan", and FSEcho gives the file name
            // "FS.dat".
            Assert.Equal("FS_Telvevan", KeyForDeviceHelper.GetSoftwareKeyContainerName(DeviceType.FS502));
            Assert.Equal("FS.dat", KeyForDeviceHelper.GetKeyContainerFileName(DeviceType.FSEcho));
        }
    }
}
