/*
 * Severity tags that LogFileWriter renders as ERR or NFO.
 */
namespace FibroscanCleaner.Utils.Helpers
{
    internal enum LogType
    {
        Error = 0,
        Info = 1
    }
}
