/*
 * Runs a stored-procedure batch on the connection of a new SelriRixEntities and maps each result
 * row onto a new T. Each column is matched by name to one of T's public properties, ignoring case.
 * GetSingleObjectWithStoreProcedure reuses the list method and keeps only the first row. ConvertTo
 * bridges the column's runtime type and the property's type.
 */
using Buisness.Core.DbContext;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DataEntites.GeneraicRepositroy
{
    /// <summary>
    /// Runs a stored-procedure batch ("exec Name @a,@b") with its parameters and fills T's
    /// properties from the columns of the same name.
    /// </summary>
    public static class SpRepository<T> where T : class, new()
    {
        public static List<T> GetListWithStoreProcedure(string query, params object[] parameters)
        {
            var result = new List<T>();
            using (var db = new SelriRixEntities())
            {
                var connection = db.Database.Connection;
                // Opened here because a command created from the raw connection needs an open
                // connection to execute.
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    // Only DbParameter items are added; any other object passed in is skipped
                    // without error.
                    foreach (var parameter in parameters.OfType<DbParameter>())
                    {
                        command.Parameters.Add(parameter);
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        // Matches columns to properties once per result set. A column with no
                        // matching property yields null and is skipped on every row.
                        var properties = Enumerable.Range(0, reader.FieldCount)
                            .Select(i => typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase))
                            .ToArray();
                        while (reader.Read())
                        {
                            var row = new T();
                            for (int i = 0; i < properties.Length; i++)
                            {
                                // Read-only properties and NULL columns are skipped, leaving the
                                // property at the value new T() gave it.
                                if (properties[i] != null && properties[i].CanWrite && !reader.IsDBNull(i))
                                {
                                    properties[i].SetValue(row, ConvertTo(reader.GetValue(i), properties[i].PropertyType));
                                }
                            }
                            result.Add(row);
                        }
                    }
                    // Detaches the caller's parameter objects so they can be passed to another
                    // call; SqlClient rejects a parameter that is still held by another command's
                    // collection.
                    command.Parameters.Clear();
                }
            }
            return result;
        }

        public static T GetSingleObjectWithStoreProcedure(string query, params object[] parameters)
        {
            // Returns null when the procedure yields no rows.
            return GetListWithStoreProcedure(query, parameters).FirstOrDefault();
        }

        /// <summary>
        /// Unwraps Nullable first, so an int column fills an int? property. A value already of the
        /// target type passes through unchanged. For bool, a string counts as true if it is "1" or
        /// if bool.Parse reads it as true, and a number counts as true unless it is 0, so 2 gives
        /// true. DateTime goes through an invariant-culture string. Everything else uses
        /// Convert.ChangeType, so a decimal 12.5 becomes the double 12.5.
        /// </summary>
        private static object ConvertTo(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target == typeof(bool))
            {
                return value is string text ? text == "1" || bool.Parse(text) : Convert.ToInt64(value) != 0;
            }
            if (target == typeof(DateTime))
            {
                return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
