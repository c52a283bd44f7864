/*
 * Reads and writes general configuration records kept in the book named by BookName, over a
 * connection string taken from the global system configuration. Reading selects the row with the
 * highest positive NUM_DOC and maps its columns onto a CLS_GeneralConfig_Info. Insert and Update
 * build matching field/value/type lists and pass them to Functions.InsertinBook and UpdateinBook.
 * Delete negates NUM_DOC instead of removing the row, and every read filters on NUM_DOC > 0, so
 * negated rows drop out. The emptiness check and the three write methods first resolve the header
 * table name through CLS_MAESTRA, and do nothing when that name comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_GeneralConfig_DAL
    {
        #region "Atributos"
        /// <summary>
        /// Used two ways: as the book identifier passed to CLS_MAESTRA and Functions, and, in
        /// GetGeneralConfigInfo only, directly as the table name in the SQL text.
        /// </summary>
        public const string BookName = "SATBrowserConfig";
        /// <summary>
        /// Stays null unless the constructor finds a non-empty global connection string, so a
        /// caller may need to assign it before using any method.
        /// </summary>
        public string ConnectionString { get; set; }
        #endregion
        /// <summary>
        /// Instance state overwritten by IsGeneralConfigEmpty, Delete, Update and Insert before
        /// each use; calls running at the same time on one instance share this field.
        /// </summary>
        private string HeaderTableName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_GeneralConfig_DAL() : base()
        {
            // Only a non-null, non-empty global value is copied; otherwise the property keeps
            // whatever it held before.
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString != null && LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString != string.Empty)
            {
                ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Obtiene los datos generales de configuracion.
        /// </summary>
        /// <returns>Entidad de configuracion de SATLibrary.</returns>
        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            // With {0} = NUM_DOC and {1} = BookName this becomes "select top 1 * from
            // SATBrowserConfig where NUM_DOC > 0 order by NUM_DOC desc;". The query returns the
            // newest active record and skips rows negated by Delete. It names the book directly
            // instead of the header table resolved in the other methods.
            string Sql = string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;", "NUM_DOC", BookName);

            DataTable dt = SqlHelper.ExecuteDatatable(Sql, ConnectionString);

            // A null table or zero rows both yield null, so callers must handle a missing
            // configuration.
            if (dt != null && dt.Rows.Count > 0)
                return GetGeneralConfigInfo(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// Agregar datos a un objeto a partir de un DataRow con datos.
        /// </summary>
        /// <param name="row">DataRow con informacion.</param>
        /// <returns>Entidad con informacion.</returns>
        private CLS_GeneralConfig_Info GetGeneralConfigInfo(DataRow row)
        {
            // The public overload only calls this with an existing row, so the null branch is
            // reached only by other callers inside this class.
            if (row != null)
            {
                // Text columns use ToString, so a DBNull becomes an empty string. Boolean columns
                // are checked for DBNull and default to false. Id uses Convert.ToInt32, and
                // IntervalDays, PartDay1 and PartDay2 use int.Parse on trimmed text, so a NULL or
                // blank value in any of those four columns throws instead of defaulting.
                // ContrasenaSAT and FormatOutputName are trimmed.
                return new CLS_GeneralConfig_Info()
                {
                    TipoFecha = row["TipoFecha"].ToString(),
                    Id = Convert.ToInt32(row["NUM_DOC"]),
                    FolderFacturasEmitidas = row["dirfacEmitidas"].ToString(),
                    FolderFacturasRecibidas = row["dirfacRecibidas"].ToString(),
                    FolderRetencionesEmitidas = row["dirRetEmitidas"].ToString(),
                    FolderRetencionesRecibidas = row["dirRetRecibidas"].ToString(),
                    ImportErrorPath = row["dirError"].ToString(),
                    ImportProcessedPath = row["dirProcessed"].ToString(),
                    ImportXMLPath = row["dirImport"].ToString(),
                    AutoImmportClient = row["importClient"] != DBNull.Value ? Convert.ToBoolean(row["importClient"]) : false,
                    AutoImmportProduct = row["importProduct"] != DBNull.Value ? Convert.ToBoolean(row["importProduct"]) : false,
                    AutoImmportSupplier = row["importSupplier"] != DBNull.Value ? Convert.ToBoolean(row["importSupplier"]) : false,
                    AutoImmportTrabajador = row["importTrabajador"] != DBNull.Value ? Convert.ToBoolean(row["importTrabajador"]) : false,
                    AutoImportSupplierProduct = row["importSupplierProduct"] != DBNull.Value ? Convert.ToBoolean(row["importSupplierProduct"]) : false,
                    AutoImportTrabajadorProduct = row["importTrabajadorProduct"] != DBNull.Value ? Convert.ToBoolean(row["importTrabajadorProduct"]) : false,
                    MostrarImpuestos = row["MostrarImpuestos"] != DBNull.Value ? Convert.ToBoolean(row["MostrarImpuestos"]) : false,
                    MostrarImpuestosSum = row["MostrarImpuestosSum"] != DBNull.Value ? Convert.ToBoolean(row["MostrarImpuestosSum"]) : false,
                    MostrarImpuestosDet = row["MostrarImpuestosDet"] != DBNull.Value ? Convert.ToBoolean(row["MostrarImpuestosDet"]) : false,
                    ContrasenaSAT = row["ContrasenaSAT"].ToString().Trim(),
                    FormatOutputName = row["FormatOutputName"].ToString().Trim(),
                    ImportarEspirit = row["ImportarEspirit"] != DBNull.Value ? Convert.ToBoolean(row["ImportarEspirit"]) : false,
                    IDProyEspirit = row["IDProyEspirit"].ToString(),
                    IntervalDays = int.Parse(row["IntervalDays"].ToString().Trim()),
                    TryMonth = row["TryMonth"] != DBNull.Value ? Convert.ToBoolean(row["TryMonth"]) : false,
                    PartDay1 = int.Parse(row["PartDay1"].ToString().Trim()),
                    PartDay2 = int.Parse(row["PartDay2"].ToString().Trim())
                };
            }
            else
            {
                throw new System.ArgumentNullException("El Valor del registro especificado está vacio.");
            }

        }

        /// <summary>
        /// Returns false only when the header table holds at least one row with NUM_DOC &gt; 0. It
        /// returns true when no such row exists, and also when no header table name is found.
        /// </summary>
        public Boolean IsGeneralConfigEmpty()
        {
            try
            {
                // A new CLS_MAESTRA is created per call and given this instance's connection
                // string, so the lookup runs against the same database as the queries that follow.
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA clsMaestra = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Sql;

                if (!string.IsNullOrEmpty(HeaderTableName))
                {                    
                    // All columns are fetched only to count rows; only whether any row came back
                    // affects the result.
                    Sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0", HeaderTableName);
                    DataTable dt = SqlHelper.ExecuteDatatable(Sql, ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                        return false;
                    else
                        return true;
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure in a plain Exception that keeps only the message, so the
                // original exception type and stack are not passed on to callers.
                throw new Exception(ex.Message);
            }
            return true;
        }

        public int Delete(int Id)
        {
            try
            {
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA clsMaestra = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Sql;

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Id is an int formatted into the SQL text, so only a number can reach the
                    // WHERE clause.
                    Sql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);

                    // @@RowCount is a SQL Server int, so ExecuteScalar returns a boxed Int32 and
                    // the direct cast holds.
                    return (int)SqlHelper.ExecuteScalar(Sql, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached when the header table name is empty, and reports that no rows were changed.
            return 0;
        }

        /// <summary>
        /// Rewrites the record whose NUM_DOC equals GeneralConfigInfo.Id and returns the value from
        /// Functions.UpdateinBook. It returns 0 when the entity is null or the header table name is
        /// empty.
        /// </summary>
        public int Update(CLS_GeneralConfig_Info GeneralConfigInfo)
        {
            try
            {
                if (GeneralConfigInfo != null)
                {
                    #region "Generar Campos libro"
                    // Column names here must match those read in GetGeneralConfigInfo. A column
                    // added to only one of Insert, Update or the reader is written or read by that
                    // path alone.
                    List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();

                    Fields.Add(new CLS_FieldValues("dirfacEmitidas", GeneralConfigInfo.FolderFacturasEmitidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirfacRecibidas", GeneralConfigInfo.FolderFacturasRecibidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirRetEmitidas", GeneralConfigInfo.FolderRetencionesEmitidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirRetRecibidas", GeneralConfigInfo.FolderRetencionesRecibidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("TipoFecha", GeneralConfigInfo.TipoFecha, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirImport", GeneralConfigInfo.ImportXMLPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirProcessed", GeneralConfigInfo.ImportProcessedPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirError", GeneralConfigInfo.ImportErrorPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    // Booleans are stored as numeric "1" or "0" strings; the reader turns them
                    // back into bool with Convert.ToBoolean.
                    Fields.Add(new CLS_FieldValues("importClient", (GeneralConfigInfo.AutoImmportClient ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importProduct", (GeneralConfigInfo.AutoImmportProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importSupplier", (GeneralConfigInfo.AutoImmportSupplier ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importSupplierProduct", (GeneralConfigInfo.AutoImportSupplierProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importTrabajador", (GeneralConfigInfo.AutoImmportTrabajador ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importTrabajadorProduct", (GeneralConfigInfo.AutoImportTrabajadorProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestos", (GeneralConfigInfo.MostrarImpuestos ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestosSum", (GeneralConfigInfo.MostrarImpuestosSum ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestosDet", (GeneralConfigInfo.MostrarImpuestosDet ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    // This is the only field sent with the FftCode type. The reader trims the
                    // value when loading it back.
                    Fields.Add(new CLS_FieldValues("ContrasenaSAT", GeneralConfigInfo.ContrasenaSAT, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftCode));
                    Fields.Add(new CLS_FieldValues("FormatOutputName", GeneralConfigInfo.FormatOutputName, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("ImportarEspirit", (GeneralConfigInfo.ImportarEspirit ? 1: 0 ).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("IDProyEspirit", GeneralConfigInfo.IDProyEspirit, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    // IntervalDays, PartDay1 and PartDay2 are written as int text. This keeps them
                    // parseable by the int.Parse calls in the reader.
                    Fields.Add(new CLS_FieldValues("IntervalDays", GeneralConfigInfo.IntervalDays.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("TryMonth", (GeneralConfigInfo.TryMonth ? 1: 0 ).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("PartDay1", GeneralConfigInfo.PartDay1.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("PartDay2", GeneralConfigInfo.PartDay2.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));

                    #endregion;

                    // The header table name is resolved only after the field list is built; when
                    // it is empty nothing is written and 0 is returned.
                    LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA clsMaestra = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, Fields, null, GeneralConfigInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Guarda un registro de datos generales.
        /// </summary>
        /// <param name="GeneralConfigInfo">Entidad con informacion de sincronizacion.</param>
        /// <returns>Regresa el id del documento almacenado</returns>
        public int Insert(CLS_GeneralConfig_Info GeneralConfigInfo)
        {
            try
            {
                if (GeneralConfigInfo != null)
                {
                    #region "Generar Campos libro"
                    // Holds the same 24 columns as Update, but dirError, dirProcessed and
                    // dirImport come in a different order.
                    List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();

                    Fields.Add(new CLS_FieldValues("dirfacEmitidas", GeneralConfigInfo.FolderFacturasEmitidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirfacRecibidas", GeneralConfigInfo.FolderFacturasRecibidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirRetEmitidas", GeneralConfigInfo.FolderRetencionesEmitidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirRetRecibidas", GeneralConfigInfo.FolderRetencionesRecibidas, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("TipoFecha", GeneralConfigInfo.TipoFecha, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirError", GeneralConfigInfo.ImportErrorPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirProcessed", GeneralConfigInfo.ImportProcessedPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("dirImport", GeneralConfigInfo.ImportXMLPath, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("importClient", (GeneralConfigInfo.AutoImmportClient ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importProduct", (GeneralConfigInfo.AutoImmportProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importSupplier", (GeneralConfigInfo.AutoImmportSupplier ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importSupplierProduct", (GeneralConfigInfo.AutoImportSupplierProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importTrabajador", (GeneralConfigInfo.AutoImmportTrabajador ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("importTrabajadorProduct", (GeneralConfigInfo.AutoImportTrabajadorProduct ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestos", (GeneralConfigInfo.MostrarImpuestos ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestosSum", (GeneralConfigInfo.MostrarImpuestosSum ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("MostrarImpuestosDet", (GeneralConfigInfo.MostrarImpuestosDet ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    // Sent with FftCode like in Update, so both write paths store this column the
                    // same way.
                    Fields.Add(new CLS_FieldValues("ContrasenaSAT", GeneralConfigInfo.ContrasenaSAT, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftCode));
                    Fields.Add(new CLS_FieldValues("FormatOutputName", GeneralConfigInfo.FormatOutputName, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    Fields.Add(new CLS_FieldValues("ImportarEspirit", (GeneralConfigInfo.ImportarEspirit ? 1: 0 ).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("IDProyEspirit", GeneralConfigInfo.IDProyEspirit, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftString));
                    // Must remain numeric text, because GetGeneralConfigInfo parses it with
                    // int.Parse and a blank value would throw there.
                    Fields.Add(new CLS_FieldValues("IntervalDays", GeneralConfigInfo.IntervalDays.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("TryMonth", (GeneralConfigInfo.TryMonth ? 1: 0 ).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("PartDay1", GeneralConfigInfo.PartDay1.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    Fields.Add(new CLS_FieldValues("PartDay2", GeneralConfigInfo.PartDay2.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.FftNumeric));
                    #endregion;

                    LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA clsMaestra = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);

                    // Unlike UpdateinBook, no document id is passed here; the call takes only the
                    // book name, fields and connection string.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, Fields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                // Same wrapping as in the other methods: only the message reaches the caller.
                throw new Exception(ex.Message);
            }
            return 0;
        }
    }
}
