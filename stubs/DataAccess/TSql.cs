// Stand-in part: brings over to SQLite only the T-SQL forms that the project's own SQL uses and that
// have a direct SQLite form. Procedures are kept in the table __procedures and run with their
// parameters bound. Any other T-SQL form throws NotSupportedException naming it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace LORVAVEX.Stubs
{
    public static class TSql
    {
        const RegexOptions I = RegexOptions.IgnoreCase;
        const RegexOptions IS = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        static TSql()
        {
            SqliteFunction.RegisterFunction(typeof(GetDate));
            SqliteFunction.RegisterFunction(typeof(Year));
            SqliteFunction.RegisterFunction(typeof(Month));
            SqliteFunction.RegisterFunction(typeof(DateAdd));
            SqliteFunction.RegisterFunction(typeof(DateDiff));
        }

        public static void Prepare(SqliteConnection connection)
        {
            Execute(connection, "create table if not exists __procedures (name text primary key collate nocase, parameters text, body text)");
            Execute(connection, "create temp view if not exists sysobjects as select name, case type when 'table' then 'U' when 'view' then 'V' else 'X' end as xtype from sqlite_master where type in ('table','view') union all select name, 'P' from __procedures");
            Execute(connection, "create temp view if not exists sysindexes as select name, tbl_name from sqlite_master where type = 'index'");
        }

        static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        static readonly Regex TryCatch = new Regex(@"^\s*BEGIN\s+TRY\s+BEGIN\s+TRAN(?:SACTION)?\b(.*)\bCOMMIT\s+TRAN(?:SACTION)?\s+END\s+TRY\s+BEGIN\s+CATCH\s+IF\s+@@TRANCOUNT\s*>\s*0\s+ROLLBACK\b(.*)\bEND\s+CATCH\s*$", IS);

        /// <summary>
        /// Runs a batch, each command through <paramref name="execute"/>, and returns what each gave. The one TRY/CATCH
        /// shape the project sends (BEGIN TRY BEGIN TRANSACTION ... COMMIT TRANSACTION END TRY BEGIN CATCH IF @@TRANCOUNT>0
        /// ROLLBACK ... END CATCH) runs its TRY statements, one a line, in one transaction; on an error it rolls them back
        /// and gives the CATCH statements' results instead.
        /// </summary>
        public static List<T> Run<T>(SqliteConnection connection, string sql, IDictionary<string, object> parameters, Func<SqliteCommand, T> execute)
        {
            Match attempt = TryCatch.Match(sql);
            if (!attempt.Success)
            {
                List<T> results = new List<T>();
                foreach (SqliteCommand command in Commands(connection, sql, parameters))
                    using (command)
                        results.Add(execute(command));
                return results;
            }
            using (SqliteTransaction transaction = connection.BeginTransaction())
                try
                {
                    List<T> results = Run(connection, Lines(attempt.Groups[1].Value), parameters, execute);
                    transaction.Commit();
                    return results;
                }
                catch (SqliteException)
                {
                    transaction.Rollback();
                }
            return Run(connection, Lines(attempt.Groups[2].Value), parameters, execute);
        }

        /// <summary>Ends a statement where a line starts another one.</summary>
        static string Lines(string statements)
        {
            // Only a line starting with select, update, insert or delete gets a separator. Inside
            // the TRY shape, a statement starting with another word, such as EXEC, stays joined to
            // the one before it. SQL Server needs no separator between statements.
            return Regex.Replace(statements, @"\n(?=\s*(?:select|update|insert|delete)\b)", ";\n", I);
        }

        /// <summary>The commands of a batch, each statement rewritten; procedures are stored or run.</summary>
        public static IEnumerable<SqliteCommand> Commands(SqliteConnection connection, string sql, IDictionary<string, object> parameters)
        {
            foreach (string batch in Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | I))
            {
                Match procedure = Regex.Match(batch, @"^\s*(CREATE|ALTER)\s+PROC(?:EDURE)?\s+([\[\]\w.]+)(.*?)\bAS\b(.*)$", IS);
                if (procedure.Success)
                {
                    Store(connection, procedure.Groups[1].Value.ToUpperInvariant() == "CREATE", Name(procedure.Groups[2].Value), procedure.Groups[3].Value, procedure.Groups[4].Value);
                    continue;
                }
                foreach (string statement in Split(Rewrite(batch)))
                {
                    Match exec = Regex.Match(statement, @"^\s*EXEC(?:UTE)?\s+([\[\]\w.]+)(.*)$", IS);
                    if (exec.Success)
                    {
                        foreach (SqliteCommand command in Procedure(connection, Name(exec.Groups[1].Value), Arguments(exec.Groups[2].Value, parameters)))
                            yield return command;
                        continue;
                    }
                    yield return Command(connection, statement, parameters);
                }
            }
        }

        /// <summary>The commands of a stored procedure's body with its parameters bound.</summary>
        public static IEnumerable<SqliteCommand> Procedure(SqliteConnection connection, string name, IDictionary<string, object> values)
        {
            string parameters = null, body = null;
            using (SqliteCommand find = new SqliteCommand("select parameters, body from __procedures where name = @name", connection))
            {
                find.Parameters.AddWithValue("@name", name);
                using (SqliteDataReader reader = find.ExecuteReader())
                    if (reader.Read()) { parameters = reader.GetString(0); body = reader.GetString(1); }
            }
            if (body == null)
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            Dictionary<string, object> bound = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // A parameter that is neither passed nor given a default binds to null, where SQL
            // Server stops with an error that the procedure expects the parameter.
            foreach (Match parameter in Regex.Matches(parameters, @"@(\w+)[^,=]*(?:=\s*('(?:[^']|'')*'|[^,\s]+))?"))
                bound[parameter.Groups[1].Value] = values.ContainsKey(parameter.Groups[1].Value) ? values[parameter.Groups[1].Value]
                    : parameter.Groups[2].Success ? Literal(parameter.Groups[2].Value) : null;
            foreach (string statement in Split(Rewrite(body)))
                yield return Command(connection, statement, bound);
        }

        static void Store(SqliteConnection connection, bool create, string name, string parameters, string body)
        {
            using (SqliteCommand exists = new SqliteCommand("select count(*) from __procedures where name = @name", connection))
            {
                exists.Parameters.AddWithValue("@name", name);
                bool found = Convert.ToInt64(exists.ExecuteScalar()) > 0;
                if (create && found) throw new InvalidOperationException("There is already an object named '" + name + "' in the database.");
                if (!create && !found) throw new InvalidOperationException("Invalid object name '" + name + "'.");
            }
            body = Regex.Replace(body, @"^\s*BEGIN\b(.*)\bEND\s*;?\s*$", "$1", IS);
            using (SqliteCommand save = new SqliteCommand("insert or replace into __procedures (name, parameters, body) values (@name, @parameters, @body)", connection))
            {
                save.Parameters.AddWithValue("@name", name);
                save.Parameters.AddWithValue("@parameters", parameters.Trim().TrimStart('(').TrimEnd(')'));
                save.Parameters.AddWithValue("@body", body);
                save.ExecuteNonQuery();
            }
        }

        static SqliteCommand Command(SqliteConnection connection, string statement, IDictionary<string, object> parameters)
        {
            string unsupported = Unsupported(statement);
            if (unsupported != null)
                throw new NotSupportedException("The SQLite stand-in does not run the T-SQL form " + unsupported + ".");
            SqliteCommand command = new SqliteCommand(statement, connection);
            if (parameters != null)
                foreach (KeyValuePair<string, object> parameter in parameters)
                    if (Regex.IsMatch(statement, "@" + parameter.Key + @"\b", I))
                        command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value ?? DBNull.Value);
            return command;
        }

        static string Unsupported(string statement)
        {
            string code = Regex.Replace(statement, "'(?:[^']|'')*'", "''");
            Match form = Regex.Match(code, @"^\s*(DECLARE|IF|WHILE|BEGIN\s+TRY|BEGIN\s+TRAN\w*|SET\s+@|PRINT|RAISERROR|MERGE|CREATE\s+FUNCTION|ALTER\s+FUNCTION)\b", I);
            if (form.Success) return form.Groups[1].Value.ToUpperInvariant();
            if (Regex.IsMatch(code, @"\bCURSOR\b", I)) return "CURSOR";
            if (Regex.IsMatch(code, @"(?<![\w\]])#\w", I)) return "#temp table";
            return null;
        }

        /// <summary>The rewrites of the T-SQL forms that SQLite runs in another spelling.</summary>
        public static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\[?\bdbo\b\]?\.", "", I);
            sql = Regex.Replace(sql, @"\bn?varchar\s*\(\s*max\s*\)", "text", I);
            // SQLite's changes() counts only rows changed by the last INSERT, UPDATE or DELETE.
            // After a SELECT it still gives that earlier count, where SQL Server's @@ROWCOUNT
            // gives the rows the SELECT returned.
            sql = Regex.Replace(sql, @"@@rowcount\b", "changes()", I);
            sql = Regex.Replace(sql, @"@@identity\b|\bscope_identity\s*\(\s*\)", "last_insert_rowid()", I);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", I);
            sql = Regex.Replace(sql, @"\b(dateadd|datediff)\s*\(\s*(\w+)\s*,", "$1('$2',", I);
            sql = Regex.Replace(sql, @"\bIF\s+(NOT\s+)?EXISTS\s*(\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\))\s*BEGIN\s+SELECT\s+(\w+)\s+END\s+ELSE\s+BEGIN\s+SELECT\s+(\w+)\s+END",
                m => "SELECT CASE WHEN " + m.Groups[1].Value + "EXISTS " + m.Groups[2].Value + " THEN " + m.Groups[3].Value + " ELSE " + m.Groups[4].Value + " END", I);
            sql = Regex.Replace(sql, @"\bIF\s+NOT\s+EXISTS\s*\(\s*SELECT\s+\w+\s+FROM\s+sysindexes\s+WHERE\s+name\s*=\s*'[^']*'\s*\)\s*create\s+(unique\s+)?index\b", ";create $1index if not exists", I);
            sql = Regex.Replace(sql, @"\bIF\s+NOT\s+EXISTS\s*\(\s*SELECT\s+\*\s+FROM\s+sysobjects\s+WHERE\s+name\s*=\s*'([^']*)'\s*\)\s*create\s+table\s+\[?\1\]?(?=[\s(])", ";create table if not exists [$1]", I);
            sql = Regex.Replace(sql, @"\bcreate\s+table\b[^;]*", m => Regex.Replace(m.Value, @"\b(?:n?varchar|n?char|text)\b(?:\s*\(\s*\w+\s*\))?", "$0 collate nocase", I), IS);
            // Only a + next to a literal becomes ||. A + between two columns or variables stays
            // SQLite's numeric addition, where SQL Server concatenates strings.
            sql = Regex.Replace(sql, @"(\+\s*)?'((?:[^']|'')*)'(\s*\+)?", m => (m.Groups[1].Success ? "|| " : "") + Text(m.Groups[2].Value) + (m.Groups[3].Success ? " ||" : ""));
            sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)\s+primary\s+key\b", "integer primary key", I);
            sql = Regex.Replace(sql, @"\bUPDATE\s+(\[?\w+\]?)\s+SET\b[^;]*", m => Regex.Replace(m.Value, @"(?<![\w.])" + Regex.Escape(m.Groups[1].Value) + @"\.(\w+\s*=)", "$1"), IS);
            return Top(sql);
        }

        /// <summary>A text literal; a date written as text ('2025-2-1', '2025-01-05 9:05:00') in the form dates are kept in, so that it compares as a date.</summary>
        static string Text(string literal)
        {
            DateTime date;
            // Any literal shaped like a date is rewritten, even one stored into a text column: a
            // 'yyyy-m-d' text is saved as 'yyyy-MM-dd 00:00:00', where SQL Server keeps the text
            // as written.
            return Regex.IsMatch(literal, @"^\d{4}-\d{1,2}-\d{1,2}(?: \d{1,2}:\d{2}(?::\d{2}(?:\.\d+)?)?)?$") && DateTime.TryParse(literal, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                ? "'" + FromDate(date) + "'" : "'" + literal + "'";
        }

        static string Top(string sql)
        {
            Regex top = new Regex(@"\bselect\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s*", I);
            for (Match m = top.Match(sql); m.Success; m = top.Match(sql))
            {
                int start = m.Index + m.Length, end = start, depth = 0;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '\'') end = sql.IndexOf('\'', end + 1) < 0 ? sql.Length - 1 : sql.IndexOf('\'', end + 1);
                    else if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) break;
                }
                sql = sql.Substring(0, m.Index) + "select " + m.Groups[1].Value + sql.Substring(start, end - start).TrimEnd().TrimEnd(';')
                    + " limit " + m.Groups[2].Value + " " + sql.Substring(end);
            }
            return sql;
        }

        /// <summary>Splits a batch at the semicolons outside strings and brackets.</summary>
        static IEnumerable<string> Split(string sql)
        {
            StringBuilder statement = new StringBuilder();
            int depth = 0;
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == ';' && depth == 0)
                {
                    if (statement.ToString().Trim().Length > 0) yield return statement.ToString();
                    statement.Clear();
                    continue;
                }
                statement.Append(c);
            }
            if (statement.ToString().Trim().Length > 0) yield return statement.ToString();
        }

        static string Name(string name)
        {
            return name.Split('.').Last().Trim('[', ']');
        }

        /// <summary>EXEC arguments: "@a = value, ..." or positional values; "@x" values come from the batch's parameters.</summary>
        static IDictionary<string, object> Arguments(string text, IDictionary<string, object> parameters)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int position = 0;
            foreach (Match argument in Regex.Matches(text, @"(?:@(\w+)\s*=\s*)?('(?:[^']|'')*'|[^,\s]+)"))
            {
                string value = argument.Groups[2].Value;
                object bound = value.StartsWith("@") && parameters != null && parameters.ContainsKey(value.Substring(1)) ? parameters[value.Substring(1)] : Literal(value);
                // Positional arguments are stored under "#0", "#1" and so on, names that Procedure
                // never looks up. Their parameters are left at the default or null, where SQL
                // Server binds them in order.
                values[argument.Groups[1].Success ? argument.Groups[1].Value : "#" + position++] = bound;
            }
            return values;
        }

        static object Literal(string value)
        {
            if (value.StartsWith("N'", StringComparison.OrdinalIgnoreCase)) value = value.Substring(1);
            if (value.StartsWith("'")) return value.Substring(1, value.Length - 2).Replace("''", "'");
            if (value.Equals("null", StringComparison.OrdinalIgnoreCase) || value.StartsWith("@")) return null;
            decimal number;
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? (object)number : value;
        }

        public static DateTime ToDate(object value)
        {
            if (value is DateTime) return (DateTime)value;
            if (value is long || value is int || value is double || value is decimal) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(value));
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public static string FromDate(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.');
        }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction
        {
            /// <summary>
            /// GETDATE gives text in FromDate's form, where SQL Server returns a datetime value.
            /// </summary>
            public override object Invoke(object[] args) { return FromDate(DateTime.Now); }
        }

        [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Year : SqliteFunction
        {
            public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? null : (object)ToDate(args[0]).Year; }
        }

        [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Month : SqliteFunction
        {
            public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? null : (object)ToDate(args[0]).Month; }
        }

        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date = ToDate(args[2]);
                int n = Convert.ToInt32(args[1]);
                switch (args[0].ToString().ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": return FromDate(date.AddYears(n));
                    case "month": case "mm": case "m": return FromDate(date.AddMonths(n));
                    case "day": case "dd": case "d": return FromDate(date.AddDays(n));
                    case "hour": case "hh": return FromDate(date.AddHours(n));
                    case "minute": case "mi": case "n": return FromDate(date.AddMinutes(n));
                    // Any datepart not listed above adds seconds here, including week, quarter and
                    // millisecond, where SQL Server adds weeks, quarters or milliseconds.
                    default: return FromDate(date.AddSeconds(n));
                }
            }
        }

        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime from = ToDate(args[1]), to = ToDate(args[2]);
                switch (args[0].ToString().ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": return to.Year - from.Year;
                    case "month": case "mm": case "m": return (to.Year - from.Year) * 12 + to.Month - from.Month;
                    case "day": case "dd": case "d": return (int)(to.Date - from.Date).TotalDays;
                    // Hours, minutes and seconds count whole elapsed units, truncated, where SQL
                    // Server counts boundaries crossed: from 10:59 to 11:01 this gives 0 hours,
                    // SQL Server 1.
                    case "hour": case "hh": return (int)(to - from).TotalHours;
                    case "minute": case "mi": case "n": return (int)(to - from).TotalMinutes;
                    // As in DateAdd, week, quarter and millisecond fall here and count seconds.
                    default: return (int)(to - from).TotalSeconds;
                }
            }
        }
    }
}
