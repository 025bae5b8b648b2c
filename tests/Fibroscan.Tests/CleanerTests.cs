/*
 * Integration tests that drive Cleaner against real folders, a log file, registry values and a
 * local MySQL database. Each progress event is recorded as "progression message" text, and the
 * tests compare that list in order. The constructor prepares fresh folders and registry values for
 * every test, and Dispose removes the folders. Before each database test, the database helpers
 * reset every table to one row so the result can be checked by counting rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FibroscanCleaner.Utils;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fibroscan.Tests
{
    /// <summary>
    /// Sets the registry values (in the store that MONO_REGISTRY_PATH names) to three new folders
    /// holding one file each, and RUNNING_SERVICES to a list that holds MySQL.
    /// </summary>
    public class CleanerTests : IDisposable
    {
        /// <summary>
        /// Expected start of each log entry: two-digit fields separated by slashes, a time with
        /// three-digit milliseconds, then a colon, a space and a tab. The tests append the level
        /// and the message.
        /// </summary>
        private const string LogLine = @"^\d\d/\d\d/\d\d \d\d:\d\d:\d\d\.\d{3}: \t";
        /// <summary>
        /// These are the tables that CleanDataBase is expected to empty; InsertRows and the row
        /// counts both iterate this list.
        /// </summary>
        private static readonly string[] Tables = { "accounts", "attendingpushfile", "exam", "measurement", "patient", "scheduledexam" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random folder tree
        /// under the temp directory.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// A null progression formats as empty text, so file messages are recorded with a leading
        /// space, for example " Deleting file : ...".
        /// </summary>
        private readonly List<string> _events = new List<string>();
        private readonly string _logFile;

        public CleanerTests()
        {
            // Each name serves as both the folder name and the registry value name: folder
            // FolderDataPath holds file.dat containing the text FolderDataPath, and the registry
            // value FolderDataPath points to that folder.
            foreach (string name in new[] { "FolderDataPath", "ImportErrosPath", "TempPushPath" })
            {
                Directory.CreateDirectory(Path.Combine(_root, name));
                File.WriteAllText(Path.Combine(_root, name, "file.dat"), name);
                SetRegistryValue(name, Path.Combine(_root, name));
            }
            _logFile = Path.Combine(_root, "cleaner.log");
            // The log file is not created here; the tests read it only after Cleaner has written
            // it.
            SetRegistryValue("FibroscanLogFilePath", _logFile);
            // The database tests rely on MySQL appearing in this list, and one test clears the
            // variable to reach the error path.
            Environment.SetEnvironmentVariable("RUNNING_SERVICES", "Spooler;MySQL");
        }

        public void Dispose()
        {
            // The recursive delete removes the folders and the log file. Registry values and the
            // environment variable stay, but the next constructor overwrites them.
            Directory.Delete(_root, true);
        }

        [Fact]
        public void CleanFolderContent_DeletesFilesAndKeepsSubfolders()
        {
            string folder = Path.Combine(_root, "FolderDataPath");
            string missing = Path.Combine(_root, "missing");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "kept.dat"), "kept");
            // This predicate approves every path, and database cleaning is off.
            Cleaner cleaner = this.CreateCleaner(path => true, false);

            cleaner.CleanFolderContent(folder);
            cleaner.CleanFolderContent(missing);
            // The three calls cover an existing folder, a missing one and an empty path. Only the
            // first deletes anything, and sub/kept.dat survives, so only top-level files are
            // removed.
            cleaner.CleanFolderContent(string.Empty);

            Assert.Equal(new[] { " Deleting file : " + Path.Combine(folder, "file.dat"), " There is no folder with this path " + missing, " Error during folder clean up" }, _events);
            Assert.False(File.Exists(Path.Combine(folder, "file.dat")));
            Assert.True(File.Exists(Path.Combine(folder, "sub", "kept.dat")));
        }

        [Fact]
        public void CleanUp_ReportsEachRegistryFolderThenCompletes()
        {
            string data = Path.Combine(_root, "FolderDataPath");
            string errors = Path.Combine(_root, "ImportErrosPath");
            string push = Path.Combine(_root, "TempPushPath");

            // The predicate refuses only the ImportErrosPath folder. The expected events show that
            // folder aborted with its file kept, the other two folders cleaned, and then a final
            // completion at 100.
            this.CreateCleaner(path => path != errors, false).CleanUp();

            Assert.Equal(new[]
            {
                " Deleting file : " + Path.Combine(data, "file.dat"),
                "16 Clean folder " + data + " completed",
                "32 Clean folder " + errors + " aborted",
                " Deleting file : " + Path.Combine(push, "file.dat"),
                "48 Clean folder " + push + " completed",
                "100 Clean Up completed"
            }, _events);
            Assert.True(File.Exists(Path.Combine(errors, "file.dat")));
        }

        [Fact]
        public void CleanUp_WritesInfoErrorAndBlankLinesToTheLogFile()
        {
            Cleaner cleaner = this.CreateCleaner(path => false, false);

            // Running two CleanUp calls around a null-path call checks that the log is appended
            // to: each run starts with a blank line, and the error entry is followed by exception
            // text that begins with the type name.
            cleaner.CleanUp();
            cleaner.CleanFolderContent(null);
            cleaner.CleanUp();

            string[] lines = File.ReadAllLines(_logFile);
            int secondStart = Array.LastIndexOf(lines, string.Empty);
            Assert.Equal(string.Empty, lines[0]);
            Assert.Matches(LogLine + "NFO\tClean Up start$", lines[1]);
            Assert.Matches(LogLine + "NFO\tClean Up completed$", lines[5]);
            Assert.Matches(LogLine + "ERR\tError during folder clean up$", lines[6]);
            Assert.StartsWith("System.ArgumentNullException", lines[7]);
            Assert.True(secondStart > 7);
            Assert.Matches(LogLine + "NFO\tClean Up start$", lines[secondStart + 1]);
        }

        [Fact]
        public void CleanDataBase_EmptiesEveryTableOfTheRunningMySQL()
        {
            InsertRows();

            // The second argument turns on database cleaning, and a single event at 100 is
            // expected.
            this.CreateCleaner(path => true, true).CleanDataBase();

            Assert.Equal(new[] { "100 Clean database completed" }, _events);
            Assert.All(Tables, table => Assert.Equal(0, CountRows(table)));
            Assert.Matches(LogLine + "NFO\tClean database completed", File.ReadAllText(_logFile));
        }

        [Fact]
        public void CleanDataBase_WithoutAccountsTable_EmptiesTheOthers()
        {
            InsertRows();
            ExecuteSql("RENAME TABLE accounts TO accounts_kept");
            try
            {
                this.CreateCleaner(path => true, true).CleanDataBase();
            }
            finally
            {
                ExecuteSql("RENAME TABLE accounts_kept TO accounts");
            }

            Assert.Equal(new[] { "100 Clean database completed" }, _events);
            Assert.Equal(1, CountRows("accounts"));
            Assert.All(Tables.Where(table => table != "accounts"), table => Assert.Equal(0, CountRows(table)));
        }

        [Fact]
        public void CleanDataBase_RefusedByThePredicate_KeepsEveryRow()
        {
            InsertRows();

            // Refusing only the text "Database" aborts the database step, which shows the
            // predicate is asked with that text.
            this.CreateCleaner(path => path != "Database", true).CleanDataBase();

            Assert.Equal(new[] { "100 Clean database aborted" }, _events);
            Assert.All(Tables, table => Assert.Equal(1, CountRows(table)));
        }

        [Fact]
        public void CleanDataBase_WithNoServiceRunning_ReportsAndLogsTheError()
        {
            // With no running service listed, the error is expected at progression 100, and the
            // logged error line is directly followed by a NullReferenceException line.
            Environment.SetEnvironmentVariable("RUNNING_SERVICES", null);

            this.CreateCleaner(path => true, true).CleanDataBase();

            Assert.Equal(new[] { "100 Error during database clean up" }, _events);
            string log = File.ReadAllText(_logFile);
            Assert.Matches(LogLine + "ERR\tError during database clean up" + Environment.NewLine + "System.NullReferenceException", log);
        }

        private Cleaner CreateCleaner(Predicate<string> canDelete, bool cleanDataBase)
        {
            var cleaner = new Cleaner(canDelete, cleanDataBase);
            cleaner.CleanerProgressionChanged += (sender, e) => _events.Add(string.Format("{0} {1}", e.Progression, e.Message));
            return cleaner;
        }

        private static void SetRegistryValue(string name, string value)
        {
            // CreateSubKey opens the key writable, creating it and any missing parents, so the
            // constructor also works on an empty registry store.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Telvevan\Fibroscan"))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Leaves exactly one row in each table.
        /// </summary>
        private static void InsertRows()
        {
            foreach (string table in Tables)
            {
                // Clearing each table first keeps rows from piling up when an earlier test left
                // its row in place.
                ExecuteSql(string.Format("DELETE FROM {0}", table));
                ExecuteSql(string.Format("INSERT INTO {0} (id) VALUES (@id)", table), 1);
            }
        }

        private static int CountRows(string table)
        {
            // ExecuteScalar returns COUNT(*) as a 64-bit number, so Convert.ToInt32 is used rather
            // than a cast.
            return Convert.ToInt32(ExecuteSql(string.Format("SELECT COUNT(*) FROM {0}", table)));
        }

        private static object ExecuteSql(string sql, object id = null)
        {
            using (var connection = new MySqlConnection("server=localhost;USER=root;DATABASE=fibroscan;"))
            {
                using (var command = new MySqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@id", id);
                    connection.Open();
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
