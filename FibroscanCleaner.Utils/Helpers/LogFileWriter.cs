/*
 * Appends timestamped lines to the log file named by RegistryKeyManager, through one lazily
 * created shared instance. Each write opens the file in append mode, writes one line and disposes
 * the writer. Any failure is swallowed, so logging never interrupts the caller.
 */
using System;
using Telvevan.Fibroscan.Registry;
using System.IO;

namespace FibroscanCleaner.Utils.Helpers
{   
    public class LogFileWriter
    {
   
        private static LogFileWriter _instance;
        public static LogFileWriter Instance
        {
            get { return _instance ?? (_instance = new LogFileWriter()); }
        }

        /// <summary>
        /// Yields the local time with milliseconds, a tab, ERR or NFO, a tab, then the message.
        /// </summary>
        private string logFormat = "{0:MM/dd/yy HH:mm:ss.fff}: \t{1}\t{2}";
        
        internal void WriteLog(LogType logType, string comment)
        {
            switch (logType)
            { 
                case LogType.Error:
                    this.WriteLog(string.Format(logFormat, DateTime.Now , "ERR" , comment));
                    break;
                case LogType.Info:
                    this.WriteLog(string.Format(logFormat, DateTime.Now, "NFO", comment));
                    break;
            }
        }

        internal void BreakLine()
        {
            this.WriteLog(string.Empty);
        }

        private void WriteLog(string log)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(RegistryKeyManager.FibroscanLogFilePath,true))
                {
                    sw.WriteLine(log);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
