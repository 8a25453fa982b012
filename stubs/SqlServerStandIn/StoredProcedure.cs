// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// A stored procedure of the stand-in: the file Database/Procedures/Name.sql. Its first line declares the
    /// parameters in order, as a comment: "-- @UserId, @PageNumber = 1, @Name = 'x', @Since = NULL" ("--" alone when
    /// there are none); the rest is SQLite SQL using those names as @Name parameters.
    /// </summary>
    sealed class StoredProcedure
    {
        static readonly Regex Declaration = new Regex(@"@(\w+)\s*(?:=\s*(N?'(?:[^']|'')*'|[^,\s]+))?", RegexOptions.CultureInvariant);

        public string Name;
        public string Sql;
        public readonly List<string> ParameterNames = new List<string>();
        public readonly List<object> Defaults = new List<object>();

        public static StoredProcedure Load(string name)
        {
            name = name.Trim();
            name = name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']');
            var path = DatabaseFiles.Find(Path.Combine("Procedures", name + ".sql"))
                ?? throw new InvalidOperationException("SQL Server stand-in: no stored procedure " + name + " (Database/Procedures/" + name + ".sql not found).");
            var proc = new StoredProcedure { Name = name, Sql = File.ReadAllText(path) };
            var end = proc.Sql.IndexOf('\n');
            var first = (end < 0 ? proc.Sql : proc.Sql.Substring(0, end)).Trim();
            if (!first.StartsWith("--"))
                throw new InvalidOperationException("SQL Server stand-in: the first line of " + path + " must declare the parameters, e.g. \"-- @UserId, @PageNumber = 1\" (or \"--\" when there are none).");
            foreach (Match m in Declaration.Matches(first.Substring(2)))
            {
                proc.ParameterNames.Add(m.Groups[1].Value);
                proc.Defaults.Add(m.Groups[2].Success ? Literal(m.Groups[2].Value, path) : DBNull.Value);
            }
            return proc;
        }

        static object Literal(string text, string path)
        {
            if (string.Equals(text, "NULL", StringComparison.OrdinalIgnoreCase)) return DBNull.Value;
            if (text.StartsWith("N'")) text = text.Substring(1);
            if (text.StartsWith("'")) return text.Substring(1, text.Length - 2).Replace("''", "'");
            if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var l)) return l;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            throw new InvalidOperationException("SQL Server stand-in: default " + text + " in " + path + " is not a number, 'text' or NULL.");
        }
    }
}
