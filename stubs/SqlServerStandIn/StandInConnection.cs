// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// A connection of the stand-in: wraps a Mono SQLite connection. On open it turns on foreign keys and,
    /// when the database has no tables yet, runs Database/Schema.sql (when that file exists).
    /// </summary>
    public sealed class StandInConnection : DbConnection
    {
        static StandInConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CharIndexFunction));
            SqliteFunction.RegisterFunction(typeof(ConcatFunction));
        }

        string connectionString = "";
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public StandInConnection() => Inner.StateChange += (s, e) => OnStateChange(e);
        public StandInConnection(string connectionString) : this() => ConnectionString = connectionString;

        public override string ConnectionString
        {
            get => connectionString;
            set => connectionString = value ?? "";
        }

        /// <summary>
        /// This is always "main", and ServerVersion gives the SQLite version, where SqlConnection
        /// reports the current database name and the SQL Server version.
        /// </summary>
        public override string Database => "main";
        public override string DataSource => FilePath();
        public override string ServerVersion => SqliteConnection.SQLiteVersion;
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => StandInProviderFactory.Instance;

        /// <summary>
        /// SqlConnection.ChangeDatabase switches database, but here every call throws.
        /// </summary>
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("The SQL Server stand-in has one database.");

        public override void Open()
        {
            // A second Open returns quietly, whereas SqlConnection.Open throws
            // InvalidOperationException when the connection is already open.
            if (Inner.State == ConnectionState.Open) return;
            Inner.ConnectionString = new DbConnectionStringBuilder { { "Data Source", FilePath() } }.ConnectionString;
            Inner.Open();
            using (var cmd = Inner.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys = ON";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'";
                if (Convert.ToInt64(cmd.ExecuteScalar()) > 0) return;
                var schema = DatabaseFiles.Find("Schema.sql");
                if (schema == null) return;
                using (var tx = Inner.BeginTransaction())
                {
                    cmd.Transaction = tx;
                    cmd.CommandText = File.ReadAllText(schema);
                    cmd.ExecuteNonQuery();
                    tx.Commit();
                }
            }
        }

        public override void Close() => Inner.Close();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Inner.State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            // The isolation level is ignored, unlike SqlConnection.BeginTransaction, which applies
            // it to the new transaction.
            return new StandInTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>The database file: the connection string's Data Source, |DataDirectory| expanded.</summary>
        string FilePath()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var source = builder.TryGetValue("Data Source", out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";
            const string token = "|DataDirectory|";
            if (source.StartsWith(token, StringComparison.OrdinalIgnoreCase))
            {
                var dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(dir)) dir = AppDomain.CurrentDomain.BaseDirectory;
                source = Path.Combine(dir, source.Substring(token.Length).TrimStart('/', '\\'));
            }
            return source;
        }
    }

    /// <summary>T-SQL's CHARINDEX(needle, haystack[, start]): 1-based, 0 when absent, case-insensitive like SQL Server's default collation.</summary>
    [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
    sealed class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
            string needle = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            string haystack = Convert.ToString(args[1], CultureInfo.InvariantCulture);
            int start = args.Length > 2 && !(args[2] is DBNull) ? Math.Max(Convert.ToInt32(args[2], CultureInfo.InvariantCulture) - 1, 0) : 0;
            if (start > haystack.Length) return 0L;
            return (long)haystack.IndexOf(needle, start, StringComparison.OrdinalIgnoreCase) + 1;
        }
    }

    /// <summary>CONCAT(a, b, ...): NULLs count as empty text (SQLite before 3.44 lacks it).</summary>
    [SqliteFunction(Name = "CONCAT", Arguments = -1, FuncType = FunctionType.Scalar)]
    sealed class ConcatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var text = "";
            foreach (var a in args) text += a is DBNull ? "" : Convert.ToString(a, CultureInfo.InvariantCulture);
            return text;
        }
    }

    /// <summary>Finds Database/... files: in the base directory, then its bin/, then beside this assembly.</summary>
    static class DatabaseFiles
    {
        internal static string Find(string relative)
        {
            var dirs = new[]
            {
                AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin"),
                Path.GetDirectoryName(typeof(DatabaseFiles).Assembly.Location),
            };
            foreach (var d in dirs)
            {
                var path = Path.Combine(d, "Database", relative);
                if (File.Exists(path)) return path;
                var folder = Path.GetDirectoryName(path);
                if (!Directory.Exists(folder)) continue;
                foreach (var f in Directory.GetFiles(folder))
                    if (string.Equals(Path.GetFileName(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) return f;
            }
            return null;
        }
    }
}
