/*
 * Translates between the Language enum and two string forms: a language name and a short report
 * code. Name-to-enum parsing sends empty, "None" and unrecognized names to None. Enum-to-name
 * output sends None to an empty string and any unlisted value to "English". Each listed name other
 * than "None" survives a round trip unchanged. GetReportLanguageCode is independent of the name
 * mapping and falls back to "en".
 */
using Telvevan.Fibroscan.Business.Enums;

namespace Telvevan.Fibroscan.Business.Converters
{
    public static class LanguageConverter
    {
        public static Language Convert(string language)
        {
            // A null string matches no case here, so it reaches the default branch and also yields
            // None.
            switch (language)
            {
                case "None":
                // Both the literal "None" and an empty string parse to None, but converting None
                // back gives the empty string, not "None".
                case "":
                    return Language.None;
                case "English":
                    return Language.EnglishUS;
                case "EnglishGB":
                    return Language.EnglishUK;
                case "Chinese":
                    return Language.Chinese;
                case "Japanese":
                    return Language.Japanese;
                case "Russian":
                    return Language.Russian;
                case "Italian":
                    return Language.Italian;
                case "French":
                    return Language.French;
                case "German":
                    return Language.German;
                case "Portuguese":
                    return Language.Portuguese;
                case "PortugueseBrazil":
                    return Language.PortugueseBrazil;
                case "Spanish":
                    return Language.Spanish;
                default:
                    return Language.None;
            }
        }

        public static string Convert(Language language)
        {
            switch (language)
            {
                // Default has the same value as None, so this case covers both names and returns
                // an empty string.
                case Language.None:
                    return string.Empty;
                case Language.EnglishUS:
                    return "English";
                case Language.EnglishUK:
                    return "EnglishGB";
                case Language.Chinese:
                    return "Chinese";
                case Language.Japanese:
                    return "Japanese";
                case Language.Russian:
                    return "Russian";
                case Language.Italian:
                    return "Italian";
                case Language.French:
                    return "French";
                case Language.German:
                    return "German";
                case Language.Portuguese:
                    return "Portuguese";
                case Language.PortugueseBrazil:
                    return "PortugueseBrazil";
                case Language.Spanish:
                    return "Spanish";
                // Any other value cast to Language, for example (Language)5, is written as
                // "English", which parses back as EnglishUS.
                default:
                    return "English";
            }
        }

        public static string GetReportLanguageCode(Language language)
        {
            switch (language)
            {
                case Language.EnglishUS:
                    return "en";
                // Both English variants share "en", so the report code cannot tell US from UK.
                case Language.EnglishUK:
                    return "en";
                case Language.Chinese:
                    return "zh";
                case Language.Japanese:
                    return "ja";
                case Language.Russian:
                    return "ru";
                case Language.Italian:
                    return "it";
                case Language.French:
                    return "fr";
                case Language.German:
                    return "de";
                case Language.Portuguese:
                    return "pt";
                // Portuguese and PortugueseBrazil get distinct codes, "pt" and "br".
                case Language.PortugueseBrazil:
                    return "br";
                case Language.Spanish:
                    return "es";
                // None and Default land here as well and get "en", unlike the name conversion,
                // which gives them an empty string.
                default:
                    return "en";

            }
        }
    }
}
