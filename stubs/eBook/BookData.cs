// Stand-in for the platform's book data layer: table names of a book, and rows written into a
// book's header and detail tables, over the SQLite catalogue of Books.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.Stubs;
using Mono.Data.Sqlite;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer
{
    /// <summary>One column's value for a book row; the type says how the text is stored.</summary>
    public class CLS_FieldValues
    {
        public CLS_FieldValues(string fieldName, string value) : this(fieldName, value, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Caracteres) { }
        public CLS_FieldValues(string fieldName, string value, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType fieldType)
        {
            FieldName = fieldName;
            Value = value;
            FieldType = fieldType;
        }
        public string FieldName { get; set; }
        public string Value { get; set; }
        public LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType FieldType { get; set; }

        /// <summary>The value as stored: dates and numbers parsed from the caller's text, empty numbers and dates as NULL.</summary>
        public object StoredValue()
        {
            switch (FieldType)
            {
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DateTime:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Fecha:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stDatetime:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.datetime:
                    if (string.IsNullOrWhiteSpace(Value)) return null;
                    DateTime date;
                    return TSql.FromDate(DateTime.TryParse(Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? date : TSql.ToDate(Value));
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Integer:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.cInteger:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Moneda:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Boolean:
                case LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.@bool:
                    if (string.IsNullOrWhiteSpace(Value)) return null;
                    bool flag;
                    if (bool.TryParse(Value, out flag)) return flag ? 1 : 0;
                    return decimal.Parse(Value, NumberStyles.Any, CultureInfo.CurrentCulture);
                default:
                    return Value;
            }
        }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class ModEnums
    {
        public enum FieldType
        {
            Caracteres, Character, cText, cTextCypher, FftString, FftCode, stVarchar, varchar,
            Fecha, Date, DateTime, stDatetime, datetime,
            FftNumeric, Integer, cInteger, stInteger, Moneda, Boolean, @bool
        }
    }

    /// <summary>Looks up the tables and ids of the books in the catalogue.</summary>
    public class CLS_MAESTRA
    {
        public string ConnectionString { get; set; } = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

        object Find(string column, string where, object key)
        {
            using (SqliteConnection connection = SqliteDb.Open(ConnectionString))
            {
                if (Books.Scalar(connection, "select count(*) from sqlite_master where name = '__books'") == 0) return null;
                object value = Books.Value(connection, "select " + column + " from __books where " + where + " = @p0 collate nocase", key);
                return value is DBNull ? null : value;
            }
        }

        public string GetHeaderTableName(string bookName) { return (string)Find("HeaderTableName", "Name", bookName) ?? string.Empty; }
        public string GetDetailTableName(string bookName) { return (string)Find("DetailTableName", "Name", bookName) ?? string.Empty; }
        public string GetDetailTableName(int bookId) { return (string)Find("DetailTableName", "Id", bookId) ?? string.Empty; }
        public int GetBookIdbyTableName(string tableName) { return Convert.ToInt32(Find("Id", "HeaderTableName", tableName) ?? 0); }
    }

    /// <summary>Writes rows into a book: NUM_DOC is the book's next folio, detail lines are numbered CONT_DET.</summary>
    public static class Functions
    {
        public static string GetHeaderTableName(string bookName, string connectionString = null)
        {
            return new CLS_MAESTRA { ConnectionString = connectionString ?? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString }.GetHeaderTableName(bookName);
        }

        public static int UpdateinBook(string bookName, List<CLS_FieldValues> header, List<List<CLS_FieldValues>> detail, int id)
        {
            return UpdateinBook(bookName, header, detail, id, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
        }

        public static int InsertinBook(string bookName, List<CLS_FieldValues> header, List<List<CLS_FieldValues>> detail, string connectionString)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = connectionString };
            string table = maestra.GetHeaderTableName(bookName);
            using (SqliteConnection connection = SqliteDb.Open(connectionString))
            {
                int id = (int)Books.Scalar(connection, "select coalesce(max(abs(NUM_DOC)), 0) + 1 from [" + table + "]");
                Insert(connection, table, header, new object[] { id, TSql.FromDate(DateTime.Now), LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales }, "NUM_DOC, FHA_ALTA, USUARIO");
                InsertDetail(connection, maestra.GetDetailTableName(bookName), id, detail);
                return id;
            }
        }

        public static int UpdateinBook(string bookName, List<CLS_FieldValues> header, List<List<CLS_FieldValues>> detail, int id, string connectionString)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = connectionString };
            string table = maestra.GetHeaderTableName(bookName);
            using (SqliteConnection connection = SqliteDb.Open(connectionString))
            {
                List<object> values = header.Select(f => f.StoredValue()).ToList();
                values.Add(TSql.FromDate(DateTime.Now));
                values.Add(id);
                string set = string.Join(", ", header.Select((f, i) => "[" + f.FieldName + "] = @p" + i));
                int changed = Books.Execute(connection, "update [" + table + "] set " + set + (set.Length > 0 ? ", " : "") + "FHA_CAMBIO = @p" + header.Count + " where NUM_DOC = @p" + (header.Count + 1), values.ToArray());
                if (detail != null && changed > 0)
                {
                    string detailTable = maestra.GetDetailTableName(bookName);
                    Books.Execute(connection, "delete from [" + detailTable + "] where NUM_DOC = @p0", id);
                    InsertDetail(connection, detailTable, id, detail);
                }
                return changed;
            }
        }

        static void InsertDetail(SqliteConnection connection, string table, int id, List<List<CLS_FieldValues>> detail)
        {
            for (int line = 0; detail != null && line < detail.Count; line++)
                Insert(connection, table, detail[line], new object[] { id, line + 1, TSql.FromDate(DateTime.Now), LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales }, "NUM_DOC, CONT_DET, FHA_ALTA, USUARIO");
        }

        static void Insert(SqliteConnection connection, string table, List<CLS_FieldValues> fields, object[] systemValues, string systemColumns)
        {
            // As on SQL Server, a column may be named only once in an INSERT's column list.
            if (fields.Select(f => f.FieldName).Distinct(StringComparer.OrdinalIgnoreCase).Count() < fields.Count)
                throw new InvalidOperationException("A column name is specified more than once in the column list of an INSERT into " + table + ".");
            List<object> values = systemValues.Concat(fields.Select(f => f.StoredValue())).ToList();
            string columns = systemColumns + string.Concat(fields.Select(f => ", [" + f.FieldName + "]"));
            Books.Execute(connection, "insert into [" + table + "] (" + columns + ") values (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values.ToArray());
        }
    }
}
