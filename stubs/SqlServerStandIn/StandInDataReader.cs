// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// A reader over result sets already read whole. Typed getters convert between SQLite's storage classes
    /// (a COUNT(*) read as int, a 0/1 read as bool, ISO-8601 text read as DateTime) instead of throwing.
    /// </summary>
    public sealed class StandInDataReader : DbDataReader
    {
        internal sealed class ResultSet
        {
            public string[] Names;
            public string[] TypeNames;
            public Type[] Types;
            public readonly List<object[]> Rows = new List<object[]>();

            public static ResultSet ReadAll(SqliteDataReader reader)
            {
                int n = reader.FieldCount;
                var set = new ResultSet { Names = new string[n], TypeNames = new string[n], Types = new Type[n] };
                for (int i = 0; i < n; i++)
                {
                    set.Names[i] = reader.GetName(i);
                    set.TypeNames[i] = reader.GetDataTypeName(i) ?? "";
                    try { set.Types[i] = set.TypeNames[i].Length > 0 ? reader.GetFieldType(i) : null; } catch (Exception) { }
                    if (set.Types[i] == typeof(float)) set.Types[i] = typeof(double);
                    if (set.Types[i] == typeof(object)) set.Types[i] = null;
                }
                while (reader.Read())
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        row[i] = Value(reader, i);
                        // A column with no declared type takes the type of its first non-NULL
                        // value, so GetFieldType can change with the data, unlike SQL Server,
                        // where each result column has a fixed type.
                        if (set.Types[i] == null && !(row[i] is DBNull)) set.Types[i] = row[i].GetType();
                    }
                    set.Rows.Add(row);
                }
                for (int i = 0; i < n; i++) set.Types[i] = set.Types[i] ?? typeof(object);
                return set;
            }

            // Mono converts by the declared column type; REAL comes back as float, so read it as double.
            static object Value(SqliteDataReader reader, int i)
            {
                try
                {
                    var v = reader.GetValue(i);
                    return v is float ? reader.GetDouble(i) : v;
                }
                catch (Exception)
                {
                    try { return reader.GetString(i); }
                    catch (Exception) { return reader.GetDouble(i); }
                }
            }
        }

        readonly List<ResultSet> sets;
        readonly int recordsAffected;
        readonly StandInConnection closeWith;
        int setIndex, rowIndex = -1;
        bool closed;

        internal StandInDataReader(List<ResultSet> sets, int recordsAffected, StandInConnection closeWith)
        {
            this.sets = sets;
            this.recordsAffected = recordsAffected;
            this.closeWith = closeWith;
        }

        ResultSet Set => setIndex < sets.Count ? sets[setIndex] : null;

        object[] Row
        {
            get
            {
                if (Set == null || rowIndex < 0 || rowIndex >= Set.Rows.Count) throw new InvalidOperationException("No current row.");
                return Set.Rows[rowIndex];
            }
        }

        public override int Depth => 0;
        public override int FieldCount => Set?.Names.Length ?? 0;
        public override bool HasRows => Set != null && Set.Rows.Count > 0;
        public override bool IsClosed => closed;
        /// <summary>
        /// For a statement that changes no rows this is 0, where SqlDataReader reports -1 for a
        /// SELECT.
        /// </summary>
        public override int RecordsAffected => recordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        /// <summary>
        /// Read and the getters keep working after Close, unlike SqlDataReader, which throws
        /// InvalidOperationException once closed.
        /// </summary>
        public override bool Read()
        {
            if (Set == null || rowIndex >= Set.Rows.Count) return false;
            return ++rowIndex < Set.Rows.Count;
        }

        public override bool NextResult()
        {
            if (setIndex >= sets.Count) return false;
            setIndex++;
            rowIndex = -1;
            return setIndex < sets.Count;
        }

        public override void Close()
        {
            if (closed) return;
            closed = true;
            closeWith?.Close();
        }

        public override string GetName(int ordinal) => Set.Names[ordinal];
        public override string GetDataTypeName(int ordinal) => Set.TypeNames[ordinal].Length > 0 ? Set.TypeNames[ordinal] : GetFieldType(ordinal).Name;
        public override Type GetFieldType(int ordinal) => Set.Types[ordinal];
        /// <summary>
        /// SqlDataReader returns a schema table, but this reader always throws.
        /// </summary>
        public override DataTable GetSchemaTable() => throw new NotSupportedException("SQL Server stand-in: no schema table.");
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override int GetOrdinal(string name)
        {
            var names = Set?.Names ?? new string[0];
            var i = Array.IndexOf(names, name);
            if (i < 0) i = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }

        public override object GetValue(int ordinal) => Row[ordinal];
        public override bool IsDBNull(int ordinal) => Row[ordinal] is DBNull;

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            Array.Copy(Row, values, n);
            return n;
        }

        public override bool GetBoolean(int ordinal) => (bool)To(GetValue(ordinal), typeof(bool));
        public override byte GetByte(int ordinal) => (byte)To(GetValue(ordinal), typeof(byte));
        public override char GetChar(int ordinal) => (char)To(GetValue(ordinal), typeof(char));
        public override DateTime GetDateTime(int ordinal) => (DateTime)To(GetValue(ordinal), typeof(DateTime));
        public override decimal GetDecimal(int ordinal) => (decimal)To(GetValue(ordinal), typeof(decimal));
        public override double GetDouble(int ordinal) => (double)To(GetValue(ordinal), typeof(double));
        public override float GetFloat(int ordinal) => (float)To(GetValue(ordinal), typeof(float));
        public override Guid GetGuid(int ordinal) => (Guid)To(GetValue(ordinal), typeof(Guid));
        public override short GetInt16(int ordinal) => (short)To(GetValue(ordinal), typeof(short));
        public override int GetInt32(int ordinal) => (int)To(GetValue(ordinal), typeof(int));
        public override long GetInt64(int ordinal) => (long)To(GetValue(ordinal), typeof(long));
        public override string GetString(int ordinal) => (string)To(GetValue(ordinal), typeof(string));

        public override T GetFieldValue<T>(int ordinal)
        {
            var value = GetValue(ordinal);
            // A NULL read into a reference or Nullable type gives null here, where
            // SqlDataReader.GetFieldValue throws SqlNullValueException on NULL.
            if (value is DBNull && default(T) == null) return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)To(value, type);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var bytes = (byte[])GetValue(ordinal);
            if (buffer == null) return bytes.Length;
            var n = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
            Array.Copy(bytes, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var chars = GetString(ordinal).ToCharArray();
            if (buffer == null) return chars.Length;
            var n = (int)Math.Max(0, Math.Min(length, chars.Length - dataOffset));
            Array.Copy(chars, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        static readonly string[] DateFormats =
        {
            StandInCommand.DateFormat, "yyyy-MM-dd HH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
        };

        /// <summary>Converts a stored value to what the caller asks for.</summary>
        internal static object To(object value, Type type)
        {
            if (type.IsInstanceOfType(value)) return value;
            // A typed getter on NULL throws InvalidCastException here, while SqlDataReader throws
            // SqlNullValueException.
            if (value is DBNull) throw new InvalidCastException("The value is NULL.");
            var inv = CultureInfo.InvariantCulture;
            // GetString here also turns numbers and dates into text, where SqlDataReader throws
            // InvalidCastException for a column that is not a string.
            if (type == typeof(string))
                return value is DateTime d ? d.ToString(StandInCommand.DateFormat, inv) : Convert.ToString(value, inv);
            if (type == typeof(bool) && value is string s)
                return s == "1" || (s != "0" && bool.Parse(s));
            if (type == typeof(DateTime) && value is string text)
                return DateTime.TryParseExact(text, DateFormats, inv, DateTimeStyles.None, out var parsed) ? parsed : DateTime.Parse(text, inv);
            if (type == typeof(Guid))
                return value is byte[] b ? new Guid(b) : Guid.Parse(Convert.ToString(value, inv));
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value, inv));
            return Convert.ChangeType(value, type, inv);
        }
    }
}
