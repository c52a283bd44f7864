// Stand-in part: how the platform keeps its catalogue objects (subsets, e-mail templates, ...).
// Each type is one table "__<type name>" in the same SQLite database; a row holds the object's
// simple public properties (text, numbers, flags, dates, enums, bytes), a column each, added when
// missing. "Id" is the row id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace LORVAVEX.Stubs
{
    public static class Catalogue
    {
        static string Table(Type type) { return "__" + type.Name; }

        static IEnumerable<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(decimal) || p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(byte[])));
        }

        static object Stored(object value)
        {
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is Enum) return Convert.ToInt32(value);
            if (value is DateTime) return TSql.FromDate((DateTime)value);
            if (value is char) return value.ToString();
            return value;
        }

        static SqliteConnection Open() { return SqliteDb.Open(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString); }

        /// <summary>
        /// Saves the object: the row whose column <paramref name="key"/> holds the object's value of that
        /// property is rewritten, else (or when key is null) a row is added. <paramref name="extra"/> gives
        /// more column/value pairs, e.g. the owner's id. Returns the row id.
        /// </summary>
        public static int Save(object item, string key, params object[] extra)
        {
            Type type = item.GetType();
            List<string> columns = new List<string>();
            List<object> values = new List<object>();
            foreach (PropertyInfo property in Properties(type).Where(p => p.Name != "Id"))
            {
                columns.Add(property.Name);
                values.Add(Stored(property.GetValue(item, null)));
            }
            for (int i = 0; i + 1 < extra.Length; i += 2)
            {
                columns.Add((string)extra[i]);
                values.Add(Stored(extra[i + 1]));
            }
            string table = Table(type);
            using (SqliteConnection connection = Open())
            {
                Books.Execute(connection, "create table if not exists [" + table + "] (Id integer primary key)");
                HashSet<string> existing = new HashSet<string>(Books.Columns(connection, table), StringComparer.OrdinalIgnoreCase);
                foreach (string column in columns)
                    if (existing.Add(column))
                        Books.Execute(connection, "alter table [" + table + "] add column [" + column + "]");
                long id = key == null ? 0 : Books.Scalar(connection, "select Id from [" + table + "] where [" + key + "] = @p0", Stored(type.GetProperty(key).GetValue(item, null)));
                if (id > 0)
                {
                    values.Add(id);
                    Books.Execute(connection, "update [" + table + "] set " + string.Join(", ", columns.Select((c, i) => "[" + c + "] = @p" + i)) + " where Id = @p" + columns.Count, values.ToArray());
                    return (int)id;
                }
                Books.Execute(connection, "insert into [" + table + "] (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values.ToArray());
                int newId = (int)Books.Scalar(connection, "select last_insert_rowid()");
                PropertyInfo keyProperty = key == null ? null : type.GetProperty(key);
                if (keyProperty != null && keyProperty.PropertyType == typeof(int) && key != "Id")
                {
                    // An int key other than Id is the object's id: it takes the row id.
                    Books.Execute(connection, "update [" + table + "] set [" + key + "] = @p0 where Id = @p0", newId);
                    keyProperty.SetValue(item, newId, null);
                }
                return newId;
            }
        }

        /// <summary>The objects whose column holds the value (text compared without case), all when column is null, in the order saved.</summary>
        public static List<T> FindAll<T>(string column, object value) where T : new()
        {
            List<T> found = new List<T>();
            using (SqliteConnection connection = Open())
            {
                List<string> columns = Books.Columns(connection, Table(typeof(T)));
                if (columns.Count == 0 || column != null && !columns.Contains(column, StringComparer.OrdinalIgnoreCase))
                    return found;
                using (SqliteCommand command = new SqliteCommand("select * from [" + Table(typeof(T)) + "]" + (column == null ? "" : " where [" + column + "] = @p0 collate nocase") + " order by Id", connection))
                {
                    command.Parameters.AddWithValue("@p0", Stored(value));
                    using (SqliteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            T item = new T();
                            foreach (PropertyInfo property in Properties(typeof(T)))
                            {
                                int i = columns.FindIndex(c => c.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
                                if (i >= 0 && !reader.IsDBNull(i))
                                    property.SetValue(item, Value(reader.GetValue(i), property.PropertyType), null);
                            }
                            found.Add(item);
                        }
                }
            }
            return found;
        }

        public static T Find<T>(string column, object value) where T : class, new()
        {
            return FindAll<T>(column, value).FirstOrDefault();
        }

        /// <summary>Deletes the rows of the type whose column holds the value; returns how many.</summary>
        public static int Delete(Type type, string column, object value)
        {
            using (SqliteConnection connection = Open())
            {
                if (!Books.Columns(connection, Table(type)).Contains(column, StringComparer.OrdinalIgnoreCase))
                    return 0;
                return Books.Execute(connection, "delete from [" + Table(type) + "] where [" + column + "] = @p0", Stored(value));
            }
        }

        static object Value(object value, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value));
            if (type == typeof(bool)) return Convert.ToInt64(value) != 0;
            if (type == typeof(DateTime)) return TSql.ToDate(value);
            if (type == typeof(char)) return value.ToString()[0];
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
