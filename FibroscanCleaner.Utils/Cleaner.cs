/*
 * Deletes files from a fixed set of application folders and then optionally empties the
 * application's database tables, reporting each step through an event and a log file. CleanUp
 * drives the sequence: each folder is offered to the caller's predicate, cleaned by
 * CleanFolderContent and reported with a progress value up to 50. CleanDataBase then asks the same
 * predicate about "Database", picks a SQL Server or MySQL cleaner by which matching Windows
 * service is running, and reports 100. Progress events carry either a percentage or, for per-file
 * notices, none. Every message sent to subscribers is also written through the shared
 * LogFileWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telvevan.Fibroscan.Registry;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.ServiceProcess;
using FibroscanCleaner.Utils.Helpers;


namespace FibroscanCleaner.Utils
{
    public delegate void CleanerProgressionChangedEventHandler(object sender, CleanerProgressionChangedEventArgs e);

    /// <summary>
    /// Carries one status line; Progression is null when the message has no percentage, as with
    /// per-file deletion notices.
    /// </summary>
    public class CleanerProgressionChangedEventArgs : EventArgs
    {
        private string _message;
        public string Message
        {
            get { return _message; }
            private set { _message = value; }
        }

        private int? _progression;
        public int? Progression
        {
            get { return _progression; }
            private set { _progression = value; }
        }

        public CleanerProgressionChangedEventArgs(string message)
        {
            this.Progression = null;
            this.Message = message;
        }

        public CleanerProgressionChangedEventArgs(int progression, string message)
        {
            this.Progression = progression;
            this.Message = message;
        }
    }

    public class Cleaner
    {
        /// <summary>
        /// Compared exactly against ServiceController.ServiceName to decide which database engine
        /// is present.
        /// </summary>
        private const string MSSQLServiceName = "MSSQL$SQLEXPRESS";
        private const string MySQLServiceName = "MySQL";
        public event CleanerProgressionChangedEventHandler CleanerProgressionChanged;

        /// <summary>
        /// Filled once by the private constructor from RegistryKeyManager paths read at
        /// construction time.
        /// </summary>
        private readonly List<string> _foldertoDeletes;
        private IDataBaseCleaner _dataBaseCleaner;
        private bool _cleanDataBase;
        /// <summary>
        /// Caller-supplied gate, called with each folder path and with the literal "Database";
        /// returning false skips that step. It is invoked without a null check, so it must be set.
        /// </summary>
        private Predicate<string> _canDelete;

        /// <summary>
        /// Every public constructor chains here, so the folder list exists before the options are
        /// stored.
        /// </summary>
        private Cleaner()
        {
            _foldertoDeletes = new List<string>
            {
                RegistryKeyManager.FolderDataPath,
                RegistryKeyManager.ImportErrosPath,
                RegistryKeyManager.TempPushPath
            };
        }

        /// <summary>
        /// Cleans the database after the folders by default.
        /// </summary>
        public Cleaner(Predicate<string> canDelete):this(canDelete, true)
        {

        }
        public Cleaner(Predicate<string> canDelete, bool cleanDataBase)
            : this()
        {
            _canDelete = canDelete;
            _cleanDataBase = cleanDataBase;
        }

        /// <summary>
        /// Takes the first service in enumeration order that matches either name and is running, so
        /// if both engines run, whichever comes first wins. When nothing matches, the field is left
        /// unchanged.
        /// </summary>
        private void LoadDataBaseCleaner()
        {
            ServiceController[] services = ServiceController.GetServices();

            foreach (ServiceController service in services)
            {
                if (service.ServiceName == MSSQLServiceName && service.Status == ServiceControllerStatus.Running)
                {
                    _dataBaseCleaner = new SQLCleaner();
                    break;
                }                
                if (service.ServiceName == MySQLServiceName && service.Status == ServiceControllerStatus.Running)
                {
                    _dataBaseCleaner = new MySQLCleaner();
                    break;
                }
            }
        }

        /// <summary>
        /// Deletes only files directly inside path; subfolders and their contents are kept. A
        /// missing folder is reported as a message, not as an error.
        /// </summary>
        public void CleanFolderContent(string path)
        {
            try
            {
                // This exception is caught by the handler below, so a null or empty path ends in
                // the generic error message and log entry.
                if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path", "Path cannot be null or empty string");
                
                var directory = new DirectoryInfo(path);

                if (!directory.Exists)
                {
                    this.NotifyCleanerProgressionChanged(null, string.Format("There is no folder with this path {0}", path));
                    return;
                }

                // Each file is deleted before its notice is sent; the first failing delete ends
                // the loop and leaves the remaining files in place.
                foreach (FileInfo file in directory.GetFiles())
                {
                    file.Delete();
                    string message = string.Format("Deleting file : {0}", file.FullName);
                    this.NotifyCleanerProgressionChanged(null, message);
                    this.WriteLogInfo(message);
                }
            }
            catch (Exception ex)
            {
                string message = "Error during folder clean up";
                
                this.NotifyCleanerProgressionChanged(null, message);
                this.WriteLogError(message + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Reports 100 on every outcome (skipped, done or failed) and logs the exception text
        /// instead of rethrowing.
        /// </summary>
        public void CleanDataBase()
        {            
            try
            {
                if (!_canDelete("Database"))
                {
                    string message = "Clean database aborted";
                    this.NotifyCleanerProgressionChanged(100, message);
                    this.WriteLogInfo(message);
                    return;
                }
                // The engine is detected again on each call, so the choice follows whichever
                // service is running at that moment.
                this.LoadDataBaseCleaner();
                _dataBaseCleaner.CleanDataBase();
                string completedMessage = "Clean database completed";
                this.NotifyCleanerProgressionChanged(100, completedMessage);
                this.WriteLogInfo(completedMessage);
            }
            catch (Exception ex)
            {
                string message = "Error during database clean up";
               
                this.NotifyCleanerProgressionChanged(100, message);
                this.WriteLogError(message + Environment.NewLine + ex.ToString());
            }
        }

        public void CleanUp()
        {
            int nbFolder = _foldertoDeletes.Count;

            this.WriteEmptyLine();
            this.WriteLogInfo("Clean Up start");

            if (nbFolder > 0)
            {
                // Integer division: with the three folders from the constructor, increment is 16,
                // so progress reads 16, 32, 48 before the final 100.
                int increment = 50 / nbFolder;
                int progression = 0;

                foreach (string path in _foldertoDeletes)
                {
                    // Advanced before the gate check, so a skipped folder still moves progress
                    // forward.
                    progression += increment;
                    if (_canDelete(path))
                    {
                        // CleanFolderContent catches its own exceptions, so a failing folder does
                        // not stop the loop.
                        CleanFolderContent(path);
                        string completedMessage = string.Format("Clean folder {0} completed", path);
                        this.NotifyCleanerProgressionChanged(progression, completedMessage);
                        this.WriteLogInfo(completedMessage);
                    }
                    else
                    {
                    string abortedMessage = string.Format("Clean folder {0} aborted", path);
                    this.NotifyCleanerProgressionChanged(progression, abortedMessage);
                    this.WriteLogInfo(abortedMessage);
                    }
                }
            }
            // When disabled, progress goes straight from the last folder value to the final 100.
            if (_cleanDataBase)
            {
                CleanDataBase();
            }

            string message = "Clean Up completed";
            this.NotifyCleanerProgressionChanged(100, message);
            this.WriteLogInfo(message );
            
        }

        private void WriteLogInfo(string comment)
        {
            LogFileWriter.Instance.WriteLog(LogType.Info, comment);
        }

        private void WriteLogError(string comment)
        {
            LogFileWriter.Instance.WriteLog(LogType.Error, comment);

        }

        private void WriteEmptyLine()
        {
            LogFileWriter.Instance.BreakLine();
        }

        /// <summary>
        /// Does nothing without subscribers; a null progression selects the message-only
        /// constructor, so receivers can tell the two kinds apart.
        /// </summary>
        protected void NotifyCleanerProgressionChanged(int? progression, string message)
        {

            if (this.CleanerProgressionChanged == null)
                return;

            if (progression != null)
                this.CleanerProgressionChanged(this, new CleanerProgressionChangedEventArgs((int)progression, message));
            else
                this.CleanerProgressionChanged(this, new CleanerProgressionChangedEventArgs(message));   
        }
    }
}
