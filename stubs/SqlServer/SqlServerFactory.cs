// Stand-in for SQL Server: SQL Server does not run on these machines. This ADO.NET provider hands the
// work to SQLite (a file database) and does what SQL Server would do with the SQL the library sends.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer.StandIn
{
    /// <summary>Provider factory, registered by the host under the providerName of the connection string.</summary>
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public const string ProviderName = "SqlServer.StandIn";

        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }
    }

    /// <summary>A SQLite connection whose commands speak SQL Server's dialect.</summary>
    public class SqlServerConnection : SqliteConnection
    {
        public override SqliteCommand CreateCommand()
        {
            return new SqlServerCommand { Connection = this, CommandTimeout = DefaultTimeout, Transaction = Transaction };
        }
    }

    /// <summary>A SQLite command that turns the T-SQL it is given into SQLite's dialect.</summary>
    public class SqlServerCommand : SqliteCommand
    {
        public override string CommandText
        {
            get { return base.CommandText; }
            set { base.CommandText = Translate(value); }
        }

        public override SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            BindGuidsAsText();
            return base.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            BindGuidsAsText();
            return base.ExecuteNonQuery();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SqlServerDataReader(ExecuteReader(behavior));
        }

        /// <summary>First value of the first row, typed as SQL Server types it (COUNT(*) is an int).</summary>
        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
                return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>uniqueidentifier values are kept as text, in the form the library writes in its SQL.</summary>
        private void BindGuidsAsText()
        {
            foreach (SqliteParameter parameter in Parameters)
            {
                if (parameter.Value is System.Guid)
                {
                    parameter.SqliteType = SqliteType.Text;
                    parameter.Value = parameter.Value.ToString();
                }
            }
        }

        /// <summary>
        /// T-SQL to SQLite: drops (nolock) and dbo., isnull( becomes ifnull(, SELECT [DISTINCT] TOP n becomes LIMIT n;
        /// a CREATE TABLE compares text and uniqueidentifier columns without regard to case, as SQL Server's default collation does.
        /// </summary>
        public static string Translate(string sql)
        {
            if (sql == null)
                return null;
            sql = Regex.Replace(sql, @"\s*\(\s*nolock\s*\)", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdbo\.", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^(\s*select\s+(?:distinct\s+)?)top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = top.Groups[1].Value + sql.Substring(top.Length) + " LIMIT " + top.Groups[2].Value;
            if (Regex.IsMatch(sql, @"\bcreate\s+table\b", RegexOptions.IgnoreCase))
            {
                sql = Regex.Replace(sql, @"\(\s*max\s*\)", string.Empty, RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\b(uniqueidentifier|n?varchar|n?char|n?text)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
            }
            return sql;
        }
    }
}
