/*
 * Keeps a process record and its CFDI rows in step with a run's phases, and stages rows for a set
 * of tables named by book and bulk-loads them. The static methods build SQL text for the process
 * table and its CFDI and CANC tables. They create a process and set its cookie, comments, flags
 * and end time. They also recount its CFDI rows, mark CFDI rows downloaded or imported, and mark
 * gMaestraSAT rows cancelled by UUID. The instance side shares mutable state: BooksList holds one
 * DataTable per book name, the Id counters number staged rows, the Cve values fill CVE_BLOQ, and
 * the table names are bulk-copy destinations. A caller fills that state and calls
 * BuildDataSATBooks once per document, then calls InsertBooksSAT, which fetches a starting folio
 * per book, adds it to every stored offset and bulk-copies the tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Collections.Generic;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    public class CLS_SATProcess_DAL
    {
        #region Constants

        /// <summary>
        /// Table names used by the static methods: they are spliced into SQL text by the process
        /// and CFDI updates and used as destinations by InsertCFDI and InsertCANC. The gMaestraSAT
        /// queries name their table literally instead.
        /// </summary>
        public const string
            ProcessTableName = "SATProcess",
            CANCTableName = "SATProcessCANC",
            CFDITableName = "SATProcessCFDI";

        #endregion

        #region Structs
        /// <summary>
        /// One staged table keyed by BookName. List.Find on a list of structs returns a default
        /// struct with a null DataContent when no entry has the name, so every book name used by
        /// the instance methods must be present in BooksList.
        /// </summary>
        public struct SATBooks
        {
            public string BookName;
            /// <summary>
            /// Rows added here hold provisional offsets in their number and link columns until
            /// InsertBooksSAT adds the folios. BulkIns adds no column mappings, so the column order
            /// must match the destination table by position.
            /// </summary>
            public DataTable DataContent;
            public int GenericNumDoc, CurrentNumDoc, NextNumDoc;
        }

        #endregion

        #region Static Methods

        #region Static Methods

        /// <summary>
        /// Obtiene una entidad a partir de su identificador
        /// </summary>
        /// <param name="Id">Identificador del proceso</param>
        public static CLS_SATProcess_Info GetEntiyObject(Int32 Id)
        {
            // Reads the whole row so the DataRow overload can map every column it expects; a
            // missing id yields an empty table.
            String Consulta = String.Format("select top 1 * from SATProcess where ProcessId={0}", Id);

            DataTable Entity = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
            // Returns null both when SqlHelper gives no table and when no row matches, so callers
            // must check for null before using the result.
            return (((Entity != null) && (Entity.Rows.Count > 0)) ? GetEntiyObject(Entity.Rows[0]) : null);
        }

        /// <summary>
        /// Obtiene una entidad a partir de sus datos
        /// </summary>
        /// <param name="rw">Conjunto de datos con los datos de la entidad</param>
        public static CLS_SATProcess_Info GetEntiyObject(DataRow rw)
        {
            // Each column maps to one property. DBNull becomes 0, false, an empty string, or
            // DateTime.Today for the four dates, so a stored null date reads back the same as
            // today's date. Integers and dates are turned into text and parsed back; booleans go
            // through Convert.ToBoolean directly. The row must contain every listed column, or the
            // indexer throws.
            return new CLS_SATProcess_Info()
            {
                Id = (rw["ProcessId"] != DBNull.Value) ? Convert.ToInt32(rw["ProcessId"].ToString()) : 0,
                ProcessUser = (rw["ProcessUser"] != DBNull.Value) ? rw["ProcessUser"].ToString() : String.Empty,
                InitialDate = (rw["InitialDate"] != DBNull.Value) ? Convert.ToDateTime(rw["InitialDate"].ToString()) : DateTime.Today,
                FinalDate = (rw["FinalDate"] != DBNull.Value) ? Convert.ToDateTime(rw["FinalDate"].ToString()) : DateTime.Today,
                StartOn = (rw["StartOn"] != DBNull.Value) ? Convert.ToDateTime(rw["StartOn"].ToString()) : DateTime.Today,
                EndOn = (rw["EndOn"] != DBNull.Value) ? Convert.ToDateTime(rw["EndOn"].ToString()) : DateTime.Today,
                SaveInvoice = (rw["SaveInvoice"] != DBNull.Value) ? Convert.ToBoolean(rw["SaveInvoice"]) : false,
                SaveReceived = (rw["SaveReceived"] != DBNull.Value) ? Convert.ToBoolean(rw["SaveReceived"]) : false,
                Complement = (rw["Complement"] != DBNull.Value) ? rw["Complement"].ToString() : String.Empty,
                SearchFinished = (rw["SearchFinished"] != DBNull.Value) ? Convert.ToBoolean(rw["SearchFinished"]) : false,
                DownloadFinished = (rw["DownloadFinished"] != DBNull.Value) ? Convert.ToBoolean(rw["DownloadFinished"]) : false,
                ImportFinished = (rw["ImportFinished"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportFinished"]) : false,
                ImportFinished2 = (rw["ImportFinished2"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportFinished2"]) : false,
                AmountFind = (rw["AmountFind"] != DBNull.Value) ? Convert.ToInt32(rw["AmountFind"].ToString()) : 0,
                AmountDownload = (rw["AmountDownload"] != DBNull.Value) ? Convert.ToInt32(rw["AmountDownload"].ToString()) : 0,
                AmountImport = (rw["AmountImport"] != DBNull.Value) ? Convert.ToInt32(rw["AmountImport"].ToString()) : 0,
                Overwrite = (rw["Overwrite"] != DBNull.Value) ? Convert.ToBoolean(rw["Overwrite"]) : false,
                ImportClients = (rw["ImportClients"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportClients"]) : false,
                ImportSuppliers = (rw["ImportSuppliers"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportSuppliers"]) : false,
                ImportEmployes = (rw["ImportEmployes"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportEmployes"]) : false,
                ImportProducts = (rw["ImportProducts"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportProducts"]) : false,
                ImportSuplierProduct = (rw["ImportSuplierProduct"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportSuplierProduct"]) : false,
                ImportEmployesProduct = (rw["ImportEmployesProduct"] != DBNull.Value) ? Convert.ToBoolean(rw["ImportEmployesProduct"]) : false,
                Cookie = (rw["Cookie"] != DBNull.Value) ? rw["Cookie"].ToString() : String.Empty,
                KeepFiles = (rw["KeepFiles"] != DBNull.Value) ? Convert.ToBoolean(rw["KeepFiles"]) : false,
                RetryImport = (rw["RetryImport"] != DBNull.Value) ? Convert.ToInt32(rw["RetryImport"].ToString()) : 0,
                RetryImportReceived = (rw["RetryImportReceived"] != DBNull.Value) ? Convert.ToInt32(rw["RetryImportReceived"].ToString()) : 0
            };
        }

        /// <summary>
        /// True when an enabled phase still has retries: SaveInvoice with RetryImport above 0, or
        /// SaveReceived with RetryImportReceived above 0. Example: SaveInvoice false, SaveReceived
        /// true and RetryImportReceived 2 give true. The id must exist, because GetEntiyObject
        /// returns null for a missing row and the first property access then throws.
        /// </summary>
        public static bool CanRetryProcess(int id)
        {
            var proc = GetEntiyObject(id);
            if (proc.SaveInvoice && proc.RetryImport > 0) return true;
            if (proc.SaveReceived && proc.RetryImportReceived > 0) return true;
            return false;
        }

        /// <summary>
        /// Bulk-copies the whole table into SATProcessCFDI in one call. With no ColumnMappings,
        /// SqlBulkCopy matches columns by ordinal, so the DataTable's column order must follow the
        /// table's. Every exception is rethrown to the caller after the using block disposes the
        /// copier.
        /// </summary>
        public static void InsertCFDI(DataTable dt)
        {
            using (SqlBulkCopy bcp = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                try
                {
                    //Indicamos el nombre de la tabla
                    bcp.DestinationTableName = CFDITableName;
                    //hacemos la inserción
                    bcp.WriteToServer(dt);
                    //Cerramos
                    bcp.Close();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Bulk-loads SATProcessCANC. A SqlException reaches the caller.
        /// </summary>
        public static void InsertCANC(DataTable dt)
        {
            // Columns map by ordinal here too, so the DataTable must list them in the
            // SATProcessCANC table's order. Exceptions other than SqlException are not caught and
            // pass to the caller as well.
            using (SqlBulkCopy bcp = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                try
                {
                    //Indicamos el nombre de la tabla
                    bcp.DestinationTableName = CANCTableName;
                    //hacemos la inserción
                    bcp.WriteToServer(dt);
                    //Cerramos
                    bcp.Close();
                }
                catch (System.Data.SqlClient.SqlException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Inserta un nuevo registro y devuelve con el id del registro insertado
        /// </summary>
        public static int InsertProcess(CLS_SATProcess_Info SATProcess)
        {
            // Builds one INSERT from the entity's public properties by reflection. Each property
            // name becomes a column and its value a literal, so property names must match
            // SATProcess columns exactly. A return of 0 means failure, since every exception,
            // including a SQL error, is caught and turned into 0.
            PropertyInfo[] fi;
            string Campos = string.Empty, Valores = string.Empty, Consulta;
            DataTable dt;

            try
            {
                // Handle every single property
                fi = GetProperties(SATProcess);
                // GetProperties returns null only when it throws, which happens for a null entity.
                if (fi == null) return 0;

                foreach (PropertyInfo d in fi)
                {
                    // If the proeprty is the Id, Skip
                    if (d.Name == "Id") continue;

                    // The column is appended before its type is checked. Every property other than
                    // Id must therefore be a DateTime, string, bool or int, or the column and
                    // value lists end up with different lengths.
                    Campos += string.Format("{0},", d.Name);
                    // The property is DateTime, PROCESS DATE
                    if (d.PropertyType == typeof(DateTime))
                        Valores += string.Format("'{0}',", ((DateTime)d.GetValue(SATProcess, null)).ToString("yyyy-MM-dd H:mm:ss"));

                    // The property is Text, PROCESS TEXT
                    if (d.PropertyType == typeof(string))
                        Valores += string.Format("'{0}',", EscapeSqlLiteral((string)d.GetValue(SATProcess, null)));

                    // The property is Boolean, PROCESS BOOLEAN
                    if (d.PropertyType == typeof(bool))
                        Valores += string.Format("{0},", (d.GetValue(SATProcess, null).ToString().ToUpper() == "TRUE") ? "1" : "0");

                    // The property is Int32, PROCESS INT32
                    if (d.PropertyType == typeof(int))
                        Valores += string.Format("{0},", d.GetValue(SATProcess, null));
                }

                // Drops the trailing comma each appended item leaves. With no property besides Id,
                // the list is empty, Substring throws, and the method returns 0.
                Campos = Campos.Substring(0, Campos.Length - 1);
                Valores = Valores.Substring(0, Valores.Length - 1);

                Consulta = string.Format("insert into {0} ({1}) values ({2});", ProcessTableName, Campos, Valores);
                // The identity query runs in the same batch right after the insert, so its single
                // value is the table read below.
                Consulta += String.Format("select @@identity;", ProcessTableName, Campos, Valores);

                dt = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
                // The value from @@identity comes back as a numeric type, so it is converted
                // through its text form to int.
                return Convert.ToInt32(dt.Rows[0][0].ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores the cookie on the process row and, in the same transaction, returns that row's
        /// Comments. A missing row makes the select return no rows, so the result is empty. If the
        /// SQL fails, the CATCH block returns a Value column but no Comments column, the indexer
        /// throws, and the C# catch also returns an empty string. An empty result therefore does
        /// not tell these cases apart.
        /// </summary>
        public static string SetCookieToProcces(int ProccesId, string cookie)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                // Each batch of this shape wraps its statements in TRY/CATCH with a transaction.
                // The CATCH rolls back any open transaction and, where a caller reads a scalar,
                // returns 0 instead of passing the error to ADO.NET.
                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                // Format slots: {0} newline, {1} table, {2} process id, {3} cookie with quotes
                // doubled.
                Consulta += string.Format("    update {1} set Cookie = '{3}' where ProcessId = {2}; {0}", "\n", ProcessTableName, ProccesId, EscapeSqlLiteral(cookie));
                Consulta += string.Format("    select Comments from {0} where ProcessId = {1};", ProcessTableName, ProccesId);
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("  select 0 as Value {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                DataTable dt = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
                // A DBNull Comments value also maps to an empty string.
                return ((dt != null) && (dt.Rows.Count > 0)) ? (dt.Rows[0]["Comments"] == DBNull.Value ? String.Empty : dt.Rows[0]["Comments"].ToString()) : String.Empty;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetCookieToProcces: {0}", ex.Message);
                // Failures are only written to the console; the caller just sees an empty string.
                Console.WriteLine(errorMessage);
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets SearchFinished and replaces Comments in one transaction. The batch returns 1 after
        /// the update or 0 from the CATCH block, and Convert.ToBoolean maps these to true and
        /// false. An id with no row still returns true, because the update simply touches nothing.
        /// </summary>
        public static bool SetFinishSearchToProcces(int ProccesId, string comments)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                // The comment is limited with Funciones.StringLimit to 100 and '...' before quotes
                // are doubled; the doubling adds nothing to the stored text, because the server
                // reads '' back as one quote.
                Consulta += string.Format("    update {1} set SearchFinished = 1, Comments='{3}' where ProcessId = {2} {0}", "\n", ProcessTableName, ProccesId, EscapeSqlLiteral(Funciones.StringLimit(comments, 100, "...")));
                Consulta += string.Format("    select 1 as Value {0}", "\n");
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("  select 0 as Value {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetProccesAsDownloadFinished: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Stamps EndOn and recounts three totals from SATProcessCFDI rows whose SessionId equals
        /// this process id, all in one UPDATE. Example: 10 rows for the session, 7 with
        /// Downloaded=1 and 5 with Imported=1 give AmountFind 10, AmountDownload 7 and AmountImport
        /// 5. Returns true on the TRY block's 1, and false on the CATCH's 0 or a C# exception.
        /// </summary>
        public static bool SetEndTimeToProcces(int ProccesId, DateTime EndTime)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                // The SET list is spread over four appended fragments. Every fragment but the last
                // ends in a comma, and the WHERE clause follows the last.
                Consulta += string.Format("    update {0} set {0}.EndOn = '{2}', {1}", ProcessTableName, "\n", EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // The counting subqueries run inside the same UPDATE, so the totals reflect the
                // CFDI rows at the moment the process row changes.
                Consulta += string.Format("    {0}.AmountFind=(select count(p.SessionId) from {3} p where p.SessionId={1}),{2}", ProcessTableName, ProccesId, "\n", CFDITableName);
                Consulta += string.Format("    {0}.AmountDownload=(select count(p.SessionId) from {3} p where p.SessionId={1} and p.Downloaded=1),{2}", ProcessTableName, ProccesId, "\n", CFDITableName);
                Consulta += string.Format("    {0}.AmountImport=(select count(p.SessionId) from {3} p where p.SessionId={1} and p.Imported=1){2}", ProcessTableName, ProccesId, "\n", CFDITableName);
                Consulta += string.Format("    where {0}.ProcessId = {1}; {2}", ProcessTableName, ProccesId, "\n");
                Consulta += string.Format("    select 1 as Value {0}", "\n");
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("  select 0 as Value {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetProccesAsDownloadFinished: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Replaces Comments instead of appending to it, so only the latest message survives.
        /// Messages are limited to 400 with '...' through Funciones.StringLimit, a wider limit than
        /// SetFinishSearchToProcces uses. True means the TRY path ran, even when no row matched.
        /// </summary>
        public static bool AddMssgToProcess(int ProccesId, string Mssg)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                Consulta += string.Format("    update {1} set Comments='{3}' where ProcessId = {2} {0}", "\n", ProcessTableName, ProccesId, EscapeSqlLiteral(Funciones.StringLimit(Mssg, 400, "...")));
                Consulta += string.Format("    select 1 as Value {0}", "\n");
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("  select 0 as Value {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("AddMssgToProcess: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// True only when the row exists with SearchFinished, DownloadFinished and ImportFinished
        /// all set to 1; ImportFinished2 is not part of this check. COUNT returns an int, which the
        /// cast relies on. Any exception, a database error included, yields false, the same answer
        /// as "not ready".
        /// </summary>
        public static bool CanLaunchResult(int ProccesId)
        {
            try
            {
                string Consulta = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND SearchFinished=1 AND DownloadFinished=1 AND ImportFinished=1", ProcessTableName, ProccesId);
                int cont = (int)SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK);

                return (cont > 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern as CanLaunchResult, for DownloadFinished alone; false covers a missing row,
        /// an unset flag and an error alike.
        /// </summary>
        public static bool IsDownloadFinished(int ProccesId)
        {
            try
            {
                string Consulta = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND DownloadFinished=1;", ProcessTableName, ProccesId);
                int cont = (int)SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK);

                return (cont > 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks ImportFinished, the flag SetStatusImport sets when CFDIType is 0.
        /// </summary>
        public static bool IsImportFinished(int ProccesId)
        {
            try
            {
                string Consulta = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND ImportFinished=1;", ProcessTableName, ProccesId);
                int cont = (int)SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK);

                return (cont > 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks ImportFinished2, the flag SetStatusImport sets for any CFDIType other than 0.
        /// </summary>
        public static bool IsImportReceivedFinished(int ProccesId)
        {
            try
            {
                string Consulta = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND ImportFinished2=1;", ProcessTableName, ProccesId);
                int cont = (int)SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK);

                return (cont > 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string for a missing row, a DBNull value or an error.
        /// SetCookieToProcces returns this same column as a side result.
        /// </summary>
        public static string GetCommentsProcess(int ProcessId)
        {
            string comment = string.Empty;

            try
            {
                string Consulta = string.Format("select comments from {0} where ProcessId={1};", ProcessTableName, ProcessId);
                DataTable dt = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
                if ((dt != null) && (dt.Rows.Count > 0))
                    comment = (dt.Rows[0]["comments"] != DBNull.Value) ? dt.Rows[0]["comments"].ToString() : String.Empty;
                return comment;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the three finish flags for the rows with that id (no rows when it is missing),
        /// or null when the query throws, so callers must handle both an empty table and null.
        /// </summary>
        public static DataTable GetFinishStatus(int ProccesId)
        {
            try
            {
                string Consulta = string.Format("select DownloadFinished, ImportFinished, ImportFinished2 from {0} where ProcessId={1};", ProcessTableName, ProccesId);
                return SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Overwrites URL with 'Descargado:' plus Status on the session's rows that are not yet
        /// Downloaded. A null or empty UUID omits the UUID filter, so every such row of the session
        /// is updated. Rows whose Downloaded is NULL also fail the &lt;&gt; 1 test in SQL and are
        /// skipped.
        /// </summary>
        public static bool SetCFDIStatus(int SessionId, string UUID, string Status)
        {
            try
            {
                string UUIDs = String.Empty;

                // The filter starts with "and" so it can follow the Downloaded test in the WHERE
                // clause, or be left out entirely.
                if (!String.IsNullOrEmpty(UUID))
                    UUIDs = string.Format("and UUID = '{0}'", EscapeSqlLiteral(UUID));

                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                Consulta += string.Format("    update {1} set URL = 'Descargado:{4}' where SessionId = {2} and Downloaded <> 1 {3} {0}", "\n", CFDITableName, SessionId, UUIDs, EscapeSqlLiteral(Status));
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                // Convert.ToBoolean gives true when the value returned by
                // SqlHelper.ExecuteNonQuery is nonzero; a batch that changes no row reports false.
                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetCFDIAsDownloaded: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }
        /// <summary>
        /// Devuelve la información generada del objeto SATProcess
        /// </summary>
        private static PropertyInfo[] GetProperties(CLS_SATProcess_Info SATProcess)
        {
            // Type.GetProperties with no flags returns the public instance and static properties
            // of the runtime type, so any property added to CLS_SATProcess_Info becomes a column
            // in InsertProcess. A null entity throws at GetType and ends in null.
            try
            {
                Type sat = null;
                PropertyInfo[] fi = null;

                sat = SATProcess.GetType();
                fi = sat.GetProperties();
                return fi;
            }
            catch
            {
                return null;
            }
        }

        #endregion


        #endregion

        #region Global Variables

        /// <summary>
        /// Staged tables, one per book name. The caller supplies the list and its DataTables, and
        /// BuildDataSATBooks, InsertBooksSAT and InsertBitacoraSAT look entries up by name.
        /// </summary>
        List<SATBooks> _booksList;
        /// <summary>
        /// Id counters serve two roles. BuildDataSATBooks uses them as local offsets and increments
        /// them per staged row, while InsertBooksSAT and InsertBitacoraSAT overwrite them with
        /// folios from GetFolio and add those folios to the offsets. Cve values are copied
        /// unchanged into each row's CVE_BLOQ.
        /// </summary>
        int
            _idMaestra, _idComprobante, _idImpuestoTras, _idImpuestoRet, _idPago, _idPagoDocto, _idPagoImpuesto, _idPagoTras, _idPagoRet,
            _idRecibo, _idBitacora, _idComercioExteriorSAT, _idComercioExteriorMercanciaSAT, _idMercanciaDescripcionEspecificaSAT,
            _cveMaestra, _cveComprobante, _cveImpuestoTras, _cveImpuestoRet, _cvePago, _cvePagoDocto, _cvePagoImpuesto, _cvePagoTras, _cvePagoRet,
            _cveRecibo, _cveBitacora, _cveComercioExteriorSAT, _cveComercioExteriorMercanciaSAT, _cveMercanciaDescripcionEspecificaSAT;
        /// <summary>
        /// Destination table names for BulkIns; each must name a table whose columns match its
        /// book's DataTable by position.
        /// </summary>
        string
            _maestraTableName, _comprobanteTableName, _comprobanteDETTableName, _impuestoTrasTableName, _impuestoRetTableName,
            _pagoTableName, _pagoDoctoTableName, _pagoImpuestoTableName, _pagoTrasTableName, _pagoRetTableName,
            _reciboTableName, _bitacoraTableName, _comercioExteriorSATTableName, _comercioExteriorMercanciaSATTableName, _mercanciaDescripcionEspecificaSATTableName;

        #endregion

        #region Class Properties


        public List<SATBooks> BooksList
        {
            set { _booksList = value; }
            get { return _booksList; }
        }

        /// <summary>
        /// Read between BuildDataSATBooks calls, an Id property gives the next local offset; after
        /// InsertBooksSAT it gives the folio base instead.
        /// </summary>
        public int IdMaestra
        {
            set { _idMaestra = value; }
            get { return _idMaestra; }
        }

        public int IdComprobante
        {
            set { _idComprobante = value; }
            get { return _idComprobante; }
        }

        public int IdImpuestoTras
        {
            set { _idImpuestoTras = value; }
            get { return _idImpuestoTras; }
        }

        public int IdImpuestoRet
        {
            set { _idImpuestoRet = value; }
            get { return _idImpuestoRet; }
        }

        public int IdPago
        {
            set { _idPago = value; }
            get { return _idPago; }
        }

        public int IdPagoDocto
        {
            set { _idPagoDocto = value; }
            get { return _idPagoDocto; }
        }

        public int IdPagoImpuesto
        {
            set { _idPagoImpuesto = value; }
            get { return _idPagoImpuesto; }
        }

        public int IdPagoTras
        {
            set { _idPagoTras = value; }
            get { return _idPagoTras; }
        }

        public int IdPagoRet
        {
            set { _idPagoRet = value; }
            get { return _idPagoRet; }
        }

        public int IdRecibo
        {
            set { _idRecibo = value; }
            get { return _idRecibo; }
        }

        public int IdBitacora
        {
            set { _idBitacora = value; }
            get { return _idBitacora; }
        }

        public int IdComercioExteriorSAT
        {
            set { _idComercioExteriorSAT = value; }
            get { return _idComercioExteriorSAT; }
        }

        public int IdComercioExteriorMercanciaSAT
        {
            set { _idComercioExteriorMercanciaSAT = value; }
            get { return _idComercioExteriorMercanciaSAT; }
        }
        public int IdMercanciaDescripcionEspecificaSAT
        {
            set { _idMercanciaDescripcionEspecificaSAT = value; }
            get { return _idMercanciaDescripcionEspecificaSAT; }
        }

        /// <summary>
        /// Each Cve property is copied into the CVE_BLOQ column of every row staged for the
        /// matching book.
        /// </summary>
        public int Cve_Maestra
        {
            set { _cveMaestra = value; }
            get { return _cveMaestra; }
        }

        public int Cve_Comprobante
        {
            set { _cveComprobante = value; }
            get { return _cveComprobante; }
        }

        public int Cve_ImpuestoTras
        {
            set { _cveImpuestoTras = value; }
            get { return _cveImpuestoTras; }
        }

        public int Cve_ImpuestoRet
        {
            set { _cveImpuestoRet = value; }
            get { return _cveImpuestoRet; }
        }

        public int Cve_Pago
        {
            set { _cvePago = value; }
            get { return _cvePago; }
        }

        public int Cve_PagoDocto
        {
            set { _cvePagoDocto = value; }
            get { return _cvePagoDocto; }
        }

        public int Cve_PagoImpuesto
        {
            set { _cvePagoImpuesto = value; }
            get { return _cvePagoImpuesto; }
        }

        public int Cve_PagoTras
        {
            set { _cvePagoTras = value; }
            get { return _cvePagoTras; }
        }

        public int Cve_PagoRet
        {
            set { _cvePagoRet = value; }
            get { return _cvePagoRet; }
        }

        public int Cve_Recibo
        {
            set { _cveRecibo = value; }
            get { return _cveRecibo; }
        }

        public int Cve_Bitacora
        {
            set { _cveBitacora = value; }
            get { return _cveBitacora; }
        }

        public int Cve_ComercioExteriorSAT
        {
            set { _cveComercioExteriorSAT = value; }
            get { return _cveComercioExteriorSAT; }
        }

        public int Cve_ComercioExteriorMercanciaSAT
        {
            set { _cveComercioExteriorMercanciaSAT = value; }
            get { return _cveComercioExteriorMercanciaSAT; }
        }

        public int Cve_MercanciaDescripcionEspecificaSAT
        {
            set { _cveMercanciaDescripcionEspecificaSAT = value; }
            get { return _cveMercanciaDescripcionEspecificaSAT; }
        }


        /// <summary>
        /// These names feed BulkIns in InsertBooksSAT and InsertBitacoraSAT; nothing in this class
        /// assigns them, so the caller must set each one before insertion.
        /// </summary>
        public string MaestraTableName
        {
            set { _maestraTableName = value; }
            get { return _maestraTableName; }
        }

        public string ComprobanteTableName
        {
            set { _comprobanteTableName = value; }
            get { return _comprobanteTableName; }
        }

        public string ComprobanteDETTableName
        {
            set { _comprobanteDETTableName = value; }
            get { return _comprobanteDETTableName; }
        }

        public string ImpuestoTrasTableName
        {
            set { _impuestoTrasTableName = value; }
            get { return _impuestoTrasTableName; }
        }

        public string ImpuestoRetTableName
        {
            set { _impuestoRetTableName = value; }
            get { return _impuestoRetTableName; }
        }

        public string PagoTableName
        {
            set { _pagoTableName = value; }
            get { return _pagoTableName; }
        }

        public string PagoDoctoTableName
        {
            set { _pagoDoctoTableName = value; }
            get { return _pagoDoctoTableName; }
        }

        public string PagoImpuestoTableName
        {
            set { _pagoImpuestoTableName = value; }
            get { return _pagoImpuestoTableName; }
        }

        public string PagoTrasTableName
        {
            set { _pagoTrasTableName = value; }
            get { return _pagoTrasTableName; }
        }

        public string PagoRetTableName
        {
            set { _pagoRetTableName = value; }
            get { return _pagoRetTableName; }
        }

        public string ReciboTableName
        {
            set { _reciboTableName = value; }
            get { return _reciboTableName; }
        }

        public string BitacoraTableName
        {
            set { _bitacoraTableName = value; }
            get { return _bitacoraTableName; }
        }

        public string ComercioExteriorSATTableName
        {
            set { _comercioExteriorSATTableName = value; }
            get { return _comercioExteriorSATTableName; }
        }

        public string ComercioExteriorMercanciaSATTableName
        {
            set { _comercioExteriorMercanciaSATTableName = value; }
            get { return _comercioExteriorMercanciaSATTableName; }
        }

        public string MercanciaDescripcionEspecificaSATTableName
        {
            set { _mercanciaDescripcionEspecificaSATTableName = value; }
            get { return _mercanciaDescripcionEspecificaSATTableName; }
        }


        #endregion

        #region

        /// <summary>
        /// Adds the rows for one document to the staged tables and returns an empty string, or the
        /// exception message on failure. Each row takes the current counter as its number, and each
        /// child stores its parent's number as a link. Parent and child stay connected after
        /// InsertBooksSAT adds the same folio to both. Pagos, ImpuestosTrasladados and
        /// ImpuestosRetenidos must not be null; ComercioExterior may be.
        /// </summary>
        public string BuildDataSATBooks(LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gMaestraInfo MaestraInfo,
            LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gComprobanteInfo ComprobanteInfo,
            List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados, List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos,
            List<CLS_PagoSATInfo> Pagos, List<CLS_ComercioExteriorSATInfo> ComercioExterior)
        {
            try
            {
                // Null text fields of the caller's MaestraInfo are replaced with empty strings in
                // place, which the Replace calls below need; the caller's object keeps these
                // changes.
                MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : string.Empty;
                MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : string.Empty;
                MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : string.Empty;
                MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : string.Empty;
                MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : string.Empty;
                // This line tests with IsNullOrEmpty instead of a null check, but the outcome is
                // the same: null and empty both become empty.
                MaestraInfo.AcuseCancelado = !string.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : string.Empty;
                MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : string.Empty;
                MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : string.Empty;
                MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : string.Empty;
                // FechaPago and MontoPago come from the first payment only; an empty Monto gives
                // 0.
                if (Pagos.Count > 0)
                {
                    MaestraInfo.FechaPago = Convert.ToDateTime(Pagos[0].FechaPago);
                    MaestraInfo.MontoPago = !string.IsNullOrEmpty(Pagos[0].Monto) ? Convert.ToDecimal(Pagos[0].Monto) : 0;
                }
                // Formatted even when unused; it is written only if the year check below passes.
                string strFechaPago = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");

                // NewRow gives the row the staged table's columns, but the row joins the table
                // only when Rows.Add runs after all fields are set.
                DataRow r = BooksList.Find((SATBooks x) => x.BookName == "gMaestraSat").DataContent.NewRow();
                r["CVE_BLOQ"] = Cve_Maestra;
                r["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                r["USUARIO"] = gUsuario.Iniciales;
                r["NUMDOCPADRE"] = 0;
                r["BLQPADRE"] = 0;
                r["CONT_ENC"] = 1;
                // A local offset, not the final number: InsertBooksSAT adds the gMaestraSat folio
                // to it, and the children below store this same offset as their link.
                r["Num_doc"] = IdMaestra;
                r["UUIDSAT"] = MaestraInfo.uuid;
                r["FechaTimbradoSAT"] = MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss");
                r["FechaFacturacionSAT"] = MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss");
                // Funciones.StringLimit is given a per-column width with an empty suffix; the
                // widths differ from column to column.
                r["SerieSAT"] = Funciones.StringLimit(MaestraInfo.Serie, 100, String.Empty);
                r["FolioSAT"] = Funciones.StringLimit(MaestraInfo.Folio, 100, String.Empty);
                r["OrigenSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.Origen), 100, String.Empty);
                r["TipoComprobanteSAT"] = Funciones.sqlEscape(MaestraInfo.TipoComprobante);
                r["AgrupacionIdSAT"] = MaestraInfo.AgrupacionId;
                r["RFCEmisorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RFCEmisor), 300, String.Empty);
                r["RazonSocialEmisorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor.Replace("'", "''")), 500, String.Empty);
                r["RFCReceptorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RFCReceptor), 300, String.Empty);
                r["RazonSocialReceptorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor.Replace("'", "''")), 500, String.Empty);
                r["SubtotalSAT"] = MaestraInfo.Subtotal;
                r["DescuentoSAT"] = MaestraInfo.Descuento;
                r["IvaSAT"] = MaestraInfo.Iva;
                r["ISHPorcentajeSAT"] = MaestraInfo.ISHPorcentaje;
                r["ISHImporteSAT"] = MaestraInfo.ISHImporte;
                r["TotalSAT"] = MaestraInfo.Total;
                r["MonedaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.Moneda), 500, String.Empty);
                r["TipoCambioSAT"] = MaestraInfo.TipoDeCambio;
                r["AnioSAT"] = MaestraInfo.Año;
                r["MesSAT"] = MaestraInfo.Mes;
                r["ClaveNominaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)), 300, String.Empty);
                r["TipoNominaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)), 300, String.Empty);
                r["PeriodicidadPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)), 300, String.Empty);
                // A default DateTime has year 1. When no date was supplied and Pagos was empty,
                // FechaPagoSAT keeps the column's default value.
                if (MaestraInfo.FechaPago.Year > 1)
                    r["FechaPagoSAT"] = strFechaPago;
                r["CanceladoSAT"] = MaestraInfo.Cancelado ? "1" : "0";
                r["InformacionSAT"] = Funciones.sqlEscape(MaestraInfo.Informacion);
                r["IsValidSAT"] = MaestraInfo.IsValid ? "1" : "0";
                // A null XML throws here, before this document's first Rows.Add, so nothing is
                // staged for the document in that case.
                r["XmlSAT"] = Funciones.sqlEscape(MaestraInfo.XML.Replace("'", "''"));
                r["IdPDFSAT"] = MaestraInfo.IdPDF;
                r["CanceladoContabilizadoSAT"] = MaestraInfo.CanceladoContabilizado ? "1" : "0";
                r["AcuseCanceladoSAT"] = Funciones.sqlEscape(MaestraInfo.AcuseCancelado.Replace("'", "''"));
                r["VersionSAT"] = MaestraInfo.VersionCFDI;
                r["FormaDePagoSAT"] = MaestraInfo.FormaDePago;
                r["MetodoDePagoSAT"] = MaestraInfo.MetodoDePago;
                r["MontoPagoSAT"] = MaestraInfo.MontoPago;
                r["LugarExpedicionSAT"] = MaestraInfo.LugarExpedicion;
                BooksList.Find(x => x.BookName == "gMaestraSat").DataContent.Rows.Add(r);

                DataRow rcomp = BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.NewRow();
                rcomp["CVE_BLOQ"] = Cve_Comprobante;
                rcomp["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                rcomp["USUARIO"] = gUsuario.Iniciales;
                rcomp["NUMDOCPADRE"] = 0;
                rcomp["BLQPADRE"] = 0;
                rcomp["CONT_ENC"] = 1;
                // The comprobante header uses IdComprobante as its offset and IdMaestra as its
                // link to the master row staged above; InsertBooksSAT rebases both.
                rcomp["Num_Doc"] = IdComprobante;
                rcomp["IdgMaestraSAT"] = IdMaestra;
                rcomp["UUIDSAT"] = Funciones.sqlEscape(ComprobanteInfo.UUID);
                rcomp["SerieSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Serie), 255, String.Empty);
                rcomp["FolioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Folio), 255, String.Empty);
                rcomp["FechaTimbradoSAT"] = ComprobanteInfo.FechaTimbrado;
                rcomp["EmisorRFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorRFC), 500, String.Empty);
                rcomp["EmisorRazonSocialSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial), 500, String.Empty);
                rcomp["EmisorCalleSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorCalle), 500, String.Empty);
                rcomp["EmisorCodigoPostalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorCodigoPostal), 300, String.Empty);
                rcomp["EmisorColoniaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorColonia), 500, String.Empty);
                rcomp["EmisorEstadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorEstado), 500, String.Empty);
                rcomp["EmisorMunicipioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio), 500, String.Empty);
                rcomp["EmisorNoExteriorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior), 500, String.Empty);
                rcomp["EmisorPaisSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorPais), 500, String.Empty);
                rcomp["ReceptorRFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC), 500, String.Empty);
                rcomp["ReceptorRazonSocialSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial), 500, String.Empty);
                rcomp["ReceptorCalleSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle), 500, String.Empty);
                rcomp["ReceptorCodigoPostalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorCodigoPostal), 500, String.Empty);
                rcomp["ReceptorColoniaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia), 500, String.Empty);
                rcomp["ReceptorEstadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado), 500, String.Empty);
                rcomp["ReceptorMunicipioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio), 500, String.Empty);
                rcomp["ReceptorNoExteriorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior), 500, String.Empty);
                rcomp["ReceptorPaisSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorPais), 500, String.Empty);
                rcomp["SubtotalSAT"] = ComprobanteInfo.Subtotal;
                rcomp["DescuentoSAT"] = ComprobanteInfo.Descuento;
                rcomp["IvaSAT"] = ComprobanteInfo.Iva;
                rcomp["TotalSAT"] = ComprobanteInfo.Total;
                rcomp["FormaDePagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.FormaDePago), 500, String.Empty);
                rcomp["ConfirmacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Confirmacion), 255, String.Empty);
                rcomp["TipoRelacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion), 255, String.Empty);
                rcomp["CfdiRelacionadoUUIDSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID), 4000, String.Empty);
                rcomp["ReceptorResidenciafiscalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal), 255, String.Empty);
                rcomp["ReceptorNumRegIdTribSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib), 255, String.Empty);
                rcomp["ReceptorUsoCFDISAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI), 255, String.Empty);
                rcomp["SelloCFDSAT"] = Funciones.sqlEscape(ComprobanteInfo.SelloCFD);
                rcomp["SATSelloSAT"] = Funciones.sqlEscape(ComprobanteInfo.SelloSAT);
                rcomp["SATNoCertificadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT), 500, String.Empty);
                rcomp["CantidadConLetraSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra), 500, String.Empty);
                rcomp["CondicionesDePagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago), 255, String.Empty);
                BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.Rows.Add(rcomp);

                // Detail lines are optional: a null or empty Detalle stages none.
                if (ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0)
                {
                    foreach (var d in ComprobanteInfo.Detalle)
                    {
                        DataRow det = BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.NewRow();
                        // Detail lines carry their header's offset instead of a counter of their
                        // own, so all lines of one document share NUM_DOC, and each line staged
                        // here gets CONT_DET 1.
                        det["NUM_DOC"] = IdComprobante;
                        det["CVE_BLOQ"] = Cve_Comprobante;
                        det["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        det["USUARIO"] = gUsuario.Iniciales;
                        det["CONT_DET"] = 1;
                        det["Cantidad"] = d.Cantidad;
                        det["Descripcion"] = Funciones.StringLimit(Funciones.sqlEscape(d.Descripcion), 500, String.Empty);
                        det["Importe"] = d.Importe;
                        det["noIdentificacion"] = Funciones.StringLimit(Funciones.sqlEscape(d.NoIdentificacion), 500, String.Empty);
                        det["unidad"] = Funciones.StringLimit(Funciones.sqlEscape(d.Unidad), 500, String.Empty);
                        det["valorUnitario"] = d.valorUnitario;
                        det["ClaveProducto"] = Funciones.StringLimit(Funciones.sqlEscape(d.Clave), 500, String.Empty);
                        det["ClaveProdServ"] = Funciones.StringLimit(Funciones.sqlEscape(d.ClaveProdServ), 500, String.Empty);
                        det["ClaveUnidad"] = Funciones.StringLimit(Funciones.sqlEscape(d.ClaveUnidad), 500, String.Empty);
                        det["DescuentoConcepto"] = d.DescuentoC;
                        det["TrasladoBase"] = d.Tras_Base;
                        det["TrasladoImpuesto"] = Funciones.StringLimit(Funciones.sqlEscape(d.Tras_Impuesto), 500, String.Empty);
                        det["TrasladoTipoFactor"] = Funciones.StringLimit(Funciones.sqlEscape(d.Tras_TipoFactor), 500, String.Empty);
                        det["TrasladoTasaoCuota"] = d.Tras_TasaoCuota;
                        det["TrasladoImporte"] = d.Tras_Importe;
                        det["RetencionBase"] = d.Ret_Base;
                        det["RetencionImpuesto"] = Funciones.StringLimit(Funciones.sqlEscape(d.Ret_Impuesto), 500, String.Empty);
                        det["RetencionTipoFactor"] = Funciones.StringLimit(Funciones.sqlEscape(d.Ret_TipoFactor), 500, String.Empty);
                        det["RetencionTasaoCuota"] = d.Ret_TasaoCuota;
                        det["RetencionImporte"] = d.Ret_Importe;
                        BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.Rows.Add(det);
                    }
                }

                // One row per transferred tax. Each row gets its own IdImpuestoTras offset, and
                // its IdComprobante column receives the master offset IdMaestra.
                foreach (var tras in ImpuestosTrasladados)
                {
                    DataRow itras = BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.NewRow();
                    itras["NUM_DOC"] = IdImpuestoTras;
                    itras["IdComprobante"] = IdMaestra;
                    itras["CVE_BLOQ"] = Cve_ImpuestoTras;
                    itras["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                    itras["USUARIO"] = gUsuario.Iniciales;
                    itras["NUMDOCPADRE"] = 0;
                    itras["BLQPADRE"] = 0;
                    itras["CONT_ENC"] = 1;
                    itras["impuesto"] = Funciones.StringLimit(Funciones.sqlEscape(tras.impuesto), 250, String.Empty);
                    itras["tasa"] = tras.tasa;
                    itras["importe"] = tras.importe;
                    BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.Rows.Add(itras);
                    // Incremented after Rows.Add so the next tax row gets the next offset; three
                    // rows starting from 0 receive 0, 1 and 2 and leave the counter at 3.
                    IdImpuestoTras++;
                }

                foreach (var rets in ImpuestosRetenidos)
                {
                    DataRow iret = BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.NewRow();
                    iret["NUM_DOC"] = IdImpuestoRet;
                    iret["IdComprobante"] = IdMaestra;
                    iret["CVE_BLOQ"] = Cve_ImpuestoRet;
                    iret["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                    iret["USUARIO"] = gUsuario.Iniciales;
                    iret["NUMDOCPADRE"] = 0;
                    iret["BLQPADRE"] = 0;
                    iret["CONT_ENC"] = 1;
                    iret["impuesto"] = Funciones.StringLimit(Funciones.sqlEscape(rets.impuesto), 250, String.Empty);
                    iret["importe"] = rets.importe;
                    BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.Rows.Add(iret);
                    IdImpuestoRet++;
                }

                // Payments form a three-level tree: each payment, then its related documents and
                // tax summaries, then each summary's retentions and transfers. Every child stores
                // its parent's offset in OperacionIdSAT.
                if (Pagos.Count > 0)
                {
                    foreach (var pago in Pagos)
                    {
                        DataRow p = BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.NewRow();
                        p["NUM_DOC"] = IdPago;
                        p["OperacionIdSAT"] = IdMaestra;
                        p["CVE_BLOQ"] = Cve_Pago;
                        p["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        p["USUARIO"] = gUsuario.Iniciales;
                        p["NUMDOCPADRE"] = 0;
                        p["BLQPADRE"] = 0;
                        p["CONT_ENC"] = 1;
                        p["CadPagoSAT"] = Funciones.sqlEscape(pago.CadPago);
                        p["CertPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.CertPago), 500, String.Empty);
                        p["CtaBeneficiarioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.CtaBeneficiario), 50, String.Empty);
                        p["CtaOrdenanteSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.CtaOrdenante), 50, String.Empty);
                        p["FechaPagoSAT"] = Funciones.sqlEscape(pago.FechaPago);
                        p["FormaDePagoPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.FormaDePagoP), 50, String.Empty);
                        p["MonedaPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.MonedaP), 50, String.Empty);
                        p["MontoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.Monto), 50, String.Empty);
                        p["NomBancoOrdExtSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.NomBancoOrdExt), 300, String.Empty);
                        p["NumOperacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.NumOperacion), 100, String.Empty);
                        p["RFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.RFC), 50, String.Empty);
                        p["RfcEmisorCtaBenSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.RfcEmisorCtaBen), 50, String.Empty);
                        p["RfcEmisorCtaOrdSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.RfcEmisorCtaOrd), 50, String.Empty);
                        p["SelloPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.SelloPago), 500, String.Empty);
                        p["TipoCadPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.TipoCadPago), 50, String.Empty);
                        p["TipoCambioPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(pago.TipoCambioP), 50, String.Empty);
                        BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.Rows.Add(p);
                        // Incremented before the children are staged, so the children use IdPago -
                        // 1 for this payment. Example: with IdPago at 4, the payment is staged as
                        // 4, the counter becomes 5, and each related document and tax summary gets
                        // OperacionIdSAT 4.
                        IdPago++;
                        // Documentos is iterated without a null check, so each payment must carry
                        // a list, which may be empty.
                        foreach (var doc in pago.Documentos)
                        {
                            DataRow d = BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.NewRow();
                            d["NUM_DOC"] = IdPagoDocto;
                            d["OperacionIdSAT"] = IdPago - 1;
                            d["CVE_BLOQ"] = Cve_PagoDocto;
                            d["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            d["USUARIO"] = gUsuario.Iniciales;
                            d["NUMDOCPADRE"] = 0;
                            d["BLQPADRE"] = 0;
                            d["CONT_ENC"] = 1;
                            d["FolioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.Folio), 50, String.Empty);
                            d["IdDocumentoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.IdDocumento), 50, String.Empty);
                            d["ImpPagadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.ImpPagado), 50, String.Empty);
                            d["ImpSaldoAntSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.ImpSaldoAnt), 50, String.Empty);
                            d["ImpSaldoInsolutoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.ImpSaldoInsoluto), 50, String.Empty);
                            d["MetodoDePagoDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.MetodoDePagoDR), 50, String.Empty);
                            d["MonedaDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.MonedaDR), 50, String.Empty);
                            d["NumParcialidadSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.NumParcialidad), 50, String.Empty);
                            d["SerieSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.Serie), 50, String.Empty);
                            d["TipoCambioDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(doc.TipoCambioDR), 50, String.Empty);
                            BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.Rows.Add(d);
                            IdPagoDocto++;
                        }
                        // Impuestos may be null, but when it is present, each entry's Retenciones
                        // and Traslados lists must not be.
                        if (pago.Impuestos != null)
                        {
                            foreach (var i in pago.Impuestos)
                            {
                                DataRow impt = BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.NewRow();
                                impt["NUM_DOC"] = IdPagoImpuesto;
                                impt["OperacionIdSAT"] = IdPago - 1;
                                impt["CVE_BLOQ"] = Cve_PagoImpuesto;
                                impt["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                impt["USUARIO"] = gUsuario.Iniciales;
                                impt["NUMDOCPADRE"] = 0;
                                impt["BLQPADRE"] = 0;
                                impt["CONT_ENC"] = 1;
                                impt["TotalImpuestosRetenidosSAT"] = Funciones.sqlEscape(i.TotalImpuestosRetenidos);
                                impt["TotalImpuestosTrasladadosSAT"] = Funciones.sqlEscape(i.TotalImpuestosTrasladados);

                                BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.Rows.Add(impt);
                                IdPagoImpuesto++;

                                foreach (var t in i.Retenciones)
                                {
                                    DataRow imptret = BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.NewRow();
                                    imptret["NUM_DOC"] = IdPagoRet;
                                    // Links to the tax summary just staged: IdPagoImpuesto was
                                    // incremented after that row was added, so subtracting one
                                    // gives its offset.
                                    imptret["OperacionIdSAT"] = IdPagoImpuesto - 1;
                                    imptret["CVE_BLOQ"] = Cve_PagoRet;
                                    imptret["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                    imptret["USUARIO"] = gUsuario.Iniciales;
                                    imptret["NUMDOCPADRE"] = 0;
                                    imptret["BLQPADRE"] = 0;
                                    imptret["CONT_ENC"] = 1;
                                    imptret["ImporteSAT"] = Funciones.sqlEscape(t.Importe);
                                    imptret["ImpuestoSAT"] = Funciones.sqlEscape(t.Impuesto);

                                    BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.Rows.Add(imptret);
                                    IdPagoRet++;
                                }
                                foreach (var t in i.Traslados)
                                {
                                    DataRow imptre = BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.NewRow();
                                    imptre["NUM_DOC"] = IdPagoTras;
                                    imptre["OperacionIdSAT"] = IdPagoImpuesto - 1;
                                    imptre["CVE_BLOQ"] = Cve_PagoTras;
                                    imptre["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                    imptre["USUARIO"] = gUsuario.Iniciales;
                                    imptre["NUMDOCPADRE"] = 0;
                                    imptre["BLQPADRE"] = 0;
                                    imptre["CONT_ENC"] = 1;
                                    imptre["ImporteSAT"] = Funciones.sqlEscape(t.Importe);
                                    imptre["ImpuestoSAT"] = Funciones.sqlEscape(t.Impuesto);
                                    imptre["TasaOCuotaSAT"] = Funciones.sqlEscape(t.TasaOCuota);
                                    imptre["TipoFactorSAT"] = Funciones.sqlEscape(t.TipoFactor);
                                    BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.Rows.Add(imptre);
                                    IdPagoTras++;
                                }
                            }
                        }
                    }
                }

                // Foreign-trade data is optional, and null or empty stages nothing. When it is
                // present, Propietario, Emisor, Receptor and Destinatario are dereferenced without
                // checks, as are the Domicilio objects of the last three, so all must be set.
                if (ComercioExterior != null && ComercioExterior.Count > 0)
                {
                    foreach (var comercioExterior in ComercioExterior)
                    {
                        //Maestra ComercioExterior
                        DataRow ComercioExteriorMaestra = BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.NewRow();
                        ComercioExteriorMaestra["NUM_DOC"] = IdComercioExteriorSAT;
                        ComercioExteriorMaestra["OperacionIdSAT"] = IdMaestra;
                        ComercioExteriorMaestra["CVE_BLOQ"] = Cve_ComercioExteriorSAT;
                        ComercioExteriorMaestra["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        ComercioExteriorMaestra["USUARIO"] = gUsuario.Iniciales;
                        ComercioExteriorMaestra["NUMDOCPADRE"] = 0;
                        ComercioExteriorMaestra["BLQPADRE"] = 0;
                        ComercioExteriorMaestra["CONT_ENC"] = 1;
                        ComercioExteriorMaestra["VersionSAT"] = Funciones.sqlEscape(comercioExterior.Version);
                        ComercioExteriorMaestra["TipoOperacionSAT"] = Funciones.sqlEscape(comercioExterior.TipoOperacion);
                        ComercioExteriorMaestra["ClaveDePedimentoSAT"] = Funciones.sqlEscape(comercioExterior.ClaveDePedimento);
                        ComercioExteriorMaestra["NumCertificadoOrigenSAT"] = Funciones.sqlEscape(comercioExterior.NumCertificadoOrigen);
                        ComercioExteriorMaestra["NumeroExportadorConfiableSAT"] = Funciones.sqlEscape(comercioExterior.NumeroExportadorConfiable);
                        ComercioExteriorMaestra["IncotermSAT"] = Funciones.sqlEscape(comercioExterior.Incoterm);
                        ComercioExteriorMaestra["MotivoTrasladoSAT"] = Funciones.sqlEscape(comercioExterior.MotivoTraslado);
                        // An unset CertificadoOrigen or Subdivision is stored as 0.
                        ComercioExteriorMaestra["CertificadoOrigenSAT"] = comercioExterior.CertificadoOrigen != null ? comercioExterior.CertificadoOrigen : 0;
                        ComercioExteriorMaestra["SubdivisionSAT"] = comercioExterior.Subdivision != null ? comercioExterior.Subdivision : 0;
                        // A zero exchange rate is stored as 1.
                        ComercioExteriorMaestra["TipoCambioUSDSAT"] = comercioExterior.TipoCambioUSD != 0 ? comercioExterior.TipoCambioUSD : 1;
                        ComercioExteriorMaestra["TotalUSDSAT"] = comercioExterior.TotalUSD != 0 ? comercioExterior.TotalUSD : 0;
                        ComercioExteriorMaestra["ObservacionesSAT"] = Funciones.sqlEscape(comercioExterior.Observaciones);
                        ComercioExteriorMaestra["PropietarioNumRegIdTribSAT"] = Funciones.sqlEscape(comercioExterior.Propietario.NumRegIdTrib);
                        ComercioExteriorMaestra["PropietarioResidenciaFiscalSAT"] = Funciones.sqlEscape(comercioExterior.Propietario.ResidenciaFiscal);
                        ComercioExteriorMaestra["EmisorCurpSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Curp);
                        ComercioExteriorMaestra["EmisorCalleSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Calle);
                        ComercioExteriorMaestra["EmisorNumeroExteriorSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.NumeroExterior);
                        ComercioExteriorMaestra["EmisorNumeroInteriorSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.NumeroInterior);
                        ComercioExteriorMaestra["EmisorColoniaSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Colonia);
                        ComercioExteriorMaestra["EmisorLocalidadSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Localidad);
                        ComercioExteriorMaestra["EmisorReferenciaSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Referencia);
                        ComercioExteriorMaestra["EmisorMunicipioSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Municipio);
                        ComercioExteriorMaestra["EmisorEstadoSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Estado);
                        ComercioExteriorMaestra["EmisorPaisSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.Pais);
                        ComercioExteriorMaestra["EmisorCodigoPostalSAT"] = Funciones.sqlEscape(comercioExterior.Emisor.Domicilio.CodigoPostal);
                        ComercioExteriorMaestra["ReceptorCurpSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Curp);
                        ComercioExteriorMaestra["ReceptorNumRegIdTribSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.NumRegIdTrib);
                        ComercioExteriorMaestra["ReceptorCalleSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Calle);
                        ComercioExteriorMaestra["ReceptorNumeroExteriorSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.NumeroExterior);
                        ComercioExteriorMaestra["ReceptorNumeroInteriorSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.NumeroInterior);
                        ComercioExteriorMaestra["ReceptorColoniaSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Colonia);
                        ComercioExteriorMaestra["ReceptorLocalidadSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Localidad);
                        ComercioExteriorMaestra["ReceptorReferenciaSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Referencia);
                        ComercioExteriorMaestra["ReceptorMunicipioSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Municipio);
                        ComercioExteriorMaestra["ReceptorEstadoSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Estado);
                        ComercioExteriorMaestra["ReceptorPaisSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.Pais);
                        ComercioExteriorMaestra["ReceptorCodigoPostalSAT"] = Funciones.sqlEscape(comercioExterior.Receptor.Domicilio.CodigoPostal);
                        ComercioExteriorMaestra["DestinatarioCurpSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Curp);
                        ComercioExteriorMaestra["DestinatarioNumRegIdTribSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.NumRegIdTrib);
                        ComercioExteriorMaestra["DestinatarioRfcSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Rfc);
                        ComercioExteriorMaestra["DestinatarioNombreSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Nombre);
                        ComercioExteriorMaestra["DestinatarioCalleSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Calle);
                        ComercioExteriorMaestra["DestinatarioNumeroExteriorSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.NumeroExterior);
                        ComercioExteriorMaestra["DestinatarioNumeroInteriorSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.NumeroInterior);
                        ComercioExteriorMaestra["DestinatarioColoniaSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Colonia);
                        ComercioExteriorMaestra["DestinatarioLocalidadSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Localidad);
                        ComercioExteriorMaestra["DestinatarioReferenciaSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Referencia);
                        ComercioExteriorMaestra["DestinatarioMunicipioSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Municipio);
                        ComercioExteriorMaestra["DestinatarioEstadoSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Estado);
                        ComercioExteriorMaestra["DestinatarioPaisSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.Pais);
                        ComercioExteriorMaestra["DestinatarioCodigoPostalSAT"] = Funciones.sqlEscape(comercioExterior.Destinatario.Domicilio.CodigoPostal);

                        BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.Rows.Add(ComercioExteriorMaestra);
                        // Incremented before the goods rows, which link back through
                        // IdComercioExteriorSAT - 1.
                        IdComercioExteriorSAT++;

                        // Mercancias and each item's DescripcionesEspecificas must be non-null
                        // lists.
                        foreach (var mer in comercioExterior.Mercancias)
                        {
                            //Mercancia ComercioExterior
                            DataRow ComercioExteriorMercancia = BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.NewRow();
                            ComercioExteriorMercancia["Num_Doc"] = IdComercioExteriorMercanciaSAT;
                            ComercioExteriorMercancia["OperacionIdSAT"] = IdComercioExteriorSAT - 1;
                            ComercioExteriorMercancia["CVE_BLOQ"] = Cve_ComercioExteriorMercanciaSAT;
                            ComercioExteriorMercancia["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            ComercioExteriorMercancia["USUARIO"] = gUsuario.Iniciales;
                            ComercioExteriorMercancia["NUMDOCPADRE"] = 0;
                            ComercioExteriorMercancia["BLQPADRE"] = 0;
                            ComercioExteriorMercancia["CONT_ENC"] = 1;
                            ComercioExteriorMercancia["NoIdentificacionSAT"] = Funciones.sqlEscape(mer.NoIdentificacion);
                            ComercioExteriorMercancia["FraccionArancelariaSAT"] = Funciones.sqlEscape(mer.FraccionArancelaria);
                            ComercioExteriorMercancia["UnidadAduanaSAT"] = Funciones.sqlEscape(mer.UnidadAduana);
                            ComercioExteriorMercancia["CantidadAduanaSAT"] = mer.CantidadAduana;
                            ComercioExteriorMercancia["ValorUnitarioAduanaSAT"] = mer.ValorUnitarioAduana;
                            ComercioExteriorMercancia["ValorDolaresSAT"] = mer.ValorDolares;

                            BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.Rows.Add(ComercioExteriorMercancia);
                            IdComercioExteriorMercanciaSAT++;

                            foreach (var descEs in mer.DescripcionesEspecificas)
                            {
                                DataRow MercanciaDescripcionEspecificaSAT = BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.NewRow();
                                MercanciaDescripcionEspecificaSAT["NUM_DOC"] = IdMercanciaDescripcionEspecificaSAT;
                                MercanciaDescripcionEspecificaSAT["OperacionIdSAT"] = IdComercioExteriorMercanciaSAT - 1;
                                MercanciaDescripcionEspecificaSAT["CVE_BLOQ"] = Cve_MercanciaDescripcionEspecificaSAT;
                                MercanciaDescripcionEspecificaSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                MercanciaDescripcionEspecificaSAT["USUARIO"] = gUsuario.Iniciales;
                                MercanciaDescripcionEspecificaSAT["NUMDOCPADRE"] = 0;
                                MercanciaDescripcionEspecificaSAT["BLQPADRE"] = 0;
                                MercanciaDescripcionEspecificaSAT["CONT_ENC"] = 1;
                                MercanciaDescripcionEspecificaSAT["MarcaSAT"] = Funciones.sqlEscape(descEs.Marca);
                                MercanciaDescripcionEspecificaSAT["ModeloSAT"] = Funciones.sqlEscape(descEs.Modelo);
                                MercanciaDescripcionEspecificaSAT["SubModeloSAT"] = Funciones.sqlEscape(descEs.SubModelo);
                                MercanciaDescripcionEspecificaSAT["NumeroSerieSAT"] = Funciones.sqlEscape(descEs.NumeroSerie);

                                BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.Rows.Add(MercanciaDescripcionEspecificaSAT);
                                IdMercanciaDescripcionEspecificaSAT++;
                            }
                        }
                    }
                }

                // The master and comprobante counters advance once per document, after all child
                // rows, so the children staged in this call used the pre-increment values. If an
                // exception occurs earlier, these two keep their values while child counters
                // already advanced keep theirs, and rows already added stay in their tables.
                IdMaestra++;
                IdComprobante++;
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Errors come back as text instead of being thrown; an empty string means success.
                return ex.Message;
            }
        }

        #endregion

        /// <summary>
        /// Rebases the staged log rows onto a folio from GetFolio, writes the same message into
        /// every row and bulk-copies them to BitacoraTableName. Every exception is swallowed, so
        /// the caller cannot tell whether the log was written.
        /// </summary>
        public void InsertBitacoraSAT(string Mssg)
        {
            try
            {
                CLS_gMaestraSAT_DAL MaestraDAL = new CLS_gMaestraSAT_DAL();
                IdBitacora = MaestraDAL.GetFolio("gBitacoraSAT", IdBitacora);
                foreach (DataRow bitacoraSat in BooksList.Find(x => x.BookName == "gBitacoraSAT").DataContent.Rows)
                {
                    // Stored NUM_DOC values are offsets: offsets 0 and 1 with a folio of 40 become
                    // 40 and 41. The rows stay in the table after the copy, so a second call adds
                    // the folio again.
                    bitacoraSat["NUM_DOC"] = IdBitacora + (Convert.ToInt32(bitacoraSat["NUM_DOC"].ToString()));
                    bitacoraSat["MessageSAT"] = Mssg;
                }
                BulkIns(BitacoraTableName, BooksList.Find(x => x.BookName == "gBitacoraSAT").DataContent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns staged offsets into final numbers and writes every book. Folios are fetched first
        /// for all books, then every number column and link column is rebased by the folio of the
        /// table it points at, and finally each parent table is bulk-copied before the tables
        /// linking to it. Each BulkIns opens its own connection with no shared transaction, so an
        /// exception stops the remaining copies while earlier tables stay written. The message is
        /// then returned; an empty string means success.
        /// </summary>
        public string InsertBooksSAT()
        {
            CLS_gMaestraSAT_DAL MaestraDAL = new CLS_gMaestraSAT_DAL();

            try
            {
                // GetFolio receives the current counter, which after staging equals its starting
                // value plus the rows staged for that book; its return value becomes the base
                // added to every offset.
                IdMaestra = MaestraDAL.GetFolio("gMaestraSat", IdMaestra);
                IdComprobante = MaestraDAL.GetFolio("gComprobanteSATENC", IdComprobante);
                IdImpuestoTras = MaestraDAL.GetFolio("Aud_ImpuestosTraslados", IdImpuestoTras);
                IdImpuestoRet = MaestraDAL.GetFolio("Aud_ImpuestosRetenciones", IdImpuestoRet);

                // Folio keys for the payment tables end in SAT while their BooksList names do not;
                // the two sets of names are kept apart.
                IdPago = MaestraDAL.GetFolio("ComplementosPagosPagoSAT", IdPago);
                IdPagoDocto = MaestraDAL.GetFolio("ComplementosPagosDoctoRelacionadoSAT", IdPagoDocto);
                IdPagoImpuesto = MaestraDAL.GetFolio("ComplementosPagosImpuestosSAT", IdPagoImpuesto);
                IdPagoTras = MaestraDAL.GetFolio("ComplementosPagosTrasladoSAT", IdPagoTras);
                IdPagoRet = MaestraDAL.GetFolio("ComplementosPagosRetencionSAT", IdPagoRet);

                // BuildDataSATBooks stages no gRecibosSAT rows, but the book must still exist in
                // BooksList because it is rebased and copied below.
                IdRecibo = MaestraDAL.GetFolio("gRecibosSAT", IdRecibo);

                IdComercioExteriorSAT = MaestraDAL.GetFolio("ComercioExteriorSAT", IdComercioExteriorSAT);
                IdComercioExteriorMercanciaSAT = MaestraDAL.GetFolio("ComercioExteriorMercanciaSAT", IdComercioExteriorMercanciaSAT);
                IdMercanciaDescripcionEspecificaSAT = MaestraDAL.GetFolio("MercanciaDescripcionEspecificaSAT", IdMercanciaDescripcionEspecificaSAT);

                // Example: with IdMaestra now 500, staged offsets 0, 1 and 2 become 500, 501 and
                // 502.
                foreach (DataRow dr in BooksList.Find(x => x.BookName == "gMaestraSat").DataContent.Rows)
                    dr["Num_doc"] = IdMaestra + (Convert.ToInt32(dr["Num_doc"].ToString()));

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.Rows)
                {
                    dr["Num_Doc"] = IdComprobante + (Convert.ToInt32(dr["Num_Doc"].ToString()));
                    // The link is rebased with the same folio as the master rows, so in that
                    // example a comprobante staged with link 1 points at master 501.
                    dr["IdgMaestraSAT"] = IdMaestra + (Convert.ToInt32(dr["IdgMaestraSAT"].ToString()));
                }

                // Detail rows hold their header's offset, so they are rebased with IdComprobante,
                // not with a counter of their own.
                foreach (DataRow dr in BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.Rows)
                    dr["NUM_DOC"] = (IdComprobante + (Convert.ToInt32(dr["NUM_DOC"].ToString())));

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdImpuestoTras + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["IdComprobante"] = IdMaestra + (Convert.ToInt32(dr["IdComprobante"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdImpuestoRet + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["IdComprobante"] = IdMaestra + (Convert.ToInt32(dr["IdComprobante"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdPago + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdMaestra + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdPagoDocto + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    // Payment children are rebased with the payment folio, and the retention and
                    // transfer rows below with the tax-summary folio, matching the parents they
                    // were linked to during staging.
                    dr["OperacionIdSAT"] = IdPago + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdPagoImpuesto + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdPago + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdPagoTras + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdPagoImpuesto + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdPagoRet + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdPagoImpuesto + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "gRecibosSAT").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdRecibo + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    // Receipts link to comprobante headers, so their link column is rebased with
                    // IdComprobante.
                    dr["ComprobanteIdSAT"] = IdComprobante + (Convert.ToInt32(dr["ComprobanteIdSAT"].ToString()));
                }

                //Id ComercioExterior
                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdComercioExteriorSAT + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdMaestra + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.Rows)
                {
                    dr["Num_Doc"] = IdComercioExteriorMercanciaSAT + (Convert.ToInt32(dr["Num_Doc"].ToString()));
                    dr["OperacionIdSAT"] = IdComercioExteriorSAT + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                foreach (DataRow dr in BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.Rows)
                {
                    dr["NUM_DOC"] = IdMercanciaDescripcionEspecificaSAT + (Convert.ToInt32(dr["NUM_DOC"].ToString()));
                    dr["OperacionIdSAT"] = IdComercioExteriorMercanciaSAT + (Convert.ToInt32(dr["OperacionIdSAT"].ToString()));
                }

                //Insert Data
                BulkIns(MaestraTableName, BooksList.Find(x => x.BookName == "gMaestraSat").DataContent);
                // The copy order puts each parent table before the tables that link to it.
                BulkIns(ComprobanteTableName, BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent);
                BulkIns(ComprobanteDETTableName, BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent);
                BulkIns(ImpuestoTrasTableName, BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent);
                BulkIns(ImpuestoRetTableName, BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent);

                BulkIns(PagoTableName, BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent);
                BulkIns(PagoDoctoTableName, BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent);
                BulkIns(PagoImpuestoTableName, BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent);
                BulkIns(PagoTrasTableName, BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent);
                BulkIns(PagoRetTableName, BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent);

                BulkIns(ReciboTableName, BooksList.Find(x => x.BookName == "gRecibosSAT").DataContent);
                BulkIns(ComercioExteriorSATTableName, BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent);
                BulkIns(ComercioExteriorMercanciaSATTableName, BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent);
                BulkIns(MercanciaDescripcionEspecificaSATTableName, BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent);

                // Staged rows are not cleared here, so calling this again with the same tables
                // would add the folios a second time.
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Copies all rows in one batch, since BatchSize equals the row count and SqlBulkCopy
        /// treats 0 as a single batch; the timeout is 9999 seconds. Columns map by ordinal.
        /// Exceptions propagate to the caller.
        /// </summary>
        public void BulkIns(string tableName, DataTable dt)
        {
            using (SqlBulkCopy bcp = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                bcp.DestinationTableName = tableName;
                bcp.BatchSize = dt.Rows.Count;
                bcp.BulkCopyTimeout = 9999;
                bcp.WriteToServer(dt);
                bcp.Close();
            }
        }

        /// <summary>
        /// Sets Imported and appends a status note to URL for the given UUIDs of one session. UUIDs
        /// is a comma list whose items may be bare or quoted; SplitUUIDList and GetUUIDsAsString
        /// turn it into a quoted IN list. Once the note containing Importado: is appended,
        /// GetDownloadedCFDIs no longer returns the row, whichever Status was passed.
        /// </summary>
        public bool SetCFDIStatusByUUIDs(int SessionId, string UUIDs, bool Status, string Mssg)
        {
            try
            {
                // Nothing to update, so it is reported as success.
                if (String.IsNullOrEmpty(UUIDs))
                    return true;

                // Example: the input 'a', b ,'c''d' is split into a, b and c'd, then rebuilt as
                // 'a','b','c''d'.
                string sUUIDs = string.Format(" and UUID in ({0})", GetUUIDsAsString(SplitUUIDList(UUIDs)));

                // Both branches add the |Importado: prefix. A custom message is limited to 100
                // with '...' through Funciones.StringLimit, and its quotes are doubled when the
                // query is built.
                if (String.IsNullOrEmpty(Mssg))
                    Mssg = "|Importado:OK";
                else
                    Mssg = Funciones.StringLimit("|Importado:" + Mssg, 100, "...");

                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                // Imported becomes 1 or 0 from Status. The note is appended, so earlier text such
                // as the Descargado: status from SetCFDIStatus is kept.
                Consulta += string.Format("    update {1} set Imported={5}, URL = URL + '{4}' where SessionId = {2} {3} {0}", "\n", CFDITableName, SessionId, sUUIDs, EscapeSqlLiteral(Mssg), Status ? 1 : 0);
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetCFDIStatusByUUIDs: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Returns up to Top pending rows: downloaded, not imported and with no Importado: note in
        /// URL. Rows that SetCFDIStatusByUUIDs marks drop out of later calls, so repeated calls
        /// work through the backlog. Any query error, such as a negative Top, returns null.
        /// </summary>
        public DataTable GetDownloadedCFDIs(int SessionId, int CFDIType, int Top)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                // URL not like also excludes rows whose URL is NULL, because LIKE against NULL is
                // not true in SQL.
                Consulta += string.Format("select top {3} UUID, Cancelled from {0} where SessionId = {1} and CFDIType = {2} and Downloaded = 1 and Imported=0 and URL not like '%Importado:%';", CFDITableName, SessionId, CFDIType, Top);
                #endregion

                return SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the downloaded rows for one UUID whatever their Imported value. Errors are
        /// rethrown as a new Exception that carries only the message text.
        /// </summary>
        public DataTable GetDownloadedCFDIsByUUID(int SessionId, int CFDIType, string UUID)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("select UUID from {0} where SessionId = {1} and CFDIType = {2} and Downloaded = 1 and UUID='{3}';", CFDITableName, SessionId, CFDIType, EscapeSqlLiteral(UUID));

                #endregion

                return SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetFoundedCFDIs: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reads the UUIDs of master rows billed within the range, from whichever table
        /// CLS_MAESTRA.GetHeaderTableName returns for gMaestraSAT. Both the column and the bounds
        /// are truncated to midnight with dateadd/datediff, so the range covers whole days
        /// inclusively and a row billed late on the final day still matches. NUM_DOC &gt; 0 keeps
        /// only numbered rows. IsReceived selects OrigenSAT equal to Proveedores or different from
        /// it, so rows with a NULL OrigenSAT match neither.
        /// </summary>
        public DataTable GetCFDIsInserted(DateTime fhaini, DateTime fhafin, bool IsReceived)
        {
            try
            {
                MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA mae = new MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                string tablename = mae.GetHeaderTableName("gMaestraSAT");
                string Consulta = string.Format("select UUIDSAT from {0} where dateadd(dd, datediff(dd, 0, FechaFacturacionSAT), 0) >= dateadd(dd, datediff(dd, 0, '{1}'), 0) AND dateadd(dd, datediff(dd, 0, FechaFacturacionSAT), 0) <= dateadd(dd, datediff(dd, 0, '{2}'), 0) AND NUM_DOC > 0 AND OrigenSAT {3} 'Proveedores' ;",
                    tablename, fhaini.ToString("yyyy-MM-dd H:mm:ss"), fhafin.ToString("yyyy-MM-dd H:mm:ss"), IsReceived ? "=" : "<>");
                return SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCFDIsInserted: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Queries gMaestraSAT by name instead of through GetHeaderTableName. A null table is
        /// turned into an exception, so the method either gives a definite answer or throws.
        /// </summary>
        public bool ExistgMaestra(string UUID)
        {
            try
            {
                string Consulta = string.Format("select UUIDSAT from gMaestraSAT where UUIDSAT='{0}';", EscapeSqlLiteral(UUID));
                DataTable dt = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);
                if (dt == null)
                    throw new Exception("Error en la consulta");

                return dt.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCFDIsInserted: {0}", ex.Message));
            }
        }

        /// <summary>
        /// True only when a row exists and the first match has a non-null, non-empty XMLSAT; later
        /// matches are not checked. Errors are rethrown with the method name as a prefix.
        /// </summary>
        public static bool ExistXMLgMaestraSAT(string UUID)
        {
            try
            {
                string Consulta = string.Format("select XMLSAT from gMaestraSAT where UUIDSAT='{0}';", EscapeSqlLiteral(UUID));
                DataTable dt = SqlHelper.ExecuteDatatable(Consulta, CONFIG.CONN_STRING_BOOK);

                if (dt == null)
                    return false;
                if (dt.Rows.Count == 0)
                    return false;
                if (dt.Rows[0]["XMLSAT"] == DBNull.Value)
                    return false;
                if (String.IsNullOrEmpty(dt.Rows[0]["XMLSAT"].ToString()))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ExistXMLgMaestraSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Marks the listed master rows cancelled in one UPDATE. FechaCambioEstatusSAT is set only
        /// while it is still NULL, so later calls keep the first change time; the time comes from
        /// the local clock of the machine running this code.
        /// </summary>
        public static bool SetStatusByUUIDs(List<string> UUIDs)
        {
            try
            {
                // An empty list would produce "in ()", which is invalid SQL, so the method returns
                // early as success.
                if (UUIDs.Count == 0)
                    return true;

                string sUUIDs = GetUUIDsAsString(UUIDs);

                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                Consulta += string.Format("    update {0} set CanceladoSAT=1, InformacionSAT='Cancelado', FechaCambioEstatusSAT = case when FechaCambioEstatusSAT is null then '{2}' else FechaCambioEstatusSAT end where UUIDSAT in ({1});\n", "gMaestraSAT", sUUIDs, DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetCFDIStatusByUUIDs: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Cancels the master rows listed in dt, which must have UUID and FechaCancelacion columns.
        /// Each row adds its own UPDATE to one transaction, so a failure in any statement rolls
        /// back all of them. Unlike SetStatusByUUIDs, it also writes FechaCancelacionSAT from the
        /// table.
        /// </summary>
        public static bool SetStatusByUUID(DataTable dt)
        {
            try
            {
                if (dt.Rows.Count == 0)
                    return true;

                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                foreach (System.Data.DataRow dr in dt.Rows)
                    Consulta += string.Format("    update {0} set CanceladoSAT=1, InformacionSAT='Cancelado', FechaCancelacionSAT='{2}', FechaCambioEstatusSAT = case when FechaCambioEstatusSAT is null then '{3}' else FechaCambioEstatusSAT end where UUIDSAT='{1}'; \n", "gMaestraSAT", EscapeSqlLiteral(dr["UUID"].ToString()), Convert.ToDateTime(dr["FechaCancelacion"]).ToString("yyyy-MM-dd H:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(Consulta, CONFIG.CONN_STRING_BOOK));
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetStatusByUUID: {0}", ex.Message);
                Console.WriteLine(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Joins the items as quoted, escaped literals. Each pass prepends a comma, so the first
        /// character is dropped at the end: [a, b] builds ,'a' and then ,'a','b', and returns
        /// 'a','b'. An empty list returns an empty string.
        /// </summary>
        private static string GetUUIDsAsString(List<string> ls)
        {
            string strls = string.Empty;
            if (ls.Count == 0)
                return string.Empty;
            foreach (string l in ls)
                strls = string.Format("{0},'{1}'", strls, EscapeSqlLiteral(l));
            return strls.Substring(1, strls.Length - 1);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted T-SQL literal: a'b
        /// becomes a''b. Null passes through as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Splits on commas, trims spaces, and strips one pair of surrounding quotes while turning
        /// doubled quotes back into single ones. Items therefore come out unescaped, ready for
        /// GetUUIDsAsString to escape again. Unquoted items are kept as trimmed, and empty items
        /// between commas are kept as empty strings.
        /// </summary>
        private static List<string> SplitUUIDList(string UUIDs)
        {
            List<string> ls = new List<string>();
            foreach (string part in UUIDs.Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                ls.Add(item);
            }
            return ls;
        }

        /// <summary>
        /// Sets ImportFinished when CFDIType is 0 or ImportFinished2 for any other type, and clears
        /// Comments. Errors are only written to the console; the caller gets no result.
        /// </summary>
        public static void SetStatusImport(int CFDIType, int ProcessId, bool estatus)
        {
            try
            {
                #region Query

                string Consulta = string.Empty;

                Consulta += string.Format("BEGIN TRY {0}", "\n");
                Consulta += string.Format("  BEGIN TRANSACTION {0}", "\n");
                // This fragment ends without a newline; the next one starts with spaces, which
                // keeps the SET list and the WHERE clause apart.
                Consulta += string.Format("    update {0} set {1} = {2}, Comments=''", ProcessTableName, CFDIType == 0 ? "ImportFinished" : "ImportFinished2", estatus ? 1 : 0);
                Consulta += string.Format("    where ProcessId = {0};", ProcessId);
                Consulta += string.Format("  COMMIT TRANSACTION {0}", "\n");
                Consulta += string.Format("END TRY {0}", "\n");
                Consulta += string.Format("BEGIN CATCH {0}", "\n");
                Consulta += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                Consulta += string.Format("END CATCH {0}", "\n");
                #endregion

                SqlHelper.ExecuteScalar(Consulta, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("SetStatusImport: {0}", ex.Message);
                Console.WriteLine(errorMessage);
            }
        }
    }
}
