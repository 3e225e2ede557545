using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using SqlServer.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melreza.Data.Generic.Tests
{
    /// <summary>
    /// A fresh SQLite file for each test class: registers the SQL Server stand-in, points the
    /// connection string's DataDirectory at a new folder and runs the schema there.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// The name both of the connection string and of the section passed to every data call.
        /// </summary>
        public const string Section = "GENERIC";

        public Database()
        {
            DbProviderFactories.RegisterFactory(SqlServerFactory.ProviderName, SqlServerFactory.Instance);
            // A new folder per fixture keeps one test class's data out of the next.
            string s_directory = Path.Combine(Path.GetTempPath(), "melreza-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_directory);
            // |DataDirectory| in the connection string resolves from this process-wide setting.
            // That is why the tests run one at a time, and why it must be set before the schema
            // runs.
            AppDomain.CurrentDomain.SetData("DataDirectory", s_directory);
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Generic.sql")));
        }

        /// <summary>Runs the test's own SQL, for the tables no class writes.</summary>
        public static void Execute(string p_s_sql)
        {
            using (DbConnection o_connection = SqlServerFactory.Instance.CreateConnection())
            {
                o_connection.ConnectionString = ConfigurationManager.ConnectionStrings[Section].ConnectionString;
                o_connection.Open();
                DbCommand o_command = o_connection.CreateCommand();
                // The whole schema file runs as one command, so its statements run as a single
                // batch.
                o_command.CommandText = p_s_sql;
                o_command.ExecuteNonQuery();
            }
        }
    }
}
