/*
 * Maps the book named by BookName to CLS_Paper_Info objects and back, and runs reports, clean-ups
 * and duplicate checks over it and over the payment-complement tables. The book's physical table
 * is found at run time through CLS_MAESTRA.GetHeaderTableName. Nearly every method resolves that
 * table first and returns a sentinel (null, 0, int.MinValue or an empty table) when the name comes
 * back null or empty, so no SQL runs against an unresolved table. Records are retired by negating
 * NUM_DOC, and the reads that filter on num_doc > 0 skip them. Payment XML stored in the database
 * is written to a temporary file under the application startup folder, read into a DataSet and
 * matched back against table rows to repair links between payments and their related documents.
 * Excel input is read either through OLE DB or through Office interop, and most failures are
 * rethrown as a plain Exception carrying only the original message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Holds no open connection: each call builds its own CLS_MAESTRA and hands ConnectionString to
    /// SqlHelper, so one instance can serve many calls; only HeaderTableName carries over from one
    /// call to the next.
    /// </summary>
    public class CLS_Paper_DAL
    {
        /// <summary>
        /// A book key, not a table name: it is passed to GetHeaderTableName, which maps it to the
        /// physical table that almost every query here targets.
        /// </summary>
        public const string BookName = "MaestraSAP";
        /// <summary>
        /// Must hold a usable value before any data method runs; the constructor fills it only when
        /// CONFIG.SystemConnectionString is non-empty, and otherwise leaves it null for the caller
        /// to assign.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// The last table name resolved by a write, delete, lookup or template call; each of those
        /// overwrites it, and GetTempletePaper stores a different book's table here, so the value
        /// reflects only the most recent such call on this instance.
        /// </summary>
        private string HeaderTableName = string.Empty;

        public CLS_Paper_DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Copies one table row into a new CLS_Paper_Info by column name. Every column listed must
        /// exist in the row's table, because the DataRow indexer throws for an unknown column name;
        /// a DBNull value leaves the matching property at its default. Rows from
        /// GetEntityObject(int), which selects every column of the book table, meet this rule.
        /// </summary>
        public CLS_Paper_Info GetEntityObject(DataRow row)
        {
            CLS_Paper_Info cls = new CLS_Paper_Info();

            try
            {
                // NUM_DOC becomes Id; a row retired by Delete has a negative NUM_DOC, so a row
                // obtained other than through GetEntityObject(int) can yield a negative Id.
                if (row["NUM_DOC"] != DBNull.Value) cls.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["DocumentCode"] != DBNull.Value) cls.DocumentCode = row["DocumentCode"].ToString();
                // Three cases per date column: DBNull leaves the property's default, a value whose
                // string form is empty becomes DateTime.MinValue, and anything else goes through
                // Convert.ToDateTime, which throws on text it cannot read as a date. The if has no
                // braces, so the else belongs to the inner test.
                if (row["ReceptionDate"] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row["ReceptionDate"].ToString()))
                    {
                        cls.ReceptionDate = Convert.ToDateTime(row["ReceptionDate"]);
                    }
                    else
                    {
                        cls.ReceptionDate = DateTime.MinValue;
                    }
                if (row["BatchNumber"] != DBNull.Value) cls.BatchNumber = Convert.ToInt32(row["BatchNumber"]);
                if (row["CompanyCode"] != DBNull.Value) cls.CompanyCode = row["CompanyCode"].ToString();
                if (row["CompanyName"] != DBNull.Value) cls.CompanyName = row["CompanyName"].ToString();
                if (row["CompanyRFC"] != DBNull.Value) cls.CompanyRFC = row["CompanyRFC"].ToString();
                if (row["CustomerNumber"] != DBNull.Value) cls.CustomerNumber = row["CustomerNumber"].ToString();
                if (row["CustomerName"] != DBNull.Value) cls.CustomerName = row["CustomerName"].ToString();
                if (row["CustomerRFC"] != DBNull.Value) cls.CustomerRFC = row["CustomerRFC"].ToString();
                if (row["VendorNumber"] != DBNull.Value) cls.VendorNumber = row["VendorNumber"].ToString();
                if (row["VendorName"] != DBNull.Value) cls.VendorName = row["VendorName"].ToString();
                if (row["VendorRFC"] != DBNull.Value) cls.VendorRFC = row["VendorRFC"].ToString();
                if (row["CfdiDocumentType"] != DBNull.Value) cls.CfdiDocumentType = row["CfdiDocumentType"].ToString();
                if (row["CfdiUUID"] != DBNull.Value) cls.CfdiUUID = row["CfdiUUID"].ToString();
                // Amounts and exchange rates are parsed from their string form with decimal.Parse
                // under the current culture, so a stored value must print in a form that culture
                // reads back; a parse failure reaches the catch below.
                if (row["CfdiMontoTotal"] != DBNull.Value) cls.CfdiMontoTotal = decimal.Parse(row["CfdiMontoTotal"].ToString());
                if (row["CfdiMoneda"] != DBNull.Value) cls.CfdiMoneda = row["CfdiMoneda"].ToString();
                if (row["CfdiTipodecambio"] != DBNull.Value) cls.CfdiTipodeCambio = decimal.Parse(row["CfdiTipodecambio"].ToString());
                // The column is spelled fdiTaxCode in the table while the property is CfdiTaxCode;
                // Insert and Update write it back under the same column name, so the two spellings
                // must stay paired.
                if (row["fdiTaxCode"] != DBNull.Value) cls.CfdiTaxCode = Convert.ToInt32(row["fdiTaxCode"]);
                if (row["CfdiPaymentTerms"] != DBNull.Value) cls.CfdiPaymentTerms = row["CfdiPaymentTerms"].ToString();
                if (row["CfdiNumRegistroSAP"] != DBNull.Value) cls.CfdiNumRegistroSAP = row["CfdiNumRegistroSAP"].ToString();
                if (row["CfdiFechaRegistroSAP"] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row["CfdiFechaRegistroSAP"].ToString()))
                    {
                        cls.CfdiFechaRegistroSAP = Convert.ToDateTime(row["CfdiFechaRegistroSAP"]);
                    }
                    else
                    {
                        cls.CfdiFechaRegistroSAP = DateTime.MinValue;
                    }
                if (row["PaymentBanckName"] != DBNull.Value) cls.PaymentBanckName = row["PaymentBanckName"].ToString();
                if (row["PaymentUUID"] != DBNull.Value) cls.PaymentUUID = row["PaymentUUID"].ToString();
                if (row["PaymentMontoTotal"] != DBNull.Value) cls.PaymentMontoTotal = decimal.Parse(row["PaymentMontoTotal"].ToString());
                if (row["PaymentMoneda"] != DBNull.Value) cls.PaymentMoneda = row["PaymentMoneda"].ToString();
                if (row["PaymentTipodeCambio"] != DBNull.Value) cls.PaymentTipodeCambio = decimal.Parse(row["PaymentTipodeCambio"].ToString());
                if (row["PaymentNumRegistroSAP"] != DBNull.Value) cls.PaymentNumRegistroSAP = row["PaymentNumRegistroSAP"].ToString();
                if (row["PaymentFechaRegistroSAP"] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row["PaymentFechaRegistroSAP"].ToString()))
                    {
                        cls.PaymentFechaRegistroSAP = Convert.ToDateTime(row["PaymentFechaRegistroSAP"]);
                    }
                    else
                    {
                        cls.PaymentFechaRegistroSAP = DateTime.MinValue;
                    }

                // ProfitCenter and InvoiceDocNum are plain text copies; DBNull leaves them at
                // their default.
                if (row["ProfitCenter"] != DBNull.Value) cls.ProfitCenter = row["ProfitCenter"].ToString();
                if (row["InvoiceDocNum"] != DBNull.Value) cls.InvoiceDocNum = row["InvoiceDocNum"].ToString();

                return cls;
            }
            catch (Exception ex)
            {

                // Only the message survives: callers receive a plain Exception with neither the
                // original type nor an inner exception, whichever column failed.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads one live record by NUM_DOC. Returns null when the book table cannot be resolved or
        /// no row matches; because of the num_doc &gt; 0 filter, an id of zero, a negative id, or
        /// the id of a record already retired by Delete always yields null.
        /// </summary>
        public CLS_Paper_Info GetEntityObject(int id)
        {
            try
            {
                CLS_Paper_Info cls = new CLS_Paper_Info();
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string nombreTablaMaestra = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(nombreTablaMaestra))
                {
                    // id is an int and is formatted straight into the text; for id 15 the filter
                    // reads (num_doc >0) and (num_doc =15).
                    string query = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", nombreTablaMaestra, id);
                    // The text is run as given; the returned table is tested for null and for
                    // having no rows before its first row is used.
                    DataTable dt = SqlHelper.ExecuteDatatable(query, this.ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is mapped, since NUM_DOC is treated as identifying a
                        // single record.
                        return GetEntityObject(dt.Rows[0]);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs the stored procedure SP_Audi_ReportesPaper and returns its table unchanged. The
        /// book table lookup acts only as a gate: when it fails, null comes back and the procedure
        /// is not called. All seven filters are passed as strings, so date format and the handling
        /// of empty filters are decided inside the procedure.
        /// </summary>
        public DataTable ReportePaper(string CampoFecha, string FechaInicial, string FechaFinal, string RFC, string UUID, string NumRef, string TipoReporte)
        {
            try
            {
                CLS_Paper_Info cls = new CLS_Paper_Info();
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string nombreTablaMaestra = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(nombreTablaMaestra))
                {
                    // Keys are the procedure's parameter names including the @ sign; Hashtable.Add
                    // throws on a repeated key, so each name may appear once.
                    Hashtable ht = new Hashtable();
                    ht.Add("@FHAINI", FechaInicial);
                    ht.Add("@FHAFIN", FechaFinal);
                    ht.Add("@CampoFecha", CampoFecha);
                    ht.Add("@RFCBusqueda", RFC);
                    ht.Add("@UUIDBusqueda", UUID);
                    ht.Add("@NumRegistroBusqueda", NumRef);
                    ht.Add("@Tipo", TipoReporte);

                    // Column names and row shape come entirely from the procedure's result set.
                    DataTable dtreporte = SqlHelper.GetTableFromStoredProcedure("SP_Audi_ReportesPaper", ht, this.ConnectionString);
                    return dtreporte;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same gate-then-procedure pattern as ReportePaper, calling SP_Aud_PaperComparativo02 with
        /// five string parameters and returning null when the book table is not resolved.
        /// </summary>
        public DataTable ReportePaper02(string FechaInicial, string FechaFinal, string Status, string Tipo, string CampoFecha)
        {
            try
            {
                CLS_Paper_Info cls = new CLS_Paper_Info();
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string nombreTablaMaestra = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(nombreTablaMaestra))
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("@FHAINI", FechaInicial);
                    ht.Add("@FHAFIN", FechaFinal);
                    ht.Add("@STATUS", Status);
                    ht.Add("@TIPO", Tipo);
                    ht.Add("@CampoFecha", CampoFecha);

                    DataTable dtreporte = SqlHelper.GetTableFromStoredProcedure("SP_Aud_PaperComparativo02", ht, this.ConnectionString);
                    return dtreporte;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes a new record from an entity through Functions.InsertinBook. Returns that call's
        /// result, or 0 when PaperInfo is null or the table cannot be resolved, so 0 stands for
        /// both cases where nothing was written.
        /// </summary>
        public int Insert(CLS_Paper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {

                    // Each CLS_FieldValues pairs a column name with its value as text and a
                    // ModEnums.FieldType tag; the column names match those read in
                    // GetEntityObject(DataRow), so a record written here reads back through that
                    // method.
                    List<CLS_FieldValues> Campos = new List<CLS_FieldValues>();

                    Campos.Add(new CLS_FieldValues("DocumentCode", PaperInfo.DocumentCode, ModEnums.FieldType.Caracteres));
                    // Dates become text through DateTime.ToString() in the current culture; an
                    // entity whose date was read as empty carries DateTime.MinValue and is written
                    // as that value's text.
                    Campos.Add(new CLS_FieldValues("ReceptionDate", PaperInfo.ReceptionDate.ToString(), ModEnums.FieldType.Fecha));
                    // BatchNumber, and fdiTaxCode further down, are integers on the entity but
                    // carry the Moneda tag, the same tag used for the amounts and exchange rates.
                    Campos.Add(new CLS_FieldValues("BatchNumber", PaperInfo.BatchNumber.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CompanyCode", PaperInfo.CompanyCode, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyName", PaperInfo.CompanyName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyRFC", PaperInfo.CompanyRFC, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerNumber", PaperInfo.CustomerNumber, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerName", PaperInfo.CustomerName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerRFC", PaperInfo.CustomerRFC, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorNumber", PaperInfo.VendorNumber, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorName", PaperInfo.VendorName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorRFC", PaperInfo.VendorRFC, ModEnums.FieldType.Caracteres));

                    Campos.Add(new CLS_FieldValues("CfdiDocumentType", PaperInfo.CfdiDocumentType, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiUUID", PaperInfo.CfdiUUID, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiMontoTotal", PaperInfo.CfdiMontoTotal.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiMoneda", PaperInfo.CfdiMoneda, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiTipodecambio", PaperInfo.CfdiTipodeCambio.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("fdiTaxCode", PaperInfo.CfdiTaxCode.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiPaymentTerms", PaperInfo.CfdiPaymentTerms, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiNumRegistroSAP", PaperInfo.CfdiNumRegistroSAP, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", PaperInfo.CfdiFechaRegistroSAP.ToString(), ModEnums.FieldType.Fecha));

                    Campos.Add(new CLS_FieldValues("PaymentBanckName", PaperInfo.PaymentBanckName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentUUID", PaperInfo.PaymentUUID, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentMontoTotal", PaperInfo.PaymentMontoTotal.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentMoneda", PaperInfo.PaymentMoneda, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentTipodeCambio", PaperInfo.PaymentTipodeCambio.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentNumRegistroSAP", PaperInfo.PaymentNumRegistroSAP, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", PaperInfo.PaymentFechaRegistroSAP.ToString(), ModEnums.FieldType.Fecha));

                    // ToString is called on ProfitCenter and InvoiceDocNum, so both must be
                    // non-null for the insert to proceed; otherwise the catch below rethrows the
                    // resulting exception.
                    Campos.Add(new CLS_FieldValues("ProfitCenter", PaperInfo.ProfitCenter.ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("InvoiceDocNum", PaperInfo.InvoiceDocNum.ToString(), ModEnums.FieldType.Caracteres));

                    // The table name is resolved only to decide whether to write; InsertinBook is
                    // handed BookName, not this table name.
                    CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString};
                    HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, Campos, null, this.ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Same insert as the entity overload, but fed directly from a DataRow whose columns carry
        /// the names below. Every listed column must exist in the row; a DBNull cell becomes an
        /// empty string through ToString, and no parsing or checking happens here. 0 again means a
        /// null row or an unresolved table.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {

                    List<CLS_FieldValues> Campos = new List<CLS_FieldValues>();

                    Campos.Add(new CLS_FieldValues("DocumentCode", nRow["DocumentCode"].ToString(), ModEnums.FieldType.Caracteres));
                    // Dates pass through as whatever text the row holds, unlike the entity
                    // overload, which formats a DateTime.
                    Campos.Add(new CLS_FieldValues("ReceptionDate", nRow["ReceptionDate"].ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("BatchNumber", nRow["BatchNumber"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CompanyCode", nRow["CompanyCode"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyName", nRow["CompanyName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyRFC", nRow["CompanyRFC"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerNumber", nRow["CustomerNumber"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerName", nRow["CustomerName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerRFC", nRow["CustomerRFC"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorNumber", nRow["VendorNumber"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorName", nRow["VendorName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorRFC", nRow["VendorRFC"].ToString(), ModEnums.FieldType.Caracteres));

                    Campos.Add(new CLS_FieldValues("CfdiDocumentType", nRow["CfdiDocumentType"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiUUID", nRow["CfdiUUID"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiMontoTotal", nRow["CfdiMontoTotal"].ToString().ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiMoneda", nRow["CfdiMoneda"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiTipodecambio", nRow["CfdiTipodecambio"].ToString().ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("fdiTaxCode", nRow["fdiTaxCode"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiPaymentTerms", nRow["CfdiPaymentTerms"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiNumRegistroSAP", nRow["CfdiNumRegistroSAP"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", nRow["CfdiFechaRegistroSAP"].ToString(), ModEnums.FieldType.Fecha));

                    Campos.Add(new CLS_FieldValues("PaymentBanckName", nRow["PaymentBanckName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentUUID", nRow["PaymentUUID"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentMontoTotal", nRow["PaymentMontoTotal"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentMoneda", nRow["PaymentMoneda"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentTipodeCambio", nRow["PaymentTipodeCambio"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentNumRegistroSAP", nRow["PaymentNumRegistroSAP"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", nRow["PaymentFechaRegistroSAP"].ToString(), ModEnums.FieldType.Fecha));

                    Campos.Add(new CLS_FieldValues("ProfitCenter", nRow["ProfitCenter"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("InvoiceDocNum", nRow["InvoiceDocNum"].ToString(), ModEnums.FieldType.Caracteres));

                    CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString};
                    HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, Campos, null, this.ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Rewrites the record whose NUM_DOC equals PaperInfo.Id with every field of the entity,
        /// through Functions.UpdateinBook. Returns int.MinValue when PaperInfo is null or the table
        /// is not resolved, unlike the 0 returned by the DataRow overload, so callers must test the
        /// sentinel belonging to the overload they call.
        /// </summary>
        public int Update(CLS_Paper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    List<CLS_FieldValues> Campos = new List<CLS_FieldValues>();

                    Campos.Add(new CLS_FieldValues("DocumentCode", PaperInfo.DocumentCode, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("ReceptionDate", PaperInfo.ReceptionDate.ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("BatchNumber", PaperInfo.BatchNumber.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CompanyCode", PaperInfo.CompanyCode, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyName", PaperInfo.CompanyName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyRFC", PaperInfo.CompanyRFC, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerNumber", PaperInfo.CustomerNumber, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerName", PaperInfo.CustomerName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerRFC", PaperInfo.CustomerRFC, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorNumber", PaperInfo.VendorNumber, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorName", PaperInfo.VendorName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorRFC", PaperInfo.VendorRFC, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiDocumentType", PaperInfo.CfdiDocumentType, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiUUID", PaperInfo.CfdiUUID, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiMontoTotal", PaperInfo.CfdiMontoTotal.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiMoneda", PaperInfo.CfdiMoneda, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiTipodecambio", PaperInfo.CfdiTipodeCambio.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("fdiTaxCode", PaperInfo.CfdiTaxCode.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiPaymentTerms", PaperInfo.CfdiPaymentTerms, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiNumRegistroSAP", PaperInfo.CfdiNumRegistroSAP, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", PaperInfo.CfdiFechaRegistroSAP.ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("PaymentBanckName", PaperInfo.PaymentBanckName, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentUUID", PaperInfo.PaymentUUID, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentMontoTotal", PaperInfo.PaymentMontoTotal.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentMoneda", PaperInfo.PaymentMoneda, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentTipodeCambio", PaperInfo.PaymentTipodeCambio.ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentNumRegistroSAP", PaperInfo.PaymentNumRegistroSAP, ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", PaperInfo.PaymentFechaRegistroSAP.ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("ProfitCenter", PaperInfo.ProfitCenter.ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("InvoiceDocNum", PaperInfo.InvoiceDocNum.ToString(), ModEnums.FieldType.Caracteres));

                    CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                    HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // An entity built by GetEntityObject carries NUM_DOC as its Id; a freshly
                        // created entity has whatever default Id CLS_Paper_Info gives it.
                        return Functions.UpdateinBook(BookName, Campos, null, PaperInfo.Id, this.ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return int.MinValue;
        }

        /// <summary>
        /// Row-fed counterpart of Update(CLS_Paper_Info): the target record comes separately as Id,
        /// and every column is copied as the text the row holds. Returns 0 when nRow is null or the
        /// table is not resolved.
        /// </summary>
        public int Update(DataRow nRow, int Id)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> Campos = new List<CLS_FieldValues>();

                    Campos.Add(new CLS_FieldValues("DocumentCode", nRow["DocumentCode"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("ReceptionDate", nRow["ReceptionDate"].ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("BatchNumber", nRow["BatchNumber"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CompanyCode", nRow["CompanyCode"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyName", nRow["CompanyName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CompanyRFC", nRow["CompanyRFC"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerNumber", nRow["CustomerNumber"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerName", nRow["CustomerName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CustomerRFC", nRow["CustomerRFC"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorNumber", nRow["VendorNumber"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorName", nRow["VendorName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("VendorRFC", nRow["VendorRFC"].ToString(), ModEnums.FieldType.Caracteres));

                    Campos.Add(new CLS_FieldValues("CfdiDocumentType", nRow["CfdiDocumentType"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiUUID", nRow["CfdiUUID"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiMontoTotal", nRow["CfdiMontoTotal"].ToString().ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiMoneda", nRow["CfdiMoneda"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiTipodecambio", nRow["CfdiTipodecambio"].ToString().ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("fdiTaxCode", nRow["fdiTaxCode"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("CfdiPaymentTerms", nRow["CfdiPaymentTerms"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiNumRegistroSAP", nRow["CfdiNumRegistroSAP"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", nRow["CfdiFechaRegistroSAP"].ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("PaymentBanckName", nRow["PaymentBanckName"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentUUID", nRow["PaymentUUID"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentMontoTotal", nRow["PaymentMontoTotal"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentMoneda", nRow["PaymentMoneda"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentTipodeCambio", nRow["PaymentTipodeCambio"].ToString(), ModEnums.FieldType.Moneda));
                    Campos.Add(new CLS_FieldValues("PaymentNumRegistroSAP", nRow["PaymentNumRegistroSAP"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", nRow["PaymentFechaRegistroSAP"].ToString(), ModEnums.FieldType.Fecha));
                    Campos.Add(new CLS_FieldValues("ProfitCenter", nRow["ProfitCenter"].ToString(), ModEnums.FieldType.Caracteres));
                    Campos.Add(new CLS_FieldValues("InvoiceDocNum", nRow["InvoiceDocNum"].ToString(), ModEnums.FieldType.Caracteres));

                    CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString};
                    HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, Campos, null, Id, this.ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Retires a record by negating its NUM_DOC instead of removing it: id 42 becomes -42,
        /// after which GetEntityObject(42) finds nothing because of its num_doc &gt; 0 filter.
        /// Returns the affected row count, so a second call with 42 returns 0, and int.MinValue
        /// when the table is not resolved.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // UPDATE and SELECT run as one batch, so @@RowCount still refers to the UPDATE
                    // when the SELECT reads it.
                    string sql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount", HeaderTableName, id);

                    // The scalar is the count from SELECT @@RowCount: 1 when one record was
                    // retired, 0 when no row had that NUM_DOC.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, this.ConnectionString));
                }
                else
                {
                    return int.MinValue;
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public int VaciarTemp()
        {
            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sql = string.Format("DELETE FROM {0}; SELECT @@RowCount", HeaderTableName);

                    // For a table holding 250 rows, live or retired, this returns 250 and leaves
                    // the table empty.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, this.ConnectionString));
                }
                else
                {
                    return int.MinValue;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Duplicate check on the combination of document code, both UUIDs and both totals.
        /// isnull(...,'') lets a NULL UUID column equal an empty search value, and EscapeSql(null)
        /// returns null, which string.Format prints as empty text, so a null argument matches NULL
        /// or empty columns. No num_doc filter applies, so retired rows match too.
        /// </summary>
        public int VerificarUUID(string DocCode, string CFDIUUID, string PAYMENTUUID, decimal CFDITotal, decimal PaymentTotal)
        {
            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Decimals are inserted with their default ToString under the current culture;
                    // 1500.25m prints as 1500.25 where the culture uses a dot as decimal
                    // separator.
                    string sql = string.Format("SELECT * FROM {0} WHERE isnull(CFDIUUID,'')='{1}' AND isnull(PAYMENTUUID,'')='{2}' and CFDIMontoTotal={3} and PaymentMontoTotal={4} and DocumentCode='{5}';", HeaderTableName, EscapeSql(CFDIUUID), EscapeSql(PAYMENTUUID), CFDITotal, PaymentTotal, EscapeSql(DocCode));

                    // The scalar from ExecuteScalar goes through Convert.ToInt32, so the result is
                    // whatever value the helper returns for this SELECT *, and a conversion
                    // failure reaches the catch.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, this.ConnectionString));
                }
                else
                {
                    return int.MinValue;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads one worksheet of a workbook into a DataSet in two passes: Excel interop opens the
        /// file only to learn the sheet names, then an ACE OLE DB connection runs Select * from
        /// [Sheet$] against it. The loop overwrites strConn and strTabla for every sheet, so only
        /// the last sheet visited is read, and the DataSet table takes that sheet's name.
        /// </summary>
        public DataSet CargarExcel(string FileName)
        {
            string strConn = "";
            string strTabla = "";

            OleDbConnection CnOleDB = null;
            DataSet DataSetOleDB = null;
            OleDbDataAdapter DataAdapterOleDB = null;

            Microsoft.Office.Interop.Excel._Application Excel = new Microsoft.Office.Interop.Excel.Application();
            // Excel is started and the file opened outside the try, so a failure here propagates
            // to the caller instead of reaching the message box below.
            Microsoft.Office.Interop.Excel._Workbook oWB = Excel.Workbooks.Open(FileName);
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in oWB.Sheets)
            {
                // A sheet name in brackets with a trailing $ is the OLE DB reference to that
                // sheet; sheet Datos gives Select * from [Datos$].
                strConn = "Select * from [" + ws.Name + "$]";
                strTabla = ws.Name;
            }
            // The workbook is closed without saving and Excel quits before the OLE DB connection
            // opens the same file.
            oWB.Close(false);
            Excel.Quit();

            // The file name is wrapped in single quotes inside the connection string, and Extended
            // Properties=Excel 12.0 tells the ACE provider to read the file as an Excel workbook.
            String strConexion = "provider=Microsoft.ACE.OLEDB.12.0;Data Source='" + FileName + "';Extended Properties=Excel 12.0;";

            try
            {
                CnOleDB = new OleDbConnection(strConexion);
                CnOleDB.Open();

                DataAdapterOleDB = new OleDbDataAdapter(strConn, CnOleDB);
                DataSetOleDB = new DataSet();

                // Fill names the result table after the sheet, so callers find it at
                // Tables[sheetName].
                DataAdapterOleDB.Fill(DataSetOleDB, strTabla);
                CnOleDB.Close();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of thrown: if the connection fails to open,
                // the method returns null; if Fill fails, it returns the empty DataSet created
                // just before. The first argument is the message text and ex.Message the caption.
                System.Windows.Forms.MessageBox.Show("Error, Verificar el archivo o el nombre de la hoja", ex.Message);
            }
            finally
            {
                if (CnOleDB != null) CnOleDB.Dispose();
            }

            return DataSetOleDB;

        }

        /// <summary>
        /// Reads the active sheet of the workbook at path into a DataTable of strings through Excel
        /// interop. Row 1 supplies column names, read left to right until the first empty cell;
        /// data rows follow from row 2 until the first row whose column A is empty.
        /// </summary>
        public System.Data.DataTable ConvertToDataTable(string path)
        {
            System.Data.DataTable tbl = null;
            Microsoft.Office.Interop.Excel.Application ExcelApp = null;

            try
            {
                // Connect to the active worksheet and dump its contents into a DataTable
                object index = 1;
                tbl = new System.Data.DataTable();

                ExcelApp = new Microsoft.Office.Interop.Excel.Application();

                // The third argument opens the workbook read-only, so the file on disk is not
                // changed by this method.
                Microsoft.Office.Interop.Excel.Workbook ExcelBook = ExcelApp.Workbooks.Open(path, 0, true, 5, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);

                Microsoft.Office.Interop.Excel.Worksheet ExcelWorkSheet = ExcelBook.ActiveSheet;

                //Add columns.
                int col = 1;
                // An empty cell ends the header, so columns to the right of a gap are ignored; a
                // repeated header text makes Columns.Add throw a duplicate-name exception.
                while (ExcelWorkSheet.Cells[index, col].Value2 != null)
                {
                    tbl.Columns.Add(Convert.ToString(ExcelWorkSheet.Cells[index, col].Value2));

                    col++;
                }

                // LastCol is one past the last header: with A1, B1 and C1 filled and D1 empty, col
                // stops at 4 and the row loop fills columns 1 to 3.
                int LastCol = col;
                // index is an object because the interop Cells indexer takes object arguments; it
                // is unboxed and boxed again on every step.
                index = System.Convert.ToInt32(index) + 1;

                //Add rows.
                while(!(ExcelWorkSheet.Cells[index, 1].Value2 == null))
                {
                    // Only column A decides where the data ends: a row with an empty first cell
                    // stops the read even when later rows hold data.
                    System.Data.DataRow dr = tbl.NewRow();
                    for (int i = 1; i < LastCol; i++)
                    {
                        // Cells are read through Value2 and turned into text, so numbers arrive in
                        // Convert.ToString's culture-dependent form and an empty cell becomes an
                        // empty string.
                        dr[i - 1] = Convert.ToString(ExcelWorkSheet.Cells[index, i].Value2);
                    }

                    tbl.Rows.Add(dr);
                    index = Convert.ToInt32(index) + 1;
                }

                //Close Excel file
                ExcelBook.Workbooks.Close();
            }
            catch (Exception ex)
	        {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Excel is quit, and a workbook left open by a failed read closed, on every path.
                if (ExcelApp != null) { ExcelApp.Workbooks.Close(); ExcelApp.Quit(); }
            }

            // Any failure is rethrown above, so a returned table always exists; it has no columns
            // and no rows when A1 is empty.
            return tbl;
        }

        /// <summary>
        /// Runs a SQL script stored in the project resources against the two payment-complement
        /// tables. The script names them by the placeholder words DocRel and PagosPago, which are
        /// replaced by plain text substitution, so every occurrence of either word in the script
        /// changes. Unlike the other methods, this CLS_MAESTRA is created without ConnectionString.
        /// </summary>
        public void CorreccionDocRel()
        {
            CLS_MAESTRA mc = new CLS_MAESTRA();
            string MDRelacionada = mc.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string MPago = mc.GetHeaderTableName("ComplementosPagosPagoSAT");
            string sqlduplicados = "";
            // If a table name comes back empty, its placeholder word is simply removed from the
            // script text.
            sqlduplicados = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.scr_CorreccionDuplicadosDocRel.Replace("DocRel",MDRelacionada);
            sqlduplicados = sqlduplicados.Replace("PagosPago", MPago);

            // The script runs as one batch; no result or row count is returned to the caller.
            SqlHelper.ExecuteNonQuery(sqlduplicados, ConnectionString);
        }

        /// <summary>
        /// Corrige la duplicidad entre los documentos relacionados y los pagos, producto de la segunda carga
        /// </summary>
        public void FnCorregirDuplicidadDocRel()
        {
            // Works in three stages: it finds OperacionIdSAT values that occur more than once in
            // the payment table, rereads each one's source XML to learn which stored payment and
            // related-document rows belong to it, and then deletes every related-document row tied
            // to those operations that was not matched. Nothing runs unless the payment table name
            // resolves.
            try
            {
                int j;
                DataTable dtpagosduplicados, dtpagos, dtdocumentos;
                // dtD gets one row per related document found in the XML: ID is the payment
                // NUM_DOC matched in dtpagos, UUID the document's IdDocumento, OperacionID the
                // source document's NUM_DOC, Monto the payment amount, MondoDoc the amount paid on
                // the document, and NUMDOC_D the matching NUM_DOC in the related-document table.
                // Only NUMDOC_D is read afterwards.
                DataTable dtD = new DataTable();
                DataTable dtdoctorRel;
                dtD.Columns.Add("ID");
                dtD.Columns.Add("UUID");
                dtD.Columns.Add("OperacionID");
                dtD.Columns.Add("Monto");
                dtD.Columns.Add("MondoDoc");
                dtD.Columns.Add("NUMDOC_D");
                DataRow nRow, DocRow;
                DataRow[] ibue;

                CLS_MAESTRA mc = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string MDRelacionada = mc.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
                string MPago = mc.GetHeaderTableName("ComplementosPagosPagoSAT");
                string TBaseDoctos = mc.GetHeaderTableName("gMaestraSAT");
                string rutaXML = string.Empty;

                if (!string.IsNullOrEmpty(MPago))
                {

                    // Related-document rows whose payment row, joined on PP.NUM_DOC =
                    // DR.OperacionIdSAT, belongs to a duplicated operation; in this result
                    // OperacionIdSAT is therefore a payment NUM_DOC, not the operation id.
                    string consulta = string.Format("SELECT DR.NUM_DOC,DR.OperacionIdSAT,DR.IdDocumentoSAT,DR.ImpPagadoSAT FROM {0} DR LEFT OUTER JOIN {1} PP ON PP.NUM_DOC = DR.OperacionIdSAT WHERE PP.OperacionIdSAT  in (select OperacionIdSAT from {1} group by OperacionIdSAT having(count(OperacionIdSAT))>1)", MDRelacionada, MPago);
                    dtdoctorRel = SqlHelper.ExecuteDatatable(consulta, ConnectionString);

                    // One row per operation id appearing in more than one payment row; these ids
                    // drive both the XML pass and the final delete.
                    consulta = string.Format("select OperacionIdSAT from {0} group by OperacionIdSAT having(count(OperacionIdSAT))>1", MPago);
                    dtpagosduplicados = SqlHelper.ExecuteDatatable(consulta, ConnectionString);

                    // Every payment row of the duplicated operations, with its amount, so XML
                    // payments can be matched back to a concrete NUM_DOC.
                    consulta = string.Format("select num_doc,MontoSAT,OperacionIdSAT from {0} where OperacionIdSAT in (select OperacionIdSAT from {0} group by OperacionIdSAT having(count(OperacionIdSAT))>1)", MPago);
                    dtpagos = SqlHelper.ExecuteDatatable(consulta, ConnectionString);

                    foreach (System.Data.DataRow ibuerow in dtpagosduplicados.Rows)
                    {
                        DocRow = (System.Data.DataRow)ibuerow;
                        // The operation id is used as the NUM_DOC of the base documents table,
                        // whose XmlSAT column holds that operation's XML.
                        consulta = string.Format("select NUM_DOC,XmlSAT from {0} where NUM_DOC='{1}'", TBaseDoctos, EscapeSql(DocRow["OperacionIdSAT"].ToString()));
                        dtdocumentos = SqlHelper.ExecuteDatatable(consulta, ConnectionString);

                        foreach (System.Data.DataRow row in dtdocumentos.Rows)
                        {
                            // Crear consulta para trasladar documentos de la BD al xml en la carpeta temporal
                            string strEXML = row["XmlSAT"].ToString().Trim();
                            string xm = "xmltmp" + System.DateTime.Now.Hour + System.DateTime.Now.Minute + System.DateTime.Now.Second;
                            // Removes whitespace between one tag and the next, so that a closing >
                            // followed by a line break and spaces and then < becomes ><. The
                            // eFactTMP folder under the startup path must already exist, since
                            // this method does not create it and the StreamWriter constructor
                            // throws when the folder is absent.
                            strEXML = System.Text.RegularExpressions.Regex.Replace(strEXML, @">\s+<", @"><");
                            // Escribe el XML temporal en la ruta de trabajo
                            System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP\", string.Format("{0}{1}.xml", xm, "")));
                            sw.Write(strEXML);
                            sw.Close();

                            // A continuación se hace un análisis del archivo XML del CFDi temporal
                            rutaXML = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP\", string.Format("{0}{1}.xml", xm, ""));

                            DataSet ds1 = new DataSet();
                            // ReadXml infers one table per repeated element, so payments land in a
                            // Pago table and related documents in DoctoRelacionado, joined by a
                            // Pago_id column that ties each document to its payment.
                            ds1.ReadXml(rutaXML);

                            // j counts rows already added for the current payment and restarts at
                            // 0 for each payment.
                            j = 0;
                            if (ds1 != null && ds1.Tables.Contains("Pago") && ds1.Tables["Pago"].Rows.Count > 0)
                            {
                                foreach (DataRow dr1 in ds1.Tables["Pago"].Rows)
                                {
                                    // nRow starts each payment with the amount and the operation
                                    // id; once a row is added, a blank nRow replaces it, so the j
                                    // > 0 branch refills columns 2 and 3 for the second and later
                                    // documents of the same payment.
                                    nRow = dtD.NewRow();
                                    if (ds1.Tables["Pago"].Columns.Contains("Monto"))
                                    {
                                        nRow[3] = dr1["Monto"].ToString();
                                    }
                                    nRow[2] = row["NUM_DOC"].ToString();
                                    if (ds1 != null && ds1.Tables.Contains("DoctoRelacionado") && ds1.Tables["DoctoRelacionado"].Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in ds1.Tables["DoctoRelacionado"].Rows)
                                        {
                                            if (j > 0 && dr1["Pago_id"].ToString() == dr["Pago_id"].ToString())
                                            {
                                                nRow[2] = row["NUM_DOC"].ToString();
                                                nRow[3] = dr1["Monto"].ToString();
                                            }

                                            if (ds1.Tables["DoctoRelacionado"].Columns.Contains("IdDocumento"))
                                            {
                                                if (dr1["Pago_id"].ToString() == dr["Pago_id"].ToString())
                                                {
                                                    nRow[1] = dr["IdDocumento"].ToString();
                                                }
                                            }
                                            if (ds1.Tables["DoctoRelacionado"].Columns.Contains("ImpPagado"))
                                            {
                                                if (dr1["Pago_id"].ToString() == dr["Pago_id"].ToString())
                                                {
                                                    nRow[4] = dr["ImpPagado"].ToString();
                                                    // Picks the stored payment row with this amount and
                                                    // operation id; when several duplicated payment rows
                                                    // share both, the first returned is taken and its
                                                    // NUM_DOC becomes the payment kept.
                                                    ibue = dtpagos.Select(string.Format("MontoSAT='{0}' and OperacionIdSAT='{1}'", dr1["Monto"].ToString(), row["NUM_DOC"].ToString()));
                                                    if (ibue.Length > 0)
                                                    {
                                                        nRow[0] = ibue[0][0].ToString();
                                                    }
                                                    // With the kept payment's NUM_DOC in column 0, finds
                                                    // the related-document row under that payment with
                                                    // the same amount paid and document id; if no
                                                    // payment matched, column 0 is empty and nothing is
                                                    // found.
                                                    ibue = dtdoctorRel.Select(string.Format("ImpPagadoSAT='{0}' and OperacionIdSAT='{1}' and IdDocumentoSAT='{2}'", dr["ImpPagado"].ToString(), nRow[0].ToString(), dr["IdDocumento"].ToString()));
                                                    if (ibue.Length > 0)
                                                    {
                                                        nRow[5] = ibue[0][0].ToString();
                                                    }
                                                }
                                            }
                                            // A row is stored only for documents that belong to
                                            // the current payment; documents of other payments in
                                            // the same XML are passed over for it.
                                            if (dr1["Pago_id"].ToString() == dr["Pago_id"].ToString())
                                            {
                                                dtD.Rows.Add(nRow);
                                                nRow = dtD.NewRow();
                                                j += 1;
                                            }
                                        }
                                    }
                                    j = 0;
                                }
                            }
                            // The temporary file is removed once parsed; an exception earlier in
                            // this iteration leaves it in place.
                            System.IO.File.Delete(rutaXML);
                        }

                    }

                    string strpagos = string.Empty;
                    string strdocs = string.Empty;
                    j = 0;
                    // strdocs becomes a comma list of the duplicated operation ids, for example
                    // 500,501.
                    foreach (System.Data.DataRow ibuerow in dtpagosduplicados.Rows)
                    {
                        DocRow = (System.Data.DataRow)ibuerow;
                        if (string.IsNullOrEmpty(strdocs))
                        {
                            if (!string.IsNullOrEmpty(DocRow[0].ToString()))
                            {
                                strdocs = DocRow[0].ToString();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(DocRow[0].ToString()))
                            {
                                strdocs = strdocs + "," + DocRow[0].ToString();
                            }
                        }
                    }

                    // strpagos becomes a comma list of the related-document NUM_DOCs matched
                    // above, that is, the rows to keep.
                    foreach (System.Data.DataRow ibuerow in dtD.Rows)
                    {
                        DocRow = (System.Data.DataRow)ibuerow;
                        if (string.IsNullOrEmpty(strpagos))
                        {
                            if (!string.IsNullOrEmpty(DocRow[5].ToString()))
                            {
                                strpagos = DocRow[5].ToString();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(DocRow[5].ToString()))
                            {
                                strpagos = strpagos + "," + DocRow[5].ToString();
                            }
                        }
                    }

                    // The delete runs only when both lists are non-empty, so a run in which no
                    // document could be matched removes nothing.
                    if (!string.IsNullOrEmpty(strpagos) && !string.IsNullOrEmpty(strdocs))
                    {
                        consulta = string.Format("DELETE FROM {0} WHERE NUM_DOC IN (", MDRelacionada);

                        //Este sólo se agrega por seguridad para estar seguros de que los números de pagos corresponden a los documentos que se van a eliminar
                        consulta += string.Format("SELECT DC.NUM_DOC from {0} DC LEFT OUTER JOIN {1} PP ", MDRelacionada, MPago);
                        // Worked case: operation 500 has payment rows 10 and 11 from two loads,
                        // with related document 20 under 10 and 21 under 11. The XML match picks
                        // payment 10 and document 20, so strdocs is 500, strpagos is 20, and the
                        // delete removes row 21.
                        consulta += string.Format("ON PP.NUM_DOC=DC.OperacionIdSAT WHERE PP.OperacionIdSAT IN ({0}) AND DC.NUM_DOC NOT IN ({1}))", strdocs, strpagos);

                        SqlHelper.ExecuteScalar(consulta, ConnectionString);
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the template rows (name, sender, subject, body and related fields) of the book
        /// named by the argument, skipping retired rows. An unresolved book yields an empty
        /// DataTable instead of null, and HeaderTableName is left pointing at that other book's
        /// table.
        /// </summary>
        public DataTable GetTempletePaper(string BookNameTempletes)
        {
            DataTable dt = new DataTable();

            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookNameTempletes);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {

                    string consulta = string.Format("SELECT NUM_DOC,name,EmailSender,DisplayName,Subject,Body,ProgramSec,IdSec,SendViaWebService FROM {0} where NUM_DOC>0;", HeaderTableName);
                    return dt = SqlHelper.ExecuteDatatable(consulta, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return dt;
        }

        /// <summary>
        /// Retires, by negating NUM_DOC, every live record with the given DocumentCode whose
        /// CfdiFechaRegistroSAP lies in the range. BETWEEN includes both ends, and the dates travel
        /// as quoted text for the server to convert. Returns the affected count, and 0 when the
        /// table is not resolved, which looks the same as no match.
        /// </summary>
        public int EliminarSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {
            string consulta = string.Empty;
            int counter = 0;
            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    consulta = string.Format("UPDATE {0} SET NUM_DOC= (NUM_DOC *-1) WHERE  NUM_DOC IN (select NUM_DOC from {0} where (num_doc >0) AND DocumentCode ='{1}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}')", HeaderTableName, EscapeSql(DocumentoCode), EscapeSql(FechaInicial), EscapeSql(FechaFinal));

                    return counter = SqlHelper.ExecuteNonQuery(consulta, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Returns the live records of one DocumentCode registered within the date range, shaped
        /// for reporting: RFC and Nombre come from the customer or the vendor side, and
        /// CfdiMontoTotal is sign-adjusted. An unresolved table gives an empty DataTable.
        /// </summary>
        public DataTable GetSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {
            DataTable dtSAP = new DataTable();
            string consulta = string.Empty;
            try
            {
                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // For codes other than ZR, AR takes the customer's RFC and name and every
                    // other code the vendor's.
                    if (DocumentoCode != "ZR")
                    {
                        // Sign rule in the CASE: the amount is negated for AP or ZR with document
                        // type KG and for AR or ZR with type DG. AP with KG and a total of 100
                        // gives -100, AR with KG gives 100, and ZR is negated for both types.
                        consulta = string.Format("select DocumentCode,CompanyRFC,CompanyName,case when ((DocumentCode = 'AR')) then CustomerRFC else vendorRFC end as RFC,case when ((DocumentCode = 'AR')) then CustomerName else Vendorname end as Nombre,CfdiUUID,case when ((DocumentCode='AP')OR(DocumentCode='ZR')) AND CFDIDocumentType='KG' then (CfdiMontoTotal * -1) when ((DocumentCode='AR')OR(DocumentCode='ZR')) AND CFDIDocumentType='DG' then (CfdiMontoTotal * -1) else CfdiMontoTotal end CfdiMontoTotal ,CfdiMoneda,CfdiTipodecambio,CfdiNumRegistroSAP,CfdiFechaRegistroSAP from {1} where (num_doc >0) AND DocumentCode ='{0}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}'", EscapeSql(DocumentoCode), HeaderTableName, EscapeSql(FechaInicial), EscapeSql(FechaFinal));
                    }
                    else
                    {
                        // For ZR the customer's RFC and name are used when non-empty, otherwise
                        // the vendor's; the two are tested separately, so RFC and name can come
                        // from different sides.
                        consulta = string.Format("select DocumentCode,CompanyRFC,CompanyName,case when ((DocumentCode = 'ZR')and(isnull(CustomerRFC,'') <> '')) then CustomerRFC else vendorRFC end as RFC,case when ((DocumentCode = 'ZR')and(isnull(CustomerName,'') <> '')) then CustomerName else Vendorname end as Nombre,CfdiUUID,case when ((DocumentCode='AP')OR(DocumentCode='ZR')) AND CFDIDocumentType='KG' then (CfdiMontoTotal * -1) when ((DocumentCode='AR')OR(DocumentCode='ZR')) AND CFDIDocumentType='DG' then (CfdiMontoTotal * -1) else CfdiMontoTotal end CfdiMontoTotal ,CfdiMoneda,CfdiTipodecambio,CfdiNumRegistroSAP,CfdiFechaRegistroSAP from {1} where (num_doc >0) AND DocumentCode ='{0}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}'", EscapeSql(DocumentoCode), HeaderTableName, EscapeSql(FechaInicial), EscapeSql(FechaFinal));
                    }

                    return dtSAP = SqlHelper.ExecuteDatatable(consulta, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return dtSAP;
        }

        /// <summary>
        /// Relinks related-document rows to the right payment row for payment-type documents whose
        /// fha_alta falls in the given year and month. For each such document it writes XmlSAT to a
        /// temporary file under eFactTMP1, reads it as a DataSet, finds the stored payment row
        /// matching each XML payment field by field, and points the matching related-document rows
        /// at that payment's NUM_DOC. Returns 1 whenever it finishes, including when no document
        /// qualifies.
        /// </summary>
        public int CorregirDocumentosRelacionados(int yyyy, int mm)
        {
            try
            {
                DataTable dte = new DataTable();
                DataTable dt = new DataTable();
                DataTable tbl = new DataTable();

                CLS_MAESTRA mc = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string MDRelacionada = mc.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
                string MPago = mc.GetHeaderTableName("ComplementosPagosPagoSAT");
                string MDocumentos = mc.GetHeaderTableName("gMaestraSAT");
                // yyyy and mm are ints formatted into the text, so mm must lie between 1 and 12 to
                // match anything; retired documents and empty XML are excluded.
                string strConsulta = string.Format("select num_doc,xmlsat from {0} where tipocomprobantesat='pago' and  year(fha_alta)={1} and month(fha_alta)={2} and num_doc>0 and isnull(XmlSAT,'')<>''", MDocumentos, yyyy, mm);
                dte = SqlHelper.ExecuteDatatable(strConsulta, ConnectionString);

                string rutaXML = string.Empty;

                if (dte.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dte.Rows)
                    {
                        // Unlike FnCorregirDuplicidadDocRel, this method creates its working
                        // folder when it is absent.
                        if (!System.IO.Directory.Exists(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP1\")))
                        {
                            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP1\"));
                        }
                        // Crear consulta para trasladar documentos de la BD al xml en la carpeta temporal
                        string strEXML = row["XmlSAT"].ToString().Trim();
                        // Escribe el XML temporal en la ruta de trabajo                       
                        rutaXML = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP1\", string.Format("{0}{1}{2}{3}.xml", "xmltmp", System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second));
                        // The file name uses hour, minute and second without padding, so 9:05:07
                        // gives xmltmp957.xml; a second document handled within the same second
                        // reuses the name, and StreamWriter overwrites the earlier file.
                        strEXML = System.Text.RegularExpressions.Regex.Replace(strEXML, @">\s+<", @"><");

                        System.IO.StreamWriter sw = new System.IO.StreamWriter(rutaXML);
                        sw.Write(strEXML);
                        sw.Close();

                        DataSet ds1 = new DataSet();
                        ds1.ReadXml(rutaXML);

                        if (ds1 != null && ds1.Tables.Contains("Pago") && ds1.Tables["Pago"].Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in ds1.Tables["Pago"].Rows)
                            {
                                // Each field stays an empty string when its attribute is absent
                                // from the XML, and the lookup below then compares it against an
                                // empty column value.
                                string FormaDePagoP = string.Empty;
                                string MonedaP = string.Empty;
                                string TipoCambioP = string.Empty;
                                string MontoTotal = string.Empty;
                                string RfcEmisorCtaOrd = string.Empty;
                                string NomBancoOrdExt = string.Empty;
                                string CtaOrdenante = string.Empty;
                                string RfcEmisorCtaBen = string.Empty;
                                string CtaBeneficiario = string.Empty;
                                string TipoCadPago = string.Empty;
                                string CertPago = string.Empty;
                                string CadPago = string.Empty;
                                // FechaPago keeps DateTime's default value when the attribute is
                                // absent; Convert.ToDateTime throws on text it cannot read.
                                DateTime FechaPago = new DateTime();

                                if (ds1.Tables["Pago"].Columns.Contains("FormaDePagoP"))
                                {
                                    FormaDePagoP = dr1["FormaDePagoP"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("MonedaP"))
                                {
                                    MonedaP = dr1["MonedaP"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("TipoCambioP"))
                                {
                                    TipoCambioP = dr1["TipoCambioP"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("Monto"))
                                {
                                    MontoTotal = dr1["Monto"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("RfcEmisorCtaOrd"))
                                {
                                    RfcEmisorCtaOrd = dr1["RfcEmisorCtaOrd"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("NomBancoOrdExt"))
                                {
                                    NomBancoOrdExt = dr1["NomBancoOrdExt"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("CtaOrdenante"))
                                {
                                    CtaOrdenante = dr1["CtaOrdenante"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("RfcEmisorCtaBen"))
                                {
                                    RfcEmisorCtaBen = dr1["RfcEmisorCtaBen"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("CtaBeneficiario"))
                                {
                                    CtaBeneficiario = dr1["CtaBeneficiario"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("TipoCadPago"))
                                {
                                    TipoCadPago = dr1["TipoCadPago"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("CertPago"))
                                {
                                    CertPago = dr1["CertPago"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("CadPago"))
                                {
                                    CadPago = dr1["CadPago"].ToString();
                                }
                                if (ds1.Tables["Pago"].Columns.Contains("FechaPago"))
                                {
                                    FechaPago = Convert.ToDateTime(dr1["FechaPago"]);
                                }
                                // Placeholder {6} receives an empty string, so NomBancoOrdExt is
                                // read but never compared. OperacionIdSat is matched against this
                                // document's NUM_DOC, so only payment rows loaded from the same
                                // document can match.
                                string TMP = @"select num_doc from {0} where FormaDePagoPSAT='{1}' and MonedaPSAT='{2}' and TipoCambioPSAT='{3}' and MontoSAT='{4}' and RfcEmisorCtaOrdSAT='{5}' {6} and CtaOrdenanteSAT='{7}' and RfcEmisorCtaBenSAT='{8}' and CtaBeneficiarioSAT='{9}' and TipoCadPagoSAT='{10}' and CertPagoSAT='{11}' and CadPagoSAT='{12}' and FechaPagoSAT='{13}' AND OperacionIdSat={14}";
                                // FechaPago is written as yyyy-MM-dd followed by a time with an
                                // unpadded hour, such as 9:05:07, and compared as text against
                                // FechaPagoSAT.
                                strConsulta = string.Format(TMP, MPago, EscapeSql(FormaDePagoP), EscapeSql(MonedaP), EscapeSql(TipoCambioP), EscapeSql(MontoTotal), EscapeSql(RfcEmisorCtaOrd), "", EscapeSql(CtaOrdenante), EscapeSql(RfcEmisorCtaBen), EscapeSql(CtaBeneficiario), EscapeSql(TipoCadPago), EscapeSql(CertPago), EscapeSql(CadPago), FechaPago.ToString("yyyy-MM-dd H:mm:ss"), row["NUM_DOC"]);
                                dt = SqlHelper.ExecuteDatatable(strConsulta, ConnectionString);
                                if (dt != null)
                                {
                                    if (dt.Rows.Count > 0)
                                    {
                                        // Only the first matching payment row is used; NumPago is
                                        // captured here before dt is reused for the updates below.
                                        string NumPago = dt.Rows[0][0].ToString();
                                        if (ds1 != null && ds1.Tables.Contains("DoctoRelacionado") && ds1.Tables["DoctoRelacionado"].Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in ds1.Tables["DoctoRelacionado"].Rows)
                                            {
                                                // Related documents that belong to other payments in
                                                // the same XML are skipped.
                                                if (dr1["Pago_id"].ToString() != dr["Pago_id"].ToString())
                                                    continue;
                                                string IdDocumentoSAT = string.Empty;
                                                string SerieSAT = string.Empty;
                                                string FolioSAT = string.Empty;
                                                string MonedaDRSAT = string.Empty;
                                                string TipoCambioDRSAT = string.Empty;
                                                string MetodoDePagoDRSAT = string.Empty;
                                                string NumParcialidadSAT = string.Empty;
                                                string ImpSaldoAntSAT = string.Empty;
                                                string ImpPagadoSAT = string.Empty;
                                                string ImpSaldoInsolutoSAT = string.Empty;
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("IdDocumento"))
                                                {
                                                    IdDocumentoSAT = dr["IdDocumento"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("Serie"))
                                                {
                                                    SerieSAT = dr["Serie"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("Folio"))
                                                {
                                                    FolioSAT = dr["Folio"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("MonedaDR"))
                                                {
                                                    MonedaDRSAT = dr["MonedaDR"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("TipoCambioDR"))
                                                {
                                                    TipoCambioDRSAT = dr["TipoCambioDR"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("MetodoDePagoDR"))
                                                {
                                                    MetodoDePagoDRSAT = dr["MetodoDePagoDR"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("NumParcialidad"))
                                                {
                                                    NumParcialidadSAT = dr["NumParcialidad"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoAnt"))
                                                {
                                                    ImpSaldoAntSAT = dr["ImpSaldoAnt"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("ImpPagado"))
                                                {
                                                    ImpPagadoSAT = dr["ImpPagado"].ToString();
                                                }
                                                if (ds1.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoInsoluto"))
                                                {
                                                    ImpSaldoInsolutoSAT = dr["ImpSaldoInsoluto"].ToString();
                                                }
                                                // Points every related-document row that matches all
                                                // listed fields at NumPago; the
                                                // OperacionIdSAT<>NumPago condition leaves rows
                                                // already pointing there untouched. Amounts,
                                                // exchange rates and partial numbers are compared as
                                                // text exactly as they appear in the XML, and the
                                                // statement runs through ExecuteDatatable without
                                                // its result being read.
                                                TMP = @"update {0} set OperacionIdSat='{1}' where IdDocumentoSAT='{2}' and SerieSAT='{3}' and FolioSAT='{4}' and MonedaDRSAT='{5}' and TipoCambioDRSAT='{6}' and MetodoDePagoDRSAT='{7}' and NumParcialidadSAT='{8}' and ImpSaldoAntSAT='{9}' and ImpPagadoSAT='{10}' and ImpSaldoInsolutoSAT='{11}' and OperacionIdSAT<>{12}";
                                                strConsulta = string.Format(TMP, MDRelacionada, NumPago, EscapeSql(IdDocumentoSAT), EscapeSql(SerieSAT), EscapeSql(FolioSAT), EscapeSql(MonedaDRSAT), EscapeSql(TipoCambioDRSAT), EscapeSql(MetodoDePagoDRSAT), EscapeSql(NumParcialidadSAT), EscapeSql(ImpSaldoAntSAT), EscapeSql(ImpPagadoSAT), EscapeSql(ImpSaldoInsolutoSAT), NumPago);
                                                dt = SqlHelper.ExecuteDatatable(strConsulta, ConnectionString);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A file that cannot be deleted is ignored so the remaining documents are
                        // still processed.
                        try
                        {
                            System.IO.File.Delete(rutaXML);
                        }
                        catch
                        {
                        }
                    }
                    // Directory.Delete without recursion fails when any temporary file is left;
                    // that failure is swallowed and 1 is returned either way.
                    try
                    {
                        System.IO.Directory.Delete(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath + @"\eFactTMP1\"));
                    }
                    catch
                    {
                        return 1;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creates four single-column indexes on the book table, for the payment and invoice
        /// registration dates and numbers, skipping any whose name already exists. Each IF NOT
        /// EXISTS guards only the create statement right after it. Unlike most methods, an
        /// unresolved table throws instead of returning a sentinel, and no catch wraps the work.
        /// </summary>
        public int CreateMaestraSAPIndex()
        {
            int result;

            CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                StringBuilder query = new StringBuilder();

                // Names follow idx_<table>_<column>, so table T1 gives
                // idx_T1_PaymentFechaRegistroSAP; the test looks the name up in sysindexes across
                // the database, so an index of that name on any table counts as existing.
                query.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "PaymentFechaRegistroSAP"));
                query.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "PaymentFechaRegistroSAP"));
                query.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "PaymentNumRegistroSAP"));
                query.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "PaymentNumRegistroSAP"));
                query.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "CfdiFechaRegistroSAP"));
                query.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "CfdiFechaRegistroSAP"));
                query.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "CfdiNumRegistroSAP"));
                query.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "CfdiNumRegistroSAP"));

                // Returns ExecuteNonQuery's result for the whole batch.
                result = SqlHelper.ExecuteNonQuery(query.ToString(), ConnectionString);

                return result;
            }
            else
            {
                // The message names the book, since no table name was found.
                throw new Exception(string.Format("No fue posible encontrar la tabla del book [{0}].", BookName));
            }
        }

        /// <summary>
        /// Looks records up by CfdiNumRegistroSAP and DocumentCode rather than by UUID. Returns the
        /// NUM_DOC of the last row read, 0 when none match, and int.MinValue when the table is not
        /// resolved. Retired rows are not filtered out, so a negative NUM_DOC can come back.
        /// </summary>
        public int VerificarUUID(string CfdiNumRegistroSAP, string DocumentCode)
        {
            try
            {
                int o = 0;
                string insqlCount;
                DataTable dt;

                CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                HeaderTableName = bookMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    insqlCount = string.Format("SELECT * FROM {0} WHERE CfdiNumRegistroSAP='{1}' AND DocumentCode='{2}'", HeaderTableName, EscapeSql(CfdiNumRegistroSAP), EscapeSql(DocumentCode));

                    dt = SqlHelper.ExecuteDatatable(insqlCount, this.ConnectionString);

                    if (dt.Rows.Count > 0)
                    {
                        // With several matches the loop overwrites o each time, so the last row in
                        // result order wins; the query sets no ORDER BY.
                        foreach (DataRow dr in dt.Rows)
                        {
                            o = Convert.ToInt32(dr["NUM_DOC"]);
                        }
                        return o;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return int.MinValue;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, turning AB'C
        /// into AB''C. Null stays null, which string.Format prints as empty text. Table names and
        /// numeric arguments do not pass through here.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
