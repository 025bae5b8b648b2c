/*
 * Empties the application's data tables in a local database, with one implementation per engine
 * behind a single CleanDataBase call. Each subclass supplies a fixed connection string and a
 * multi-statement batch, opens a connection, runs the batch once and closes it. The MySQL variant
 * builds its batch each time it is read, adding the accounts table only when a schema lookup finds
 * it. The SQL Server variant returns a constant DELETE batch.
 */
using System;
using System.Linq;
using System.Text;
using Telvevan.Fibroscan.Registry;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.ServiceProcess;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace FibroscanCleaner.Utils
{
    public interface IDataBaseCleaner
    {
        void CleanDataBase();
    }

    public abstract class DataBaseCleaner : IDataBaseCleaner
    {
        /// <summary>
        /// Subclasses return one batch of statements; an empty value makes CleanDataBase return
        /// without connecting.
        /// </summary>
        protected abstract string Query { get; }
        protected abstract string ConnectionString { get; }

        public abstract void CleanDataBase();
    }

    public class MySQLCleaner : DataBaseCleaner
    {
        protected override string ConnectionString
        {
            // Targets the fibroscan schema on the local server, the same schema name that Exists
            // queries.
            get { return "server=localhost;USER=root;DATABASE=fibroscan;Allow User Variables=true;charset=utf8;"; }
        }

        protected override string Query
        {
            // Each read runs the Exists lookup on its own connection, so CleanDataBase, which
            // reads Query twice, performs that lookup twice.
            get 
            {
                System.Text.StringBuilder stringBuilder = new StringBuilder();
                if (Exists("accounts"))
                {
                    stringBuilder.Append("TRUNCATE TABLE accounts;");
                }
               // TRUNCATE empties each table entirely; the statements run in this order as one
               // batch.
               stringBuilder.Append(@"TRUNCATE TABLE attendingpushfile;
                                   TRUNCATE TABLE exam;
                                   TRUNCATE TABLE measurement;
                                   TRUNCATE TABLE patient;
                                   TRUNCATE TABLE scheduledexam;");                    
                return  stringBuilder.ToString();
                
            }
        }

        public override void CleanDataBase()
        {
            if (string.IsNullOrEmpty(this.Query) || string.IsNullOrEmpty(this.ConnectionString)) return;
        
            using (var connection = new MySqlConnection(this.ConnectionString))
            {
                using (var command = new MySqlCommand(this.Query, connection))
                {
                    connection.Open();

                    command.ExecuteNonQuery();

                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Counts information_schema entries for the table name within the fibroscan schema and
        /// returns true only when exactly one row matches. The name is bound as a parameter, not
        /// spliced into the text.
        /// </summary>
        private bool Exists(string tableName)
        {            
            string query = 
                                     @"SELECT COUNT(*)
                                        FROM information_schema.tables 
                                        WHERE table_schema = 'fibroscan' 
                                        AND table_name = @tableName;";
            int result; 
            using (var connection = new MySqlConnection(this.ConnectionString))
            {
                using (var command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@tableName", tableName);
                    connection.Open();
                    result = Convert.ToInt32(command.ExecuteScalar());
                    connection.Close();
                }
            }
            return result == 1;
            
        }
    }

    internal class SQLCleaner : DataBaseCleaner
    {
        protected override string ConnectionString
        {
            // Uses Windows authentication (SSPI) against the local SQLEXPRESS instance, so the
            // process account must be allowed to delete rows.
            get { return "Data Source=.\\SQLEXPRESS;Integrated Security=SSPI; Initial Catalog=fibroscan"; }
        }

        protected override string Query
        {
           get 
            {
                // DELETE without FROM is valid T-SQL and removes every row of each table in turn
                // within one batch.
                return @"DELETE attendingpushfile;
                           DELETE exam;
                           DELETE measurement;
                           DELETE patient;
                           DELETE scheduledexam;";                    
            }
        }
        public override void CleanDataBase()
        {
            if (string.IsNullOrEmpty(this.Query) || string.IsNullOrEmpty(this.ConnectionString)) return;

            using (var connection = new SqlConnection(this.ConnectionString))
            {
                using (var command = new SqlCommand(this.Query,connection))
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
        }
    }
}
