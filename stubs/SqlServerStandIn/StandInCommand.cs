// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// A command of the stand-in. Takes any DbParameter and copies name and value into Mono SQLite parameters when
    /// it runs. "exec Name @a, @b" text and CommandType.StoredProcedure run Database/Procedures/Name.sql.
    /// Results are read whole into a <see cref="StandInDataReader"/>: one result set per statement that returns rows.
    /// </summary>
    public sealed class StandInCommand : DbCommand, ICloneable
    {
        /// <summary>How dates are written: the ISO-8601 text of System.Data.SQLite's EF6 generator.</summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        static readonly Regex Exec = new Regex(@"^\s*exec(?:ute)?\s+([\w.\[\]]+)(.*?)[\s;]*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        static readonly Regex LastRowsAffected = new Regex(@"\blast_rows_affected\s*\(\s*\)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        readonly StandInParameterCollection parameters = new StandInParameterCollection();

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new SqliteParameter();

        public object Clone()
        {
            var copy = new StandInCommand
            {
                CommandText = CommandText, CommandTimeout = CommandTimeout, CommandType = CommandType,
                Connection = Connection, Transaction = Transaction, UpdatedRowSource = UpdatedRowSource,
            };
            foreach (DbParameter p in parameters) copy.parameters.Add(p is ICloneable c ? c.Clone() : p);
            return copy;
        }

        public override int ExecuteNonQuery()
        {
            // A statement that changes no rows, such as a SELECT, gives 0 here, where
            // SqlCommand.ExecuteNonQuery gives -1.
            using (var reader = Run(CommandBehavior.Default)) return reader.RecordsAffected;
        }

        public override object ExecuteScalar()
        {
            using (var reader = Run(CommandBehavior.Default))
                return reader.FieldCount > 0 && reader.Read() ? reader.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(behavior);

        StandInDataReader Run(CommandBehavior behavior)
        {
            var connection = Connection as StandInConnection
                ?? throw new InvalidOperationException("SQL Server stand-in: the command needs a StandInConnection.");
            if (connection.State != ConnectionState.Open) throw new InvalidOperationException("SQL Server stand-in: the connection is not open.");
            using (var cmd = connection.Inner.CreateCommand())
            {
                // Unlike SqlCommand, nothing throws when the connection has a pending transaction
                // that the command's Transaction does not name.
                cmd.Transaction = (Transaction as StandInTransaction)?.Inner;
                cmd.CommandTimeout = CommandTimeout;
                Build(cmd);
                var before = TotalChanges(cmd);
                var sets = new List<StandInDataReader.ResultSet>();
                using (var reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0) sets.Add(StandInDataReader.ResultSet.ReadAll(reader));
                    } while (reader.NextResult());
                }
                var affected = (int)(TotalChanges(cmd) - before);
                // Every result set is already read in full, and CloseConnection is the only
                // behavior flag honored, so SchemaOnly or SingleRow still return all rows, unlike
                // SqlClient.
                return new StandInDataReader(sets, affected, (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
            }
        }

        static long TotalChanges(SqliteCommand cmd)
        {
            using (var c = new SqliteCommand("SELECT total_changes()", cmd.Connection, cmd.Transaction))
                return Convert.ToInt64(c.ExecuteScalar(), CultureInfo.InvariantCulture);
        }

        /// <summary>Fills Mono's command: the SQL to run and its parameters.</summary>
        void Build(SqliteCommand cmd)
        {
            var text = CommandText ?? "";
            var exec = Exec.Match(text);
            if (CommandType != CommandType.StoredProcedure && !exec.Success)
            {
                cmd.CommandText = LastRowsAffected.Replace(text, "changes()");
                foreach (DbParameter p in parameters)
                    cmd.Parameters.Add(new SqliteParameter("@" + StandInParameterCollection.Bare(p.ParameterName), ToSqlite(p)));
                return;
            }

            var proc = StoredProcedure.Load(CommandType == CommandType.StoredProcedure ? text : exec.Groups[1].Value);
            var values = new List<object>(proc.Defaults);
            if (CommandType == CommandType.StoredProcedure)
            {
                // Parameters bind by name; declared ones not given keep their defaults.
                foreach (DbParameter p in parameters)
                {
                    // ReturnValue parameters are skipped and no Output parameter gets a value
                    // back, whereas SqlCommand fills both after the call.
                    if (p.Direction == ParameterDirection.ReturnValue) continue;
                    var i = proc.ParameterNames.FindIndex(n => string.Equals(n, StandInParameterCollection.Bare(p.ParameterName), StringComparison.OrdinalIgnoreCase));
                    if (i < 0) throw new ArgumentException("SQL Server stand-in: procedure " + proc.Name + " declares no parameter " + p.ParameterName + ".");
                    values[i] = ToSqlite(p);
                }
            }
            else
            {
                // exec arguments bind by position to the declared names.
                var args = exec.Groups[2].Value.Trim();
                var list = args.Length == 0 ? new string[0] : args.Split(',');
                if (list.Length > proc.ParameterNames.Count)
                    throw new ArgumentException("SQL Server stand-in: procedure " + proc.Name + " declares " + proc.ParameterNames.Count + " parameters, exec passes " + list.Length + ".");
                for (int i = 0; i < list.Length; i++)
                {
                    var arg = list[i].Trim();
                    // Only @parameter names are accepted as exec arguments. A literal or a name =
                    // value argument throws here, though SQL Server accepts both.
                    var at = arg.StartsWith("@") ? parameters.IndexOf(arg) : -1;
                    if (at < 0) throw new ArgumentException("SQL Server stand-in: exec " + proc.Name + ": argument '" + arg + "' is not one of the command's @parameters.");
                    values[i] = ToSqlite(parameters[at]);
                }
            }
            cmd.CommandText = proc.Sql;
            for (int i = 0; i < values.Count; i++) cmd.Parameters.Add(new SqliteParameter("@" + proc.ParameterNames[i], values[i]));
        }

        /// <summary>A value as SQLite stores it: NULL, ISO-8601 text for dates, 0/1 for booleans, numbers for enums.</summary>
        static object ToSqlite(DbParameter p)
        {
            switch (p.Value)
            {
                case null: return DBNull.Value;
                case DBNull _: return DBNull.Value;
                case DateTime d: return p.DbType == DbType.Date ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString(DateFormat, CultureInfo.InvariantCulture);
                case bool b: return b ? 1L : 0L;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case decimal m: return (double)m;
                case char c: return c.ToString();
                default: return p.Value;
            }
        }
    }
}
