// Stand-in for the platform's SQL Server data access (SqlHelper, CONFIG, gUsuario).
// No SQL Server runs here: the SQL goes to SQLite (Mono.Data.Sqlite) after the rewrites of TSql.cs.
// A connection string is "Data Source=<path of a SQLite file>".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace LORVAVEX.Stubs
{
    public class SqliteDb
    {
        public static SqliteConnection Open(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException("The connection string is not set.");
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            TSql.Prepare(connection);
            return connection;
        }

        public static DataTable ExecuteDatatable(string sql, string connectionString) { return Query(sql, connectionString, null); }
        public static DataTable ExecuteDatatable(string sql, string connectionString, int timeout) { return Query(sql, connectionString, null); }
        public static object ExecuteScalar(string sql, string connectionString) { return ExecuteScalar(sql, connectionString, 0); }
        public static int ExecuteNonQuery(string sql, string connectionString) { return ExecuteNonQuery(sql, connectionString, 0); }

        /// <summary>Forms with parameter values, keyed by their names ("@Id").</summary>
        public static DataTable ExecuteDatatable(string sql, string connectionString, Hashtable parameters) { return Query(sql, connectionString, Values(parameters)); }
        public static int ExecuteNonQuery(string sql, string connectionString, Hashtable parameters)
        {
            using (SqliteConnection connection = Open(connectionString))
                return TSql.Run(connection, sql, Values(parameters), command => command.ExecuteNonQuery()).Sum();
        }

        static Dictionary<string, object> Values(Hashtable parameters)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DictionaryEntry entry in parameters)
                values[entry.Key.ToString().TrimStart('@')] = entry.Value;
            return values;
        }

        public static object ExecuteScalar(string sql, string connectionString, int timeout)
        {
            DataTable table = Query(sql, connectionString, null);
            return table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
        }

        public static int ExecuteNonQuery(string sql, string connectionString, int timeout) { return ExecuteNonQuery(sql, connectionString, new Hashtable()); }

        /// <summary>Runs a stored procedure of the procedure store; the keys are its parameter names.</summary>
        public static DataTable GetTableFromStoredProcedure(string name, Hashtable parameters, string connectionString)
        {
            using (SqliteConnection connection = Open(connectionString))
                return Run(TSql.Procedure(connection, name, Values(parameters)));
        }

        /// <summary>Runs a batch with the given parameter values and returns its first result set.</summary>
        public static DataTable Query(string sql, string connectionString, IDictionary<string, object> parameters)
        {
            using (SqliteConnection connection = Open(connectionString))
                return First(TSql.Run(connection, sql, parameters, Read));
        }

        static DataTable Run(IEnumerable<SqliteCommand> commands)
        {
            List<DataTable> tables = new List<DataTable>();
            foreach (SqliteCommand command in commands)
                using (command)
                    tables.Add(Read(command));
            return First(tables);
        }

        /// <summary>The first result set of a batch.</summary>
        static DataTable First(List<DataTable> tables)
        {
            return tables.FirstOrDefault(table => table.Columns.Count > 0) ?? new DataTable();
        }

        /// <summary>
        /// Reads every row, then types each column by its values. SQLite's 64-bit integers come back
        /// as Int32 where they fit, as SQL Server's int columns and counts do.
        /// </summary>
        static DataTable Read(SqliteCommand command)
        {
            DataTable table = new DataTable();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
                    rows.Add(values);
                }
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = null;
                    bool int32 = true;
                    foreach (object[] row in rows)
                    {
                        object value = row[i];
                        if (value == DBNull.Value) continue;
                        if (value is long && ((long)value > int.MaxValue || (long)value < int.MinValue)) int32 = false;
                        type = type == null || type == value.GetType() ? value.GetType() : typeof(object);
                    }
                    // A 64-bit column whose values all fit in 32 bits is typed Int32, where SQL
                    // Server gives Int64 for bigint. A column holding values of two types is typed
                    // object, which no SQL Server column is.
                    if (type == typeof(long) && int32)
                    {
                        type = typeof(int);
                        foreach (object[] row in rows)
                            if (row[i] is long) row[i] = (int)(long)row[i];
                    }
                    string name = reader.GetName(i);
                    while (table.Columns.Contains(name)) name += "1";
                    table.Columns.Add(name, type ?? SafeFieldType(reader, i));
                }
                foreach (object[] row in rows)
                    table.Rows.Add(row);
            }
            return table;
        }

        static Type SafeFieldType(SqliteDataReader reader, int i)
        {
            // With no rows to look at, the declared SQLite type decides. A 64-bit integer is again
            // read as Int32, even where SQL Server would type it bigint.
            try { Type type = reader.GetFieldType(i); return type == typeof(long) ? typeof(int) : type ?? typeof(object); }
            catch (Exception) { return typeof(object); }
        }
    }
}

namespace LORVAVEX.PROCNASA.DataAccess
{
    public class SqlHelper : LORVAVEX.Stubs.SqliteDb { }
}

namespace LORVAVEX.EVRERA.DataAccess
{
    public class SqlHelper : LORVAVEX.Stubs.SqliteDb { }
}

namespace LORVAVEX.PROCNASA.GLOBAL
{
    /// <summary>The platform's connection strings; the start points them at one SQLite file.</summary>
    public class CONFIG
    {
        public static string SystemConnectionString { get; set; }
        public static string EstuderConnectionString { get; set; }
        public static string CONN_STRING_BOOK { get; set; }
    }

    /// <summary>The signed-in user.</summary>
    public class gUsuario
    {
        public static string Login { get; set; } = "ADMIN";
        public static string Iniciales { get; set; } = "ADM";
    }
}

namespace LORVAVEX.EVRERA.GLOBAL
{
    public class CONFIG : LORVAVEX.PROCNASA.GLOBAL.CONFIG { }
    public class gUsuario : LORVAVEX.PROCNASA.GLOBAL.gUsuario { }
}
