/*
 * Reads, writes and recounts the result records of download runs kept in the ResultSATProcessENC
 * book. Every public method first resolves the book's physical table through CLS_MAESTRA, and when
 * that name comes back empty the reads return null, the writes return 0 and UpdateAmounts does
 * nothing. Reads map DBNull to neutral values through GetDate, GetBool and GetInt, and the Field
 * overloads pick the stored field type from the C# type of each value, so an unset date read as
 * DateTime.MinValue is written back as empty. UpdateAmounts sets the five counter columns straight
 * from counts over SATProcessCFDI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    /// <summary>
    /// Data access for the result record of each download run, stored in the ResultSATProcessENC
    /// book. SessionId holds the ProcessId of the run in the SATProcess table.
    /// </summary>
    public class CLS_ResultSATProcess_DAL
    {
        public const string BookName = "ResultSATProcessENC";
        public string ConnectionString { get; set; }

        public CLS_ResultSATProcess_DAL()
        {
            // Defaults to the global system connection; instance methods read it at call time, but
            // UpdateAmounts always builds a fresh instance and so always uses this default.
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        private string GetHeaderTableName()
        {
            // Resolved anew on each call, so it follows the current ConnectionString.
            CLS_MAESTRA clsMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            return clsMaestra.GetHeaderTableName(BookName);
        }

        /// <summary>
        /// Lee el registro por su NUM_DOC; null cuando no existe.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObject(int num_doc)
        {
            return GetEntityObject("NUM_DOC", num_doc);
        }

        /// <summary>
        /// Lee el registro mas reciente de la corrida indicada; null cuando no existe.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            // Most recent means highest NUM_DOC: with records 12 and 15 for SessionId 4, record 15
            // is returned.
            return GetEntityObject("SessionId", SessionId);
        }

        private CLS_ResultSATProcess_Info GetEntityObject(string FieldName, int Value)
        {
            string HeaderTableName = GetHeaderTableName();
            // An empty table name means the book did not resolve, and the lookup reports that the
            // same way as not found.
            if (string.IsNullOrEmpty(HeaderTableName))
                return null;

            // FieldName is formatted straight into the SQL, so only column names like the two
            // constants from the public callers belong here; the value itself goes as the @Value
            // parameter. TOP 1 with ORDER BY NUM_DOC DESC keeps the newest match when the value is
            // not unique.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM {0} WHERE {1} = @Value ORDER BY NUM_DOC DESC", HeaderTableName, FieldName),
                ConnectionString, new Hashtable() { { "@Value", Value } });
            if (dt == null || dt.Rows.Count == 0)
                return null;

            DataRow row = dt.Rows[0];
            // NUM_DOC is converted without a DBNull check, while every other column goes through a
            // helper or ToString, so text columns read DBNull as an empty string.
            return new CLS_ResultSATProcess_Info()
            {
                Id = Convert.ToInt32(row["NUM_DOC"]),
                ProcessUser = row["ProcessUser"].ToString(),
                InitialDate = GetDate(row["InitialDate"]),
                FinalDate = GetDate(row["FinalDate"]),
                SaveInvoice = GetBool(row["SaveInvoice"]),
                SaveReceived = GetBool(row["SaveReceived"]),
                Complement = row["Complement"].ToString(),
                StartOn = GetDate(row["StartOn"]),
                EndOn = GetDate(row["EndOn"]),
                SearchFinished = GetBool(row["SearchFinished"]),
                DownloadFinished = GetBool(row["DownloadFinished"]),
                ImportFinished = GetBool(row["ImportFinished"]),
                AmountFind = GetInt(row["AmountFind"]),
                AmountDownload = GetInt(row["AmountDownload"]),
                AmountImport = GetInt(row["AmountImport"]),
                Overwrite = GetBool(row["Overwrite"]),
                ImportClients = GetBool(row["ImportClients"]),
                ImportSuppliers = GetBool(row["ImportSuppliers"]),
                ImportProducts = GetBool(row["ImportProducts"]),
                ImportEmployes = GetBool(row["ImportEmployes"]),
                ImportSuplierProduct = GetBool(row["ImportSuplierProduct"]),
                ImportEmployesProduct = GetBool(row["ImportEmployesProduct"]),
                Cookie = row["Cookie"].ToString(),
                Comments = row["Comments"].ToString(),
                ImportFinished2 = GetBool(row["ImportFinished2"]),
                CancIssued = GetInt(row["CancIssued"]),
                CancReceived = GetInt(row["CancReceived"]),
                Duracion = row["Duracion"].ToString(),
                AproxD = row["AproxD"].ToString(),
                AproxH = row["AproxH"].ToString(),
                AproxM = row["AproxM"].ToString(),
                KeepFiles = GetBool(row["KeepFiles"]),
                RetryImport = GetInt(row["RetryImport"]),
                RetryImportReceived = GetInt(row["RetryImportReceived"]),
                SessionId = GetInt(row["SessionId"])
            };
        }

        private static DateTime GetDate(object value)
        {
            // An unset date comes back as DateTime.MinValue, the same value the DateTime overload
            // of Field writes as empty.
            return value != DBNull.Value ? Convert.ToDateTime(value) : DateTime.MinValue;
        }

        private static bool GetBool(object value)
        {
            // The && stops before Convert ever sees DBNull, so null reads as false; a stored 1
            // reads as true.
            return value != DBNull.Value && Convert.ToBoolean(value);
        }

        private static int GetInt(object value)
        {
            // Null reads as 0, so counters and retry totals never arrive as DBNull.
            return value != DBNull.Value ? Convert.ToInt32(value) : 0;
        }

        private static CLS_FieldValues Field(string FieldName, string Value)
        {
            // Text values are tagged stVarchar; the int, bool and DateTime overloads choose their
            // own types, so GetFields picks each type by overload resolution alone.
            return new CLS_FieldValues(FieldName, Value, ModEnums.FieldType.stVarchar);
        }

        private static CLS_FieldValues Field(string FieldName, int Value)
        {
            return new CLS_FieldValues(FieldName, Value.ToString(), ModEnums.FieldType.stInteger);
        }

        private static CLS_FieldValues Field(string FieldName, bool Value)
        {
            // Booleans are stored as the integers 1 and 0, which GetBool reads back through
            // Convert.ToBoolean.
            return new CLS_FieldValues(FieldName, Value ? "1" : "0", ModEnums.FieldType.stInteger);
        }

        /// <summary>
        /// DateTime.MinValue (a date never set) is stored empty.
        /// </summary>
        private static CLS_FieldValues Field(string FieldName, DateTime Value)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss in every culture; MinValue fails the > test
            // and becomes an empty string.
            return new CLS_FieldValues(FieldName, Value > DateTime.MinValue ? Value.ToString("s") : "", ModEnums.FieldType.stDatetime);
        }

        private List<CLS_FieldValues> GetFields(CLS_ResultSATProcess_Info info)
        {
            // Id is left out because Update passes info.Id on its own; the list mirrors the
            // columns read in GetEntityObject, so a new column needs adding in both places.
            return new List<CLS_FieldValues>()
            {
                Field("ProcessUser", info.ProcessUser),
                Field("InitialDate", info.InitialDate),
                Field("FinalDate", info.FinalDate),
                Field("SaveInvoice", info.SaveInvoice),
                Field("SaveReceived", info.SaveReceived),
                Field("Complement", info.Complement),
                Field("StartOn", info.StartOn),
                Field("EndOn", info.EndOn),
                Field("SearchFinished", info.SearchFinished),
                Field("DownloadFinished", info.DownloadFinished),
                Field("ImportFinished", info.ImportFinished),
                Field("AmountFind", info.AmountFind),
                Field("AmountDownload", info.AmountDownload),
                Field("AmountImport", info.AmountImport),
                Field("Overwrite", info.Overwrite),
                Field("ImportClients", info.ImportClients),
                Field("ImportSuppliers", info.ImportSuppliers),
                Field("ImportProducts", info.ImportProducts),
                Field("ImportEmployes", info.ImportEmployes),
                Field("ImportSuplierProduct", info.ImportSuplierProduct),
                Field("ImportEmployesProduct", info.ImportEmployesProduct),
                Field("Cookie", info.Cookie),
                Field("Comments", info.Comments),
                Field("ImportFinished2", info.ImportFinished2),
                Field("CancIssued", info.CancIssued),
                Field("CancReceived", info.CancReceived),
                Field("Duracion", info.Duracion),
                Field("AproxD", info.AproxD),
                Field("AproxH", info.AproxH),
                Field("AproxM", info.AproxM),
                Field("KeepFiles", info.KeepFiles),
                Field("RetryImport", info.RetryImport),
                Field("RetryImportReceived", info.RetryImportReceived),
                Field("SessionId", info.SessionId)
            };
        }

        public int Insert(CLS_ResultSATProcess_Info info)
        {
            // The table check runs before the insert, so an unresolved book yields 0 without a
            // call into Functions.
            if (string.IsNullOrEmpty(GetHeaderTableName()))
                return 0;
            return Functions.InsertinBook(BookName, GetFields(info), null, ConnectionString);
        }

        public int Update(CLS_ResultSATProcess_Info info)
        {
            if (string.IsNullOrEmpty(GetHeaderTableName()))
                return 0;
            // info.Id names the record to change, so an object read through GetEntityObject
            // carries its key into this call.
            return Functions.UpdateinBook(BookName, GetFields(info), null, info.Id, ConnectionString);
        }

        /// <summary>
        /// Recuenta los CFDI de la corrida en SATProcessCFDI (encontrados, descargados, importados y
        /// cancelados emitidos/recibidos) y los guarda en sus registros de resultado.
        /// </summary>
        public static void UpdateAmounts(int SessionId)
        {
            // A fresh instance with the default connection string; static callers cannot choose
            // another one.
            CLS_ResultSATProcess_DAL dal = new CLS_ResultSATProcess_DAL();
            string HeaderTableName = dal.GetHeaderTableName();
            if (string.IsNullOrEmpty(HeaderTableName))
                return;

            // {0} is the slot for an extra condition: the empty filler counts every CFDI of the
            // run, and " AND Cancelled = 1 AND CFDIType = 0" yields (SELECT COUNT(*) FROM
            // SATProcessCFDI WHERE SessionId = @SessionId AND Cancelled = 1 AND CFDIType = 0).
            string Count = "(SELECT COUNT(*) FROM SATProcessCFDI WHERE SessionId = @SessionId{0})";
            // All five subqueries and the outer WHERE share the one @SessionId parameter; every
            // result record of the run is updated, not only the newest, and a run with no CFDI
            // rows gets 0 in all five counters. CFDIType 0 feeds CancIssued and 1 feeds
            // CancReceived.
            string Sql = string.Format("UPDATE {0} SET AmountFind = {1}, AmountDownload = {2}, AmountImport = {3}, CancIssued = {4}, CancReceived = {5} WHERE SessionId = @SessionId",
                HeaderTableName,
                string.Format(Count, ""),
                string.Format(Count, " AND Downloaded = 1"),
                string.Format(Count, " AND Imported = 1"),
                string.Format(Count, " AND Cancelled = 1 AND CFDIType = 0"),
                string.Format(Count, " AND Cancelled = 1 AND CFDIType = 1"));
            // The affected-row count is discarded, so a run without a result record passes with no
            // sign.
            SqlHelper.ExecuteNonQuery(Sql, dal.ConnectionString, new Hashtable() { { "@SessionId", SessionId } });
        }
    }
}
