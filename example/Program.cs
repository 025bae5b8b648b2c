/*
 * Command-line entry point with two modes. The convert mode parses a language text and a probe
 * text with the converters and prints each result together with its conversion back to text. The
 * clean mode runs Cleaner, asks on the console before each path is cleaned, and prints every
 * progress event.
 */
using System;
using FibroscanCleaner.Utils;
using Telvevan.Fibroscan.Business.Converters;
using Telvevan.Fibroscan.Business.Enums;

namespace Example
{
    /// <summary>
    /// Usage: Example.exe convert LANGUAGE PROBES | Example.exe clean
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "convert")
            {
                Language language = LanguageConverter.Convert(args[1]);
                Console.WriteLine("Language: {0} ({1}) -> \"{2}\"", language, LanguageConverter.GetReportLanguageCode(language), LanguageConverter.Convert(language));
                ProbeType probeType = ProbeTypeConverter.Convert(args[2]);
                Console.WriteLine("ProbeType: {0} -> \"{1}\"", probeType, ProbeTypeConverter.Convert(probeType));
                return 0;
            }
            if (args.Length == 1 && args[0] == "clean")
            {
                // Ask is handed to Cleaner as the predicate that decides, path by path, whether
                // cleaning may go ahead.
                var cleaner = new Cleaner(Ask);
                cleaner.CleanerProgressionChanged += OnCleanerProgressionChanged;
                cleaner.CleanUp();
                return 0;
            }
            // Any other argument count or verb ends here with exit code 1.
            Console.WriteLine("Usage: Example.exe convert LANGUAGE PROBES | Example.exe clean");
            return 1;
        }

        private static void OnCleanerProgressionChanged(object sender, CleanerProgressionChangedEventArgs e)
        {
            // Events with no progression print a dash in place of the number.
            Console.WriteLine("{0} {1}", e.Progression.HasValue ? e.Progression.ToString() : "-", e.Message);
        }

        private static bool Ask(string path)
        {
            Console.Write("Clean {0}? (y/n) ", path);
            // Only an exact lower-case "y" approves; "Y", any other text, or null at the end of
            // input refuses.
            return Console.ReadLine() == "y";
        }
    }
}
