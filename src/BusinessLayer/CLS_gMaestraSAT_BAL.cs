/*
 * Handles the SAT-sourced master book of comprobantes on top of the Facturak master-table business
 * class. The constructor points the inherited gMaestraDAL at CLS_gMaestraSAT_DAL, and most data
 * overrides forward to it, several of them rewrapping failures as message-only exceptions. CFDI
 * XML files come in two ways: ImportComprobante parses one file and saves it at once, while
 * ImportComprobante2 parses into shared DataTables using provisional ids and ref counters.
 * Processdts later shifts those ids by each table's folio base and bulk-inserts the tables. The
 * reporting methods create a stored procedure, a report with its Origen help list and an OLAP cube
 * on that report, each only when missing, and GetTemplateFieldCollection and GetBookStructure
 * describe the book's fields for registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.SAT.Launcher;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.MINETRA.Satelites.Facturak.Business;
using LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Forms.EBookLink;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.Facturak.Business.Interfaces;
using System.Linq.Expressions;
using CoreFoundation.eBook.EntityObjects;
using CoreFoundation.eBook.DataLayer;
using System.Windows.Forms;
using System.Data.Sql;
using Facturak.BusinessLayer;
using Facturak.EntityObjects.TarjetaizacionObjects;
using System.Data.SqlTypes;
using Comprobante = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3.Comprobante;
using ComprobanteComplemento = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.ComprobanteComplemento;
using ComprobanteEmisor = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.ComprobanteEmisor;
using ComprobanteReceptor = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.ComprobanteReceptor;
using ComprobanteConcepto = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.ComprobanteConcepto;
using t_Ubicacion = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.t_Ubicacion;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer 
{
    /// <summary>
    /// Derives from the Facturak master-table business class and overrides its data operations so
    /// they run against the SAT book; the methods that are not overrides add XML import, batch
    /// staging and annual-summary reporting.
    /// </summary>
    public class CLS_gMaestraSAT_BAL : LORVAVEX.MINETRA.Satelites.Facturak.Business.CLS_gMaestraBAL
    {
        /// <summary>
        /// Passed as Template.Version by GetBookStructure, which is the only place this class reads
        /// it.
        /// </summary>
        private string TemplateVersion = "4.5.0.6";
        public CLS_gMaestraSAT_BAL()
        {
            // Replacing the inherited gMaestraDAL here means every method below that calls
            // gMaestraDAL goes to the SAT data layer. That includes the FieldName and BookName
            // used to build SQL, and nothing else in the class assigns the field.
            gMaestraDAL = new CLS_gMaestraSAT_DAL();
        }

        public override void AltergMaestra()
        {
            try
            {
                gMaestraDAL.AltergMaestra();
            }
            catch (Exception error)
            {
                // Failures reach the caller as a plain Exception holding only the original
                // message, without the original exception type or stack trace. Delete,
                // ExistComprobante and both GetEntityObjects overloads wrap errors the same way.
                throw new Exception(error.Message);
            }
        }

        public override int Delete(int Id)
        {
            try
            {
                return gMaestraDAL.Delete(Id);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        public override bool DesmarcarPoliza(List<string> Ids)
        {
           // There is no try/catch here, so a data-layer exception reaches the caller with its own
           // type; GetEntityObjectsNoContablilizadas behaves the same.
           return gMaestraDAL.DesmarcarPoliza(Ids);
        }

        public override bool ExistComprobante(string UUID)
        {
            try
            {
                return gMaestraDAL.ExistComprobante(UUID);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        public override List<CLS_gMaestraInfo> GetEntityObjects()
        {
            try
            {
                return gMaestraDAL.GetEntityObjects();
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        public override CLS_gMaestraInfo GetEntityObjects(int Id)
        {
            try
            {
                return gMaestraDAL.GetEntityObjects(Id);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        public override List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return gMaestraDAL.GetEntityObjectsNoContablilizadas();
        }

        /// <summary>
        /// Returns the record id. An existing record (ID &gt; 0) is updated and its id returned;
        /// otherwise the record is inserted and the new id returned, and a null gMaestraInfo gives
        /// 0.
        /// </summary>
        public override int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
        {
            try
            {
                if (gMaestraInfo != null)
                {
                    // ID > 0 marks a record already stored. Both branches pass a
                    // CLS_gMaestraSATFieldNames mapping, so the columns written use the SAT field
                    // names.
                    if (gMaestraInfo.ID > 0)
                    {
                        gMaestraDAL.Update(gMaestraInfo, ((CLS_gMaestraInfo.FieldNames)new CLS_gMaestraSATFieldNames()));
                        return gMaestraInfo.ID;
                    }
                    else
                    {
                        int Id = gMaestraDAL.Insert(gMaestraInfo, ((CLS_gMaestraInfo.FieldNames)new CLS_gMaestraSATFieldNames()));

                        // The PDF lookup and follow-up update happen only when a file name was
                        // given and the insert produced a positive id. Otherwise the insert result
                        // is returned as it came back, even when it is 0 or negative.
                        if (!string.IsNullOrEmpty(FullFileName))
                        {
                            if (Id > 0)
                            {
                                // The new id is copied onto the object before the follow-up
                                // Update, so that update targets the row just inserted.
                                gMaestraInfo.ID = Id;
                                // The companion PDF is found by swapping the text xml for pdf in
                                // the full path, so C:\in\F1.xml becomes C:\in\F1.pdf. No
                                // attachment is made when that file does not exist.
                                string path = FullFileName.Replace("xml", "pdf");
                                if (File.Exists(path))
                                {
                                    CLS_FileAttach FileAttach = new CLS_FileAttach();
                                    FileAttach.ConnectionString = ConnectionString;
                                    CLS_FileAttachInfo FileInfo = new CLS_FileAttachInfo();
                                    FileInfo.AttachDate = DateTime.Now.Date;
                                    // IdSec set to the record id, together with ProgramSec
                                    // AuditaNETPDF, ties the attachment to this record.
                                    FileInfo.IdSec = Id;
                                    FileInfo.ProgramSec = "AuditaNETPDF";
                                    // Takes the last path segment after the directory separator
                                    // and applies the same xml-to-pdf swap, so C:\in\F1.xml yields
                                    // F1.pdf.
                                    FileInfo.FileName = FullFileName.Split(new char[] { Path.DirectorySeparatorChar }).Last().Replace("xml", "pdf");
                                    FileInfo.FileData = File.ReadAllBytes(path);
                                    FileInfo.ContentType = "PDF";
                                    int FilId = FileAttach.Save(FileInfo);
                                    // IdPDF is set only when the attachment save returns a
                                    // positive id; otherwise the object keeps whatever IdPDF it
                                    // already had.
                                    if (FilId > 0)
                                    {
                                        gMaestraInfo.IdPDF = FilId;
                                    }
                                }
                                // Runs even when no PDF was found, so the record is written a
                                // second time right after the insert, with the same SAT mapping.
                                gMaestraDAL.Update(gMaestraInfo, ((CLS_gMaestraInfo.FieldNames)new CLS_gMaestraSATFieldNames()));
                            }
                        }
                        return Id;
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            // Reached only when gMaestraInfo is null, because every non-null path returns inside
            // the try.
            return 0;
        }

        /// <summary>
        /// Recomputes Mes and Año from one of two dates and saves the record. TipoFecha equal to
        /// Fecha de Timbrado uses FechaTimbrado and requires ID &gt; 0, while any other non-empty
        /// value uses FechaFacturacion with no id check. Returns true after an update, and false
        /// for a null or empty TipoFecha or for the timbrado case with ID &lt;= 0.
        /// </summary>
        public bool ChangeDatetype(CLS_gMaestraInfo gMaestraInfo, string TipoFecha)
        {
            try
            {
                if (TipoFecha == "Fecha de Timbrado")
                {
                    if (gMaestraInfo.ID > 0)
                    {
                        // FechaTimbrado goes through Convert.ToDateTime, so a value that cannot be
                        // converted throws and is rethrown with the method-name prefix. For
                        // example, a stamp date in March sets Mes to Marzo and Año to that date's
                        // year.
                        gMaestraInfo.Mes = GetMonthName(Convert.ToDateTime(gMaestraInfo.FechaTimbrado));
                        gMaestraInfo.Año = Convert.ToDateTime(gMaestraInfo.FechaTimbrado).Year;
                        gMaestraDAL.Update(gMaestraInfo);
                        return true;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(TipoFecha))
                    {
                        // FechaFacturacion is already a DateTime, so this branch has no conversion
                        // step that could fail.
                        gMaestraInfo.Mes = GetMonthName(gMaestraInfo.FechaFacturacion);
                        gMaestraInfo.Año = gMaestraInfo.FechaFacturacion.Year;
                        gMaestraDAL.Update(gMaestraInfo);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception Ex)
            {
                string msg = String.Format("gMaestraSAt_BAL.ChangeDateType: {0}", Ex.Message);
                throw new Exception(msg);
            }
            // Only the Fecha de Timbrado case with ID <= 0 reaches this line.
            return false;
        }

        /// <summary>
        /// Maps DateTime.Month to its Spanish month name, so 3 gives Marzo and 12 gives Diciembre.
        /// Month is always 1 to 12, so the empty default is never returned for a real date.
        /// </summary>
        string GetMonthName(DateTime fecha)
        {
            string mes = "";
            switch (fecha.Month)
            {
                case 1:
                    mes = "Enero";
                    break;
                case 2:
                    mes = "Febrero";
                    break;
                case 3:
                    mes = "Marzo";
                    break;
                case 4:
                    mes = "Abril";
                    break;
                case 5:
                    mes = "Mayo";
                    break;
                case 6:
                    mes = "Junio";
                    break;
                case 7:
                    mes = "Julio";
                    break;
                case 8:
                    mes = "Agosto";
                    break;
                case 9:
                    mes = "Septiembre";
                    break;
                case 10:
                    mes = "Octubre";
                    break;
                case 11:
                    mes = "Noviembre";
                    break;
                case 12:
                    mes = "Diciembre";
                    break;
            }
            return mes;
        }

        /// <summary>
        /// Builds an output file name from the configured FormatOutputName by replacing [COLUMN]
        /// tokens with values from this record's row. Falls back to the uuid when no format is
        /// configured, when no row is found or when anything throws.
        /// </summary>
        public string GetMaestraOutputFileName(CLS_gMaestraInfo gMaestraInfo)
        {
            string fileName = gMaestraInfo.uuid;
            try
            {
                CLS_GeneralConfig_Info info = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                if (info != null)
                {
                    if (!string.IsNullOrEmpty(info.FormatOutputName))
                    {
                        // A local DAL is created here and hides the inherited gMaestraDAL field
                        // inside this method; GetEntityObject returns the record as a DataTable.
                        CLS_gMaestraSAT_DAL gMaestraDAL = new CLS_gMaestraSAT_DAL();
                        DataTable dtGMaestra = gMaestraDAL.GetEntityObject(gMaestraInfo.ID);
                        if (dtGMaestra != null)
                        {
                            if (dtGMaestra.Rows.Count > 0)
                            {
                                // The format text becomes the starting result, and each column's
                                // token is then replaced in turn; tokens that match no column stay
                                // in the name as written.
                                fileName = info.FormatOutputName;
                                string columnName = "";
                                string columnValue = "";
                                foreach (DataColumn column in dtGMaestra.Columns)
                                {
                                    columnName = string.Format("[{0}]", column.ColumnName);
                                    columnValue = dtGMaestra.Rows[0][column.ColumnName].ToString();
                                    // The token is upper-cased before replacing and String.Replace
                                    // is case-sensitive, so the format must spell tokens in upper
                                    // case. For example, format [SERIESAT]-[FOLIOSAT] with
                                    // SerieSAT A and FolioSAT 12 gives A-12, while a token written
                                    // [SerieSAT] is left untouched. Values are trimmed before
                                    // insertion.
                                    fileName = fileName.Replace(columnName.ToString().Trim().ToUpper(), columnValue.ToString().Trim());
                                }
                            }
                        }
                    }
                }
                return fileName;
            }
            catch
            {
                // Any failure, including configuration or database errors, is swallowed and the
                // uuid is used as the name.
                return gMaestraInfo.uuid;
            }
        }

        /// <summary>
        /// Creates the stored procedure AUDITANET_GET_CLIENTSUPPLIER_RESUME the first time it is
        /// called and does nothing on later calls. It returns true on success and never returns
        /// false, because errors are rethrown with the method-name prefix.
        /// </summary>
        public bool getClientSupplierResume()
        {
            try
            {
                if (!verifyIfStoredExists("AUDITANET_GET_CLIENTSUPPLIER_RESUME"))
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.AppendLine("CREATE PROCEDURE [dbo].[AUDITANET_GET_CLIENTSUPPLIER_RESUME]");
                    strSql.AppendLine("@ANIO int");
                    strSql.AppendLine("AS");
                    strSql.AppendLine("BEGIN");
                    // Column names come from gMaestraDAL.FieldName and the table from
                    // gMaestraDAL.BookName, so the procedure follows the SAT data layer's mapping.
                    // RFC and RazonSocial are taken from the emisor when Origen is Proveedores and
                    // from the receptor otherwise.
                    strSql.AppendFormat("select {0} as TipoComprobante,", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("{0} as Origen, ", gMaestraDAL.FieldName.Origen);
                    strSql.AppendFormat("RFC = case when {0} = '{1}' then {2} ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.RFCEmisor);
                    strSql.AppendFormat("else {0} end, RazonSocial = case when {1} = ", gMaestraDAL.FieldName.RFCReceptor, gMaestraDAL.FieldName.Origen);
                    strSql.AppendFormat("'{0}' then {1} else {2} end,", "Proveedores", gMaestraDAL.FieldName.RazonSocialEmisor, gMaestraDAL.FieldName.RazonSocialReceptor);
                    strSql.AppendFormat("{0} as MES, {1} as AÑO, ", gMaestraDAL.FieldName.Mes, gMaestraDAL.FieldName.Año);
                    // IVA, Subtotal and Total share one sign rule. Clientes with ingreso and
                    // Proveedores with egreso stay positive, every other combination is negated,
                    // and a non-zero TipoDeCambio multiplies the amount. For example, Proveedores
                    // with ingreso, Total 100 and TipoDeCambio 20 gives -2000, and with
                    // TipoDeCambio 0 it gives -100.
                    strSql.AppendFormat("IVA= case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);
                    strSql.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);
                    strSql.AppendFormat("else case when {0} != 0 then {1} *{0} * -1 else {1} *-1 end end,", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);
                    strSql.AppendFormat("Subtotal = case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                    strSql.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                    strSql.AppendFormat("else case when {0} != 0 then {1} * {0} * -1  else {1} * -1 end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                    strSql.AppendFormat("end, Total= case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                    strSql.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                    strSql.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                    strSql.AppendFormat("else case when {0} != 0 then {1} * {0} * -1 else {1} * -1 end end,", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                    // The only filter is the year parameter @ANIO, so cancelled rows are returned
                    // with their Cancelado value instead of being excluded.
                    strSql.AppendFormat(" {0} as Cancelado from {1} where {2} = @ANIO END", gMaestraDAL.FieldName.Cancelado, gMaestraDAL.BookName, gMaestraDAL.FieldName.Año);
                    // The generated text is a single CREATE PROCEDURE batch, and it runs only when
                    // verifyIfStoredExists found no object with that name.
                    SqlHelper.ExecuteNonQuery(strSql.ToString(), ConnectionString);
                }
                return true;
            }
            catch (Exception Ex)
            {
                string msg = String.Format("CLS_gMaestraSAT_BAL.GetClientSupplierResume: {0}", Ex.Message);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns the id of the report named GetResumenClientSuplier, registering it on first use
        /// with a fixed SQL text and two filter questions. Later calls return the stored report's
        /// id and leave its SQL untouched.
        /// </summary>
        private int SaveReport()
        {
            int ReportId = 0;
            StringBuilder strSql = new StringBuilder();
            // Uses literal GMAESTRASAT column names rather than gMaestraDAL.FieldName, so a change
            // in the SAT field mapping does not reach this query.
            strSql.Append("SELECT TIPOCOMPROBANTESAT AS TIPOCOMPROBANTE,ORIGENSAT AS ORIGEN, CASE WHEN ");
            strSql.Append("ORIGENSAT = 'PROVEEDORES' THEN RFCEMISORSAT ELSE RFCRECEPTORSAT END AS RFC, CASE WHEN ORIGENSAT");
            strSql.Append(" = 'PROVEEDORES' THEN RAZONSOCIALEMISORSAT ELSE RAZONSOCIALRECEPTORSAT END AS RAZONSOCIAL,  ");
            // The month text is rewritten as a two-digit prefix plus the name, so MARZO becomes
            // 03_MARZO and sorting MES as text follows calendar order. A month text outside the
            // list yields NULL.
            strSql.Append("CASE WHEN MESSAT='ENERO' THEN '01_ENERO' WHEN MESSAT='FEBRERO' THEN '02_FEBRERO' WHEN MESSAT='MARZO' THEN ");
            strSql.Append("'03_MARZO' WHEN MESSAT='ABRIL' THEN '04_ABRIL' WHEN MESSAT='MAYO' THEN '05_MAYO' WHEN MESSAT='JUNIO' ");
            strSql.Append("THEN '06_JUNIO' WHEN MESSAT='JULIO' THEN '07_JULIO' WHEN MESSAT='AGOSTO' THEN '08_AGOSTO' WHEN ");
            strSql.Append("MESSAT='SEPTIEMBRE' THEN '09_SEPTIEMBRE' WHEN MESSAT='OCTUBRE' THEN '10_OCTUBRE' WHEN MESSAT='NOVIEMBRE' ");
            strSql.Append("THEN '11_NOVIEMBRE' WHEN MESSAT='DICIEMBRE' THEN '12_DICIEMBRE' END ");
            // IVA, SUBTOTAL and TOTAL follow the same sign and exchange-rate rule as the procedure
            // built in getClientSupplierResume.
            strSql.Append("AS MES, ANIOSAT AS AÑO, CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN ");
            strSql.Append("CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE IVASAT END WHEN ORIGENSAT = 'PROVEEDORES'");
            strSql.Append(" AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE ");
            strSql.Append("IVASAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT *TIPOCAMBIOSAT * -1 ELSE IVASAT *-1 END END AS IVA,");
            strSql.Append(" CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN");
            strSql.Append(" SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END  WHEN ORIGENSAT = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO'");
            strSql.AppendLine(" THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END ");
            strSql.AppendLine("ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT * -1");
            strSql.Append("ELSE SUBTOTALSAT * -1 END END AS SUBTOTAL,CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT ");
            strSql.Append("= 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT ELSE TOTALSAT END WHEN ORIGENSAT");
            strSql.Append(" = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * ");
            strSql.Append("TIPOCAMBIOSAT ELSE TOTALSAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT * -1 ELSE");
            strSql.AppendLine(" TOTALSAT * -1 END END AS TOTAL, CANCELADOSAT AS CANCELADO");
            // Unlike that stored procedure, this query keeps only rows with CANCELADOSAT = 0.
            strSql.AppendLine("FROM GMAESTRASAT WHERE ANIOSAT = @ANIO AND CANCELADOSAT = 0");
            // A NULL or empty @ORIGEN compares ORIGENSAT to itself, which keeps every origin that
            // is not NULL. Any other value keeps only rows with that origin.
            strSql.AppendLine("AND ORIGENSAT = CASE WHEN @ORIGEN IS NULL THEN ORIGENSAT WHEN @ORIGEN ='' THEN ORIGENSAT ELSE @ORIGEN END");
            string strReport = strSql.ToString();
            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            CLS_ReportInfo info = reportBAL.GetReport("GetResumenClientSuplier");
            // A missing report, or one with Id <= 0, is treated as absent and a new one is built.
            if (info == null ||  info.Id <= 0)
            {
                info = new CLS_ReportInfo();
                info.Name = "GetResumenClientSuplier";
                info.Description = "Reporte resumen anual de clientes y proveedores";
                // The report is stored as procedural with the SQL text above. Its @ANIO and
                // @ORIGEN placeholders are matched by the FilterName of the two questions added
                // next.
                info.ReportType = CLS_ReportInfo.eReportType.Procedural;
                info.SQLStatement = strReport;
                List<CLS_ReportQuestionInfo> QuestionList = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Question1 = new CLS_ReportQuestionInfo();
                Question1.FilterName = "@ANIO";
                Question1.FilterPrompt = "Año";
                Question1.FieldType = "NUMERO";
                Question1.CompareOperator = "=";
                Question1.Obligatorio = true;
                QuestionList.Add(Question1);

                Question1 = new CLS_ReportQuestionInfo();
                Question1.FilterName = "@ORIGEN";
                Question1.FilterPrompt = "Origen";
                Question1.FieldType = "TEXTO";
                Question1.CompareOperator = "=";
                // Both questions are marked Obligatorio. The Origen question gets its help list
                // from GetOrCreateReportHelp, which returns 0 when the gOrigen header table name
                // comes back empty.
                Question1.Obligatorio = true;
                Question1.HelpId = GetOrCreateReportHelp();
                QuestionList.Add(Question1);
                // The id returned by Save becomes the report source of the cube built in
                // CreateClientSupplierCube.
                ReportId = reportBAL.Save(info, QuestionList);
            }
            else
            {
                ReportId = info.Id;
            }
            return ReportId;
        }

        /// <summary>
        /// Finds or creates the help entry AYUDA-OrigenComprobante over the gOrigen book's header
        /// table and returns its id, or 0 when that table name comes back empty.
        /// </summary>
        private int GetOrCreateReportHelp()
        {
            CLS_Book book = new CLS_Book();
            int bookId = book.GetBookId("gOrigen");
            CLS_MAESTRA maestraDAL = new CLS_MAESTRA();
            string strTableName = maestraDAL.GetHeaderTableName("gOrigen");
            int helpId = 0;
            if (!String.IsNullOrEmpty(strTableName))
            {
                CLS_HELP helpDAL = new CLS_HELP();
                CLS_TabEstInfo itemHelp = new CLS_TabEstInfo();
                itemHelp.Description = "AYUDA-OrigenComprobante";
                // The lookup is by Description only; when several entries match, the first one's
                // id is used.
                List<CLS_TabEstInfo> lstItems = helpDAL.FindBy(itemHelp);
                if (lstItems != null && lstItems.Count > 0)
                {
                    helpId = lstItems[0].Id;
                }
                else
                {
                    itemHelp.Field1 = "Nombre";
                    itemHelp.Field2 = "Descripcion";
                    // The new entry shows the table's Nombre and Descripcion columns. Its Code is
                    // AF4- followed by the book id found for the table name, for example AF4-12
                    // for book id 12.
                    itemHelp.Code = String.Format("AF4-{0}", maestraDAL.GetBookIdbyTableName(strTableName));
                    itemHelp.Header1 = "Nombre";
                    itemHelp.Header2 = "Descripcion";
                    itemHelp.TableName = strTableName;
                    // Insert returns the new id, which is stored on the item and then returned.
                    itemHelp.Id = helpDAL.Insert(itemHelp);
                    helpId = itemHelp.Id;
                }
            }
            return helpId;
        }

        /// <summary>
        /// Creates the cube ResumenAnualClientSupplier only when FindBy finds none with that name.
        /// Its data source is the report from SaveReport, and a layout is stored as an attachment
        /// under the new cube id. Errors are rethrown with the method-name prefix.
        /// </summary>
        public void CreateClientSupplierCube()
        {
            try
            {
                CLS_OLAPCubeInfo infoCube = new CLS_OLAPCubeInfo();
                infoCube.Name = "ResumenAnualClientSupplier";
                CLS_OLAPCube cubeBAL = new CLS_OLAPCube();
                List<CLS_OLAPCubeInfo> lstCube = cubeBAL.FindBy(infoCube);
                if (lstCube == null || lstCube.Count <= 0)
                {
                    int Id = 0;
                    infoCube = new CLS_OLAPCubeInfo();
                    infoCube.Name = "ResumenAnualClientSupplier";
                    infoCube.Description = infoCube.Name;
                    // SaveReport runs before the cube is saved, so the report it points to is
                    // registered first, or its existing id is reused.
                    infoCube.ReportSourceId = SaveReport();
                    infoCube.AllowExportExcel = true;
                    infoCube.AllowPrintPreview = true;
                    // The id returned by Save becomes IdSec of the layout attachment, which links
                    // the layout to this cube.
                    Id = cubeBAL.Save(infoCube);
                    infoCube.Id = Id;
                    infoCube.AllowExportExcel = true;
                    infoCube.AllowPrintPreview = true;
                    CLS_FileAttach fileAttach = new CLS_FileAttach();
                    CLS_FileAttachInfo fileAttachInfo = new CLS_FileAttachInfo();
                    fileAttachInfo.ProgramSec = "OlapCubeLayout";
                    fileAttachInfo.IdSec = Id;
                    fileAttachInfo.AttachDate = DateTime.Now;
                    fileAttachInfo.FileName = "layout";
                    // The layout is the UTF-8 bytes of a string resource, saved under ProgramSec
                    // OlapCubeLayout with the file name layout.
                    fileAttachInfo.FileData = Encoding.UTF8.GetBytes(Properties.Resources.OlapCube20150804171813);
                    fileAttach.Save(fileAttachInfo);
                }
            }
            catch (Exception Ex)
            {
                string msg = string.Format("CLS_gMaestraSAT.CreateClientSupplierCube: {0}", Ex.Message);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns true when sysobjects holds any object with the given name, whatever its type.
        /// The query yields 1 or 0, which Convert.ToBoolean maps to true or false.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Single quotes in the name are doubled so the value stays inside the SQL string
                // literal, and a null name is searched as an empty string.
                strSql.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + (StoredName ?? "").Replace("'", "''") + "') BEGIN");
                strSql.AppendLine("SELECT 1");
                strSql.AppendLine("END");
                strSql.AppendLine("ELSE BEGIN");
                strSql.AppendLine("SELECT 0");
                strSql.AppendLine("END");
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(strSql.ToString(), ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creates its own CLS_gMaestraSAT_DAL on each call instead of using the inherited field
        /// and returns that query's table unchanged. The other summary methods below follow the
        /// same pattern.
        /// </summary>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.GetResumenAnual(Anio, Origen);
        }

        public DataTable GetResumenAnualPagos(int Anio, string Origen, string FechaPago)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();

            return gMaestraSATDAL.GetResumenAnualPagos(Anio, Origen, FechaPago);
        }

        public override DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.GetResumenMensual(Anio, Mes, MostrarCancelados, Origen);
        }

        public override DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.GetResumenMensualCancelados(Anio, Mes, Origen, NombreReporte);
        }

        /// <summary>
        /// Returns 3.3 when the lower-cased XML contains the text version="3.3" and 3.2 for
        /// anything else, so any other version value, or none, takes the 3.2 parsing path. For
        /// example, Version="3.3" matches after lower-casing, but version='3.3' with single quotes
        /// does not.
        /// </summary>
        public string GetVersionComprobante(string XML)
        {
            if (XML.ToLower().Contains("version=\"3.3\""))
            {
                return "3.3";
            }
            else
            {
                return "3.2";
            }
        }

        /// <summary>
        /// Imports one CFDI XML file and saves it at once through CLS_gMaestraSAT_DAL.Save together
        /// with its traslados, retenciones and pagos, then handles payroll receipts. It always
        /// returns true: an invalid file ends with nothing saved. Any exception is written to the
        /// Resultado column of ResultRow when a row is given, and is dropped otherwise.
        /// </summary>
        public bool ImportComprobante(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo,
            CLS_CompaniaInfo CompanyInfo, FileInfo file, DataRow ResultRow)
        {
            try
            {
                // BitacoraInfo is replaced with a new object, so the caller's instance is not
                // used; the parsers below fill the new one.
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL gMaestraXML = new CLS_IoXML_BAL();
                gMaestraXML.FacturakInfo = CompanyInfo;
                if (gMaestraXML.IsValid(file.FullName))
                {
                    // The raw XML text is kept on gMaestraInfo, and it is the text that
                    // GetVersionComprobante inspects.
                    gMaestraInfo.XML = CLS_ImportCFDBAL.ReadTextFile(file.FullName, null);
                    // A comprobante object is seeded from gMaestraInfo first and then passed to
                    // the version-specific builder below.
                    CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);
                    Comprobante comprobante3_3 = new Comprobante();
                    LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante comprobante3_2 = new LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante();
                    string Version = GetVersionComprobante(gMaestraInfo.XML);
                    // Only the 3.2 branch calls SetImpuestoISH; the 3.3 branch has no matching
                    // call.
                    if (Version == "3.3")
                    {
                        comprobante3_3 = Comprobante.LoadFromFile(file.FullName);
                        gMaestraInfo = gMaestraXML.GetXMLInfo3_3(gMaestraInfo, comprobante3_3, BitacoraInfo);
                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject3_3(gComprobanteInfo, comprobante3_3, file.FullName);
                    }
                    else
                    {
                        comprobante3_2 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante.LoadFromFile(file.FullName);
                        gMaestraInfo = gMaestraXML.GetXMLInfo(gMaestraInfo, comprobante3_2, BitacoraInfo);
                        gMaestraXML.SetImpuestoISH(ref gMaestraInfo, comprobante3_2);
                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, comprobante3_2, file.FullName);
                    }
                    // Taxes and payments are read from the same gMaestraXML instance that parsed
                    // the file.
                    List<CLS_ImpuestosTrasladosInfo> traslados = gMaestraXML.GetImpuestosTrasladados();
                    List<CLS_ImpuestosRetencionesInfo> retenciones = gMaestraXML.GetImpuestosRetenidos();
                    List<CLS_PagoSATInfo> listpagos = gMaestraXML.GetPagos();
                    CLS_gMaestraSAT_DAL gMaestraDAL = new CLS_gMaestraSAT_DAL();
                    // Save returns the stored id, which is written back so the later steps and the
                    // caller see it.
                    gMaestraInfo.ID = gMaestraDAL.Save(gMaestraInfo, gComprobanteInfo, traslados, retenciones, listpagos);
                    CLS_ReciboSAT_BAL ReciboSAT_BAL = new CLS_ReciboSAT_BAL();
                    // Payroll receipts take an extra path selected by the exact Origen text
                    // Recibos de Nómina, accent included.
                    if (gMaestraInfo.Origen == "Recibos de Nómina")
                    {
                        string nominaversion = "";
                        LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante versionactual = new LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante();
                        // The receipt code works on the 3.2 model, so a 3.3 comprobante is copied
                        // into a 3.2-shaped object. The copy covers complement nodes, emisor and
                        // receptor RFC and name, serie, folio, currency, payment fields, totals
                        // and conceptos. The receptor address is filled with empty strings rather
                        // than left null.
                        if (Version == "3.3")
                        {
                            versionactual.Complemento = new ComprobanteComplemento();
                            versionactual.Complemento.Any = comprobante3_3.Complemento.Any;
                            versionactual.Emisor = new ComprobanteEmisor();
                            versionactual.Emisor.rfc = comprobante3_3.Emisor.Rfc;
                            versionactual.Emisor.nombre = comprobante3_3.Emisor.Nombre;
                            versionactual.Receptor = new ComprobanteReceptor();
                            versionactual.Receptor.rfc = comprobante3_3.Receptor.Rfc;
                            versionactual.Receptor.nombre = comprobante3_3.Receptor.Nombre;
                            versionactual.Receptor.Domicilio = new t_Ubicacion();
                            versionactual.Receptor.Domicilio.calle = "";
                            versionactual.Receptor.Domicilio.noExterior = "";
                            versionactual.Receptor.Domicilio.noInterior = "";
                            versionactual.Receptor.Domicilio.referencia = "";
                            versionactual.Receptor.Domicilio.colonia = "";
                            versionactual.Receptor.Domicilio.localidad = "";
                            versionactual.Receptor.Domicilio.municipio = "";
                            versionactual.Receptor.Domicilio.estado = "";
                            versionactual.Receptor.Domicilio.pais = "";
                            versionactual.Receptor.Domicilio.codigoPostal = "";
                            versionactual.serie = comprobante3_3.Serie;
                            versionactual.folio = comprobante3_3.Folio;
                            versionactual.Moneda = comprobante3_3.Moneda;
                            // TipoCambio is a string in the 3.2 model, so the 3.3 value is
                            // converted with ToString.
                            versionactual.TipoCambio = comprobante3_3.TipoCambio.ToString();
                            versionactual.metodoDePago = comprobante3_3.MetodoPago;
                            versionactual.condicionesDePago = comprobante3_3.CondicionesDePago;
                            versionactual.formaDePago = comprobante3_3.FormaPago;
                            versionactual.subTotal = comprobante3_3.SubTotal;
                            versionactual.total = comprobante3_3.Total;
                            versionactual.Conceptos = new List<ComprobanteConcepto>();
                            foreach (var c in comprobante3_3.Conceptos)
                            {
                                ComprobanteConcepto concepto = new ComprobanteConcepto();
                                concepto.cantidad = c.Cantidad;
                                concepto.descripcion = c.Descripcion;
                                concepto.importe = c.Importe;
                                concepto.noIdentificacion = c.NoIdentificacion;
                                // ClaveUnidad from the 3.3 concepto fills the 3.2 unidad field.
                                concepto.unidad = c.ClaveUnidad;
                                concepto.valorUnitario = c.ValorUnitario;
                                versionactual.Conceptos.Add(concepto);
                            }
                            versionactual.Conceptos[0].descripcion = comprobante3_3.Conceptos[0].Descripcion;
                        }
                        else
                        {
                            versionactual = comprobante3_2;
                        }
                        // ReciboSAT_BAL.Save returns the payroll key stored in ClaveNomina. It
                        // also reports the payroll complement version through nominaversion, which
                        // picks the fill method below.
                        gMaestraInfo.ClaveNomina = ReciboSAT_BAL.Save(file.FullName, versionactual, ref nominaversion, gMaestraInfo.uuid);
                        // TipoNomina is the first concepto's description, so a comprobante with no
                        // conceptos throws here and ends in the catch.
                        gMaestraInfo.TipoNomina = versionactual.Conceptos[0].descripcion;
                        // Only version 1.2 uses FillgMaestraObjectWithRecibo12; any other value,
                        // including an empty one, uses the older fill, which also takes the uuid.
                        if (nominaversion == "1.2")
                            ReciboSAT_BAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, versionactual, gMaestraXML.ActualDataSet);
                        else
                            ReciboSAT_BAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, versionactual, gMaestraXML.ActualDataSet, gMaestraInfo.uuid);
                        // Runs after the fill, using the payroll key and the uuid of this
                        // comprobante.
                        ReciboSAT_BAL.ActualizarComprobanteIdXUUID(gMaestraInfo.ClaveNomina, gMaestraInfo.uuid);
                    }
                }
            }
            catch (Exception exObj)
            {
                if (ResultRow != null)
                    ResultRow["Resultado"] = exObj.Message;
            }
            return true;
        }

        /// <summary>
        /// Batch counterpart of ImportComprobante that parses one file the same way but appends
        /// rows to the caller's DataTables with provisional ids instead of saving. The tables and
        /// counters are later passed to Processdts, which turns provisional ids into final ones and
        /// bulk-inserts. The returned string is empty, and failures go to the Resultado column of
        /// ResultRow.
        /// </summary>
        public string ImportComprobante2(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo,
            CLS_CompaniaInfo CompanyInfo, FileInfo file, DataRow ResultRow, ref DataTable dtGmaestrasat,
            ref DataTable dtComprobantesH, ref DataTable dtComprobantesD, ref DataTable dtImpuestosTras,
            ref DataTable dtImpuestosRet, ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos,
            ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones, ref DataTable dtRecibos, int maestra,
            int comprob, ref int idimptras, ref int idimpret, ref int idpago, ref int idpagodoc, ref int idpagoimp,
            ref int idpagoimpret, ref int idpagoimptras, ref int idrecibo)
        {
            string strerr = "";
            try
            {
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL gMaestraXML = new CLS_IoXML_BAL();
                gMaestraXML.FacturakInfo = CompanyInfo;
                if (gMaestraXML.IsValid(file.FullName))
                {
                gMaestraInfo.XML = CLS_ImportCFDBAL.ReadTextFile(file.FullName, null);
                CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);
                Comprobante comprobante3_3 = new Comprobante();
                LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante comprobante3_2 = new LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante();
                string Version = GetVersionComprobante(gMaestraInfo.XML);
                if (Version == "3.3")
                {
                    comprobante3_3 = Comprobante.LoadFromFile(file.FullName);
                    gMaestraInfo = gMaestraXML.GetXMLInfo3_3(gMaestraInfo, comprobante3_3, BitacoraInfo);
                    gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject3_3(gComprobanteInfo, comprobante3_3, file.FullName);
                }
                else
                {
                    comprobante3_2 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante.LoadFromFile(file.FullName);
                    gMaestraInfo = gMaestraXML.GetXMLInfo(gMaestraInfo, comprobante3_2, BitacoraInfo);
                    gMaestraXML.SetImpuestoISH(ref gMaestraInfo, comprobante3_2);
                    gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, comprobante3_2, file.FullName);
                }
                List<CLS_ImpuestosTrasladosInfo> traslados = gMaestraXML.GetImpuestosTrasladados();
                List<CLS_ImpuestosRetencionesInfo> retenciones = gMaestraXML.GetImpuestosRetenidos();
                List<CLS_PagoSATInfo> listpagos = gMaestraXML.GetPagos();
                CLS_gMaestraSAT_DAL gMaestraDAL = new CLS_gMaestraSAT_DAL();
                // maestra and comprob are the provisional ids for this file. The tax and payment
                // counters are passed by ref, so any change Save3 makes to them carries over to
                // the next file in the batch.
                gMaestraDAL.Save3(gMaestraInfo, gComprobanteInfo, traslados, retenciones, ref dtGmaestrasat,
                    ref dtComprobantesH, ref dtComprobantesD, ref dtImpuestosTras, ref dtImpuestosRet, ref dtPagos,
                    ref dtPagosDocs, ref dtPagosImpuestos, ref dtPagosTraslados, ref dtPagosRetenciones, maestra, comprob,
                    ref idimptras, ref idimpret, ref idpago, ref idpagodoc, ref idpagoimp, ref idpagoimpret, ref idpagoimptras, listpagos);
                CLS_ReciboSAT_BAL ReciboSAT_BAL = new CLS_ReciboSAT_BAL();
                // Same payroll branch and 3.3-to-3.2 copy as ImportComprobante, except that
                // receipt rows are staged in dtRecibos instead of being saved.
                if (gMaestraInfo.Origen == "Recibos de Nómina")
                {
                    string tiponominasat = string.Empty;
                    string clavenominasat = string.Empty;
                    LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante versionactual = new LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante();
                    if (Version == "3.3")
                    {
                        versionactual.Complemento = new ComprobanteComplemento();
                        versionactual.Complemento.Any = comprobante3_3.Complemento.Any;
                        versionactual.Emisor = new ComprobanteEmisor();
                        versionactual.Emisor.rfc = comprobante3_3.Emisor.Rfc;
                        versionactual.Emisor.nombre = comprobante3_3.Emisor.Nombre;
                        versionactual.Receptor = new ComprobanteReceptor();
                        versionactual.Receptor.rfc = comprobante3_3.Receptor.Rfc;
                        versionactual.Receptor.nombre = comprobante3_3.Receptor.Nombre;
                        versionactual.Receptor.Domicilio = new t_Ubicacion();
                        versionactual.Receptor.Domicilio.calle = "";
                        versionactual.Receptor.Domicilio.noExterior = "";
                        versionactual.Receptor.Domicilio.noInterior = "";
                        versionactual.Receptor.Domicilio.referencia = "";
                        versionactual.Receptor.Domicilio.colonia = "";
                        versionactual.Receptor.Domicilio.localidad = "";
                        versionactual.Receptor.Domicilio.municipio = "";
                        versionactual.Receptor.Domicilio.estado = "";
                        versionactual.Receptor.Domicilio.pais = "";
                        versionactual.Receptor.Domicilio.codigoPostal = "";
                        versionactual.serie = comprobante3_3.Serie;
                        versionactual.folio = comprobante3_3.Folio;
                        versionactual.Moneda = comprobante3_3.Moneda;
                        versionactual.TipoCambio = comprobante3_3.TipoCambio.ToString();
                        versionactual.metodoDePago = comprobante3_3.MetodoPago;
                        versionactual.condicionesDePago = comprobante3_3.CondicionesDePago;
                        versionactual.formaDePago = comprobante3_3.FormaPago;
                        versionactual.subTotal = comprobante3_3.SubTotal;
                        versionactual.total = comprobante3_3.Total;
                        versionactual.Conceptos = new List<ComprobanteConcepto>();
                        foreach (var c in comprobante3_3.Conceptos)
                        {
                            ComprobanteConcepto concepto = new ComprobanteConcepto();
                            concepto.cantidad = c.Cantidad;
                            concepto.descripcion = c.Descripcion;
                            concepto.importe = c.Importe;
                            concepto.noIdentificacion = c.NoIdentificacion;
                            concepto.unidad = c.ClaveUnidad;
                            concepto.valorUnitario = c.ValorUnitario;
                            versionactual.Conceptos.Add(concepto);
                        }
                        versionactual.Conceptos[0].descripcion = comprobante3_3.Conceptos[0].Descripcion;
                    }
                    else
                    {
                        versionactual = comprobante3_2;
                    }
                    // Tienda12 holds the payroll book rows and Clave holds the payroll key. Both
                    // stay empty when the file has no Nomina table with rows and a Version column,
                    // and in that case no receipt row is staged.
                    CLS_BookDataset Tienda12 = null;
                    string Clave = "";
                    string versionref = "";
                    DataSet ds = new DataSet();
                    // The whole file is read into a DataSet, where DataSet.ReadXml turns the
                    // Nomina element's attributes into columns of a Nomina table.
                    ds.ReadXml(file.FullName);
                    if (ds != null && ds.Tables.Contains("Nomina") && ds.Tables["Nomina"].Rows.Count > 0)
                    {
                        if (ds.Tables["Nomina"].Columns.Contains("Version"))
                        {
                            // Version 1.2 uses the 1.2 book builder and reads the employee number
                            // from the nomina12:Receptor element. Any other version value is
                            // handled as 1.1 and reads NumEmpleado straight from the Nomina row.
                            if (ds.Tables["Nomina"].Rows[0]["Version"].ToString() == "1.2")
                            {
                                versionref = "1.2";
                                Tienda12 = ReciboSAT_BAL.GetNomina12BookDataSet(file.FullName, versionactual, gMaestraInfo.uuid);
                                string sNominaNumEmpleado = "";
                                if (versionactual.Complemento.Any != null && versionactual.Complemento.Any.Count > 0)
                                {
                                    // Scans complement nodes for nomina12:Nomina and reads
                                    // NumEmpleado from the first nomina12:Receptor inside it. If
                                    // several Nomina nodes match, the last one's value wins, and
                                    // the value stays empty when none is found.
                                    foreach (XmlElement elemento in versionactual.Complemento.Any)
                                    {
                                        if (elemento.Name == "nomina12:Nomina")
                                        {
                                            if (elemento.GetElementsByTagName("nomina12:Receptor").Count > 0)
                                            {
                                                XmlNode n12Receptor = elemento.GetElementsByTagName("nomina12:Receptor").Item(0);
                                                // The receptor node is loaded into its own DataSet
                                                // so its attributes become columns of the first
                                                // table.
                                                XmlTextReader RecetelementsReader = new XmlTextReader(n12Receptor.OuterXml, XmlNodeType.Element, null);
                                                DataSet ReceptordataSet = new DataSet();
                                                ReceptordataSet.ReadXml(RecetelementsReader);
                                                DataTable Receptordt = new DataTable();
                                                Receptordt = ReceptordataSet.Tables[0];
                                                sNominaNumEmpleado = Receptordt.Rows[0]["NumEmpleado"].ToString();
                                            }
                                        }
                                    }
                                }
                                // Clave joins receptor RFC, employee number, start and end payment
                                // dates as yyyyMMdd, and the first concepto's description, with no
                                // separators. For example, RFC R, employee 15, start S, end E and
                                // description D give R15SED, where S and E are eight-digit dates.
                                Clave = string.Format("{0}{1}{2}{3}{4}", versionactual.Receptor.rfc, sNominaNumEmpleado,
                                    Convert.ToDateTime(ds.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd"),
                                    Convert.ToDateTime(ds.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd"), versionactual.Conceptos[0].descripcion);
                            }
                            else
                            {
                                versionref="1.1";
                                Tienda12 = ReciboSAT_BAL.GetNominaBookDataSet(file.FullName, versionactual, gMaestraInfo.uuid);
                                Clave = string.Format("{0}{1}{2}{3}{4}", versionactual.Receptor.rfc, ds.Tables["Nomina"].Rows[0]["NumEmpleado"],
                                    Convert.ToDateTime(ds.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd"),
                                    Convert.ToDateTime(ds.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd"), versionactual.Conceptos[0].descripcion);
                            }
                        }
                    }
                    // One dtRecibos row is staged for each header row of the payroll book. NUM_DOC
                    // takes the current idrecibo, which is then advanced, so receipts from
                    // consecutive files get consecutive provisional ids.
                    if (Tienda12 != null)
                    {
                        foreach (DataRow dr in Tienda12.HeaderTable.Rows)
                        {
                            DataRow rw = dtRecibos.NewRow();
                            rw["NUM_DOC"] = idrecibo;
                            // Fixed values fill the book's bookkeeping columns: CVE_BLOQ 0,
                            // NUMDOCPADRE 0, BLQPADRE 0 and CONT_ENC 1. FHA_ALTA is the current
                            // time as text and USUARIO comes from gUsuario.Iniciales.
                            rw["CVE_BLOQ"] = 0;
                            rw["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            rw["USUARIO"] = gUsuario.Iniciales;
                            rw["NUMDOCPADRE"] = 0;
                            rw["BLQPADRE"] = 0;
                            rw["CONT_ENC"] = 1;
                            // Each SAT column is copied only when the payroll book row has it and
                            // is set to DBNull otherwise, so rows from 1.1 and 1.2 files fit the
                            // same table.
                            rw["TipoNominaSAT"] = dr.Table.Columns.Contains("TipoNominaSAT") ? dr["TipoNominaSAT"] : DBNull.Value;
                            rw["EmisorCurpSAT"] = dr.Table.Columns.Contains("EmisorCurpSAT") ? dr["EmisorCurpSAT"] : DBNull.Value;
                            rw["SindicalizadoSAT"] = dr.Table.Columns.Contains("SindicalizadoSAT") ? dr["SindicalizadoSAT"] : DBNull.Value;
                            rw["ClaveEntFedSAT"] = dr.Table.Columns.Contains("ClaveEntFedSAT") ? dr["ClaveEntFedSAT"] : DBNull.Value;
                            rw["SubRFCLaboraSAT"] = dr.Table.Columns.Contains("SubRFCLaboraSAT") ? dr["SubRFCLaboraSAT"] : DBNull.Value;
                            rw["TipoOtroPagoSAT"] = dr.Table.Columns.Contains("TipoOtroPagoSAT") ? dr["TipoOtroPagoSAT"] : DBNull.Value;
                            rw["OtroPagoClaveSAT"] = dr.Table.Columns.Contains("OtroPagoClaveSAT") ? dr["OtroPagoClaveSAT"] : DBNull.Value;
                            rw["VersionSAT"] = dr.Table.Columns.Contains("VersionSAT") ? dr["VersionSAT"] : DBNull.Value;
                            rw["Series_FoliosSAT"] = dr.Table.Columns.Contains("Series_FoliosSAT") ? dr["Series_FoliosSAT"] : DBNull.Value;
                            rw["ConceptoPagoSAT"] = dr.Table.Columns.Contains("ConceptoPagoSAT") ? dr["ConceptoPagoSAT"] : DBNull.Value;
                            // ClaveNominaSAT takes the key computed above, not a value from the
                            // book row.
                            rw["ClaveNominaSAT"] = Clave;
                            rw["FormaPagoSAT"] = dr.Table.Columns.Contains("FormaPagoSAT") ? dr["FormaPagoSAT"] : DBNull.Value;
                            rw["CondicionesDePagoSAT"] = dr.Table.Columns.Contains("CondicionesDePagoSAT") ? dr["CondicionesDePagoSAT"] : DBNull.Value;
                            rw["MetodoPagoSAT"] = dr.Table.Columns.Contains("MetodoPagoSAT") ? dr["MetodoPagoSAT"] : DBNull.Value;
                            rw["ErrorMessageSAT"] = dr.Table.Columns.Contains("ErrorMessageSAT") ? dr["ErrorMessageSAT"] : DBNull.Value;
                            rw["NoInteriorSAT"] = dr.Table.Columns.Contains("NoInteriorSAT") ? dr["NoInteriorSAT"] : DBNull.Value;
                            rw["IdOperationSAT"] = dr.Table.Columns.Contains("IdOperationSAT") ? dr["IdOperationSAT"] : DBNull.Value;
                            rw["FolioSAT"] = dr.Table.Columns.Contains("FolioSAT") ? dr["FolioSAT"] : DBNull.Value;
                            rw["TipoRegimenSAT"] = dr.Table.Columns.Contains("TipoRegimenSAT") ? dr["TipoRegimenSAT"] : DBNull.Value;
                            rw["TipoPercepcion_DeduccionSAT"] = dr.Table.Columns.Contains("TipoPercepcion_DeduccionSAT") ? dr["TipoPercepcion_DeduccionSAT"] : DBNull.Value;
                            rw["TipoMovimientoSAT"] = dr.Table.Columns.Contains("TipoMovimientoSAT") ? dr["TipoMovimientoSAT"] : DBNull.Value;
                            rw["TipoJornadaSAT"] = dr.Table.Columns.Contains("TipoJornadaSAT") ? dr["TipoJornadaSAT"] : DBNull.Value;
                            rw["TipoHorasExtraSAT"] = dr.Table.Columns.Contains("TipoHorasExtraSAT") ? dr["TipoHorasExtraSAT"] : DBNull.Value;
                            rw["TipoContratoSAT"] = dr.Table.Columns.Contains("TipoContratoSAT") ? dr["TipoContratoSAT"] : DBNull.Value;
                            rw["SucursalSAT"] = dr.Table.Columns.Contains("SucursalSAT") ? dr["SucursalSAT"] : DBNull.Value;
                            rw["SerieSAT"] = dr.Table.Columns.Contains("SerieSAT") ? dr["SerieSAT"] : DBNull.Value;
                            rw["RiesgoPuestoSAT"] = dr.Table.Columns.Contains("RiesgoPuestoSAT") ? dr["RiesgoPuestoSAT"] : DBNull.Value;
                            rw["RFCSAT"] = dr.Table.Columns.Contains("RFCSAT") ? dr["RFCSAT"] : DBNull.Value;
                            rw["RegistroPatronalSAT"] = dr.Table.Columns.Contains("RegistroPatronalSAT") ? dr["RegistroPatronalSAT"] : DBNull.Value;
                            rw["RfcPatronOrigenSAT"] = dr.Table.Columns.Contains("RfcPatronOrigenSAT") ? dr["RfcPatronOrigenSAT"] : DBNull.Value;
                            rw["ReferenciaSAT"] = dr.Table.Columns.Contains("ReferenciaSAT") ? dr["ReferenciaSAT"] : DBNull.Value;
                            rw["RazonSocialSAT"] = dr.Table.Columns.Contains("RazonSocialSAT") ? dr["RazonSocialSAT"] : DBNull.Value;
                            rw["PuestoSAT"] = dr.Table.Columns.Contains("PuestoSAT") ? dr["PuestoSAT"] : DBNull.Value;
                            rw["PeriodicidadPagoSAT"] = dr.Table.Columns.Contains("PeriodicidadPagoSAT") ? dr["PeriodicidadPagoSAT"] : DBNull.Value;
                            tiponominasat = rw["PeriodicidadPagoSAT"].ToString().Trim();
                            rw["PaisSAT"] = dr.Table.Columns.Contains("PaisSAT") ? dr["PaisSAT"] : DBNull.Value;
                            rw["NumSeguridadSocialSAT"] = dr.Table.Columns.Contains("NumSeguridadSocialSAT") ? dr["NumSeguridadSocialSAT"] : DBNull.Value;
                            rw["NumEmpleadoSAT"] = dr.Table.Columns.Contains("NumEmpleadoSAT") ? dr["NumEmpleadoSAT"] : DBNull.Value;
                            rw["NoExteriorSAT"] = dr.Table.Columns.Contains("NoExteriorSAT") ? dr["NoExteriorSAT"] : DBNull.Value;
                            rw["NoControlSAT"] = dr.Table.Columns.Contains("NoControlSAT") ? dr["NoControlSAT"] : DBNull.Value;
                            rw["MunicipioSAT"] = dr.Table.Columns.Contains("MunicipioSAT") ? dr["MunicipioSAT"] : DBNull.Value;
                            rw["MonedaSAT"] = dr.Table.Columns.Contains("MonedaSAT") ? dr["MonedaSAT"] : DBNull.Value;
                            rw["LocalidadSAT"] = dr.Table.Columns.Contains("LocalidadSAT") ? dr["LocalidadSAT"] : DBNull.Value;
                            rw["EstadoSAT"] = dr.Table.Columns.Contains("EstadoSAT") ? dr["EstadoSAT"] : DBNull.Value;
                            rw["EmailSAT"] = dr.Table.Columns.Contains("EmailSAT") ? dr["EmailSAT"] : DBNull.Value;
                            rw["DepartamentoSAT"] = dr.Table.Columns.Contains("DepartamentoSAT") ? dr["DepartamentoSAT"] : DBNull.Value;
                            rw["CURPSAT"] = dr.Table.Columns.Contains("CURPSAT") ? dr["CURPSAT"] : DBNull.Value;
                            rw["ConceptoSAT"] = dr.Table.Columns.Contains("ConceptoSAT") ? dr["ConceptoSAT"] : DBNull.Value;
                            rw["ColoniaSAT"] = dr.Table.Columns.Contains("ColoniaSAT") ? dr["ColoniaSAT"] : DBNull.Value;
                            rw["CodigoPostalSAT"] = dr.Table.Columns.Contains("CodigoPostalSAT") ? dr["CodigoPostalSAT"] : DBNull.Value;
                            rw["ClaveSAT"] = dr.Table.Columns.Contains("ClaveSAT") ? dr["ClaveSAT"] : DBNull.Value;
                            rw["CLABESAT"] = dr.Table.Columns.Contains("CLABESAT") ? dr["CLABESAT"] : DBNull.Value;
                            rw["CalleSAT"] = dr.Table.Columns.Contains("CalleSAT") ? dr["CalleSAT"] : DBNull.Value;
                            rw["BancoSAT"] = dr.Table.Columns.Contains("BancoSAT") ? dr["BancoSAT"] : DBNull.Value;
                            rw["CuentaBancariaSAT"] = dr.Table.Columns.Contains("CuentaBancariaSAT") ? dr["CuentaBancariaSAT"] : DBNull.Value;
                            rw["AntiguedadSAT"] = dr.Table.Columns.Contains("AntiguedadSAT") ? dr["AntiguedadSAT"] : DBNull.Value;
                            rw["OrigenRecursoSAT"] = dr.Table.Columns.Contains("OrigenRecursoSAT") ? dr["OrigenRecursoSAT"] : DBNull.Value;
                            rw["OtroPagoConceptoSAT"] = dr.Table.Columns.Contains("OtroPagoConceptoSAT") ? dr["OtroPagoConceptoSAT"] : DBNull.Value;
                            rw["FechaPagoSAT"] = dr.Table.Columns.Contains("FechaPagoSAT") ? dr["FechaPagoSAT"] : DBNull.Value;
                            // clavenominasat ends up with the trimmed FechaPagoSAT text of the
                            // last staged row, and that text is written to the master row's
                            // FechaPagoSAT below.
                            clavenominasat = rw["FechaPagoSAT"].ToString().Trim();
                            rw["FechaInicioRelLaboralSAT"] = dr.Table.Columns.Contains("FechaInicioRelLaboralSAT") ? dr["FechaInicioRelLaboralSAT"] : DBNull.Value;
                            rw["FechaInicialPagoSAT"] = dr.Table.Columns.Contains("FechaInicialPagoSAT") ? dr["FechaInicialPagoSAT"] : DBNull.Value;
                            rw["FechaFinalPagoSAT"] = dr.Table.Columns.Contains("FechaFinalPagoSAT") ? dr["FechaFinalPagoSAT"] : DBNull.Value;
                            rw["IsInGuardataSAT"] = dr.Table.Columns.Contains("IsInGuardataSAT") ? dr["IsInGuardataSAT"] : DBNull.Value;
                            rw["IsCanceledSAT"] = dr.Table.Columns.Contains("IsCanceledSAT") ? dr["IsCanceledSAT"] : DBNull.Value;
                            // ComprobanteIdSAT holds the provisional comprobante id, which
                            // Processdts later shifts by the comprobante base;
                            // ComprobanteBookIdSAT is fixed at 0.
                            rw["ComprobanteBookIdSAT"] = 0;
                            rw["ComprobanteIdSAT"] = comprob;
                            rw["IdBitacoraSAT"] = dr.Table.Columns.Contains("IdBitacoraSAT") ? dr["IdBitacoraSAT"] : DBNull.Value;
                            rw["ProcesadoSAT"] = dr.Table.Columns.Contains("ProcesadoSAT") ? dr["ProcesadoSAT"] : DBNull.Value;
                            rw["TotalSAT"] = dr.Table.Columns.Contains("TotalSAT") ? dr["TotalSAT"] : DBNull.Value;
                            rw["TipoIncapacidadSAT"] = dr.Table.Columns.Contains("TipoIncapacidadSAT") ? dr["TipoIncapacidadSAT"] : DBNull.Value;
                            rw["TipodeCambioSAT"] = dr.Table.Columns.Contains("TipodeCambioSAT") ? dr["TipodeCambioSAT"] : DBNull.Value;
                            rw["SubtotalSAT"] = dr.Table.Columns.Contains("SubtotalSAT") ? dr["SubtotalSAT"] : DBNull.Value;
                            rw["SalarioDiarioIntegradoSAT"] = dr.Table.Columns.Contains("SalarioDiarioIntegradoSAT") ? dr["SalarioDiarioIntegradoSAT"] : DBNull.Value;
                            rw["SalarioBaseCotAporSAT"] = dr.Table.Columns.Contains("SalarioBaseCotAporSAT") ? dr["SalarioBaseCotAporSAT"] : DBNull.Value;
                            rw["NumDiasPagadosSAT"] = dr.Table.Columns.Contains("NumDiasPagadosSAT") ? dr["NumDiasPagadosSAT"] : DBNull.Value;
                            rw["IVAImporteSAT"] = dr.Table.Columns.Contains("IVAImporteSAT") ? dr["IVAImporteSAT"] : DBNull.Value;
                            rw["ImportePagadoHorasExtraSAT"] = dr.Table.Columns.Contains("ImportePagadoHorasExtraSAT") ? dr["ImportePagadoHorasExtraSAT"] : DBNull.Value;
                            rw["ImporteGravadoSAT"] = dr.Table.Columns.Contains("ImporteGravadoSAT") ? dr["ImporteGravadoSAT"] : DBNull.Value;
                            rw["ImporteExentoSAT"] = dr.Table.Columns.Contains("ImporteExentoSAT") ? dr["ImporteExentoSAT"] : DBNull.Value;
                            rw["HorasExtraSAT"] = dr.Table.Columns.Contains("HorasExtraSAT") ? dr["HorasExtraSAT"] : DBNull.Value;
                            rw["DiasIncapacidadSAT"] = dr.Table.Columns.Contains("DiasIncapacidadSAT") ? dr["DiasIncapacidadSAT"] : DBNull.Value;
                            rw["DiasHorasExtraSAT"] = dr.Table.Columns.Contains("DiasHorasExtraSAT") ? dr["DiasHorasExtraSAT"] : DBNull.Value;
                            rw["DescuentoIncapacidadSAT"] = dr.Table.Columns.Contains("DescuentoIncapacidadSAT") ? dr["DescuentoIncapacidadSAT"] : DBNull.Value;
                            rw["MontoRecursoPropioSAT"] = dr.Table.Columns.Contains("MontoRecursoPropioSAT") ? dr["MontoRecursoPropioSAT"] : DBNull.Value;
                            rw["SubPorcentajeTiempoSAT"] = dr.Table.Columns.Contains("SubPorcentajeTiempoSAT") ? dr["SubPorcentajeTiempoSAT"] : DBNull.Value;
                            rw["AccionValorMercadoSAT"] = dr.Table.Columns.Contains("AccionValorMercadoSAT") ? dr["AccionValorMercadoSAT"] : DBNull.Value;
                            rw["AccionPrecioAlOtorgarseSAT"] = dr.Table.Columns.Contains("AccionPrecioAlOtorgarseSAT") ? dr["AccionPrecioAlOtorgarseSAT"] : DBNull.Value;
                            rw["JubTotalPagadoSAT"] = dr.Table.Columns.Contains("JubTotalPagadoSAT") ? dr["JubTotalPagadoSAT"] : DBNull.Value;
                            rw["JubTotalParcialidadSAT"] = dr.Table.Columns.Contains("JubTotalParcialidadSAT") ? dr["JubTotalParcialidadSAT"] : DBNull.Value;
                            rw["JubMontoDiarioSAT"] = dr.Table.Columns.Contains("JubMontoDiarioSAT") ? dr["JubMontoDiarioSAT"] : DBNull.Value;
                            rw["JubIngresoAcumulableSAT"] = dr.Table.Columns.Contains("JubIngresoAcumulableSAT") ? dr["JubIngresoAcumulableSAT"] : DBNull.Value;
                            rw["JubIngresoNoAcumulableSAT"] = dr.Table.Columns.Contains("JubIngresoNoAcumulableSAT") ? dr["JubIngresoNoAcumulableSAT"] : DBNull.Value;
                            rw["SepTotalPagadoSAT"] = dr.Table.Columns.Contains("SepTotalPagadoSAT") ? dr["SepTotalPagadoSAT"] : DBNull.Value;
                            rw["SepNumAniosServicioSAT"] = dr.Table.Columns.Contains("SepNumAniosServicioSAT") ? dr["SepNumAniosServicioSAT"] : DBNull.Value;
                            rw["SepUltimoSueldoMensOrdSAT"] = dr.Table.Columns.Contains("SepUltimoSueldoMensOrdSAT") ? dr["SepUltimoSueldoMensOrdSAT"] : DBNull.Value;
                            rw["SepIngresoAcumulableSAT"] = dr.Table.Columns.Contains("SepIngresoAcumulableSAT") ? dr["SepIngresoAcumulableSAT"] : DBNull.Value;
                            rw["SepIngresoNoAcumulableSAT"] = dr.Table.Columns.Contains("SepIngresoNoAcumulableSAT") ? dr["SepIngresoNoAcumulableSAT"] : DBNull.Value;
                            rw["OtroPagoImporteSAT"] = dr.Table.Columns.Contains("OtroPagoImporteSAT") ? dr["OtroPagoImporteSAT"] : DBNull.Value;
                            rw["OtroPagoSubsidioCausadoSAT"] = dr.Table.Columns.Contains("OtroPagoSubsidioCausadoSAT") ? dr["OtroPagoSubsidioCausadoSAT"] : DBNull.Value;
                            rw["CompensacionSaldoAFavorSAT"] = dr.Table.Columns.Contains("CompensacionSaldoAFavorSAT") ? dr["CompensacionSaldoAFavorSAT"] : DBNull.Value;
                            rw["CompensacionAnioSAT"] = dr.Table.Columns.Contains("CompensacionAnioSAT") ? dr["CompensacionAnioSAT"] : DBNull.Value;
                            rw["CompensacionRemanenteSalFavSAT"] = dr.Table.Columns.Contains("CompensacionRemanenteSalFavSAT") ? dr["CompensacionRemanenteSalFavSAT"] : DBNull.Value;
                            rw["DeduccionImporteSAT"] = dr.Table.Columns.Contains("DeduccionImporteSAT") ? dr["DeduccionImporteSAT"] : DBNull.Value;
                            rw["ImporteMonetarioSAT"] = dr.Table.Columns.Contains("ImporteMonetarioSAT") ? dr["ImporteMonetarioSAT"] : DBNull.Value;
                            dtRecibos.Rows.Add(rw);
                            idrecibo++;
                        }
                    }
                    // These writes go to the last row of dtGmaestrasat, taken as the row Save3
                    // added for this file. An empty table would make the index -1, which throws
                    // into the catch.
                    dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["ClaveNominaSAT"] = Clave;
                    dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["TipoNominaSAT"] = versionactual.Conceptos[0].descripcion;
                    dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["FechaPagoSAT"] = clavenominasat;
                    
                    // versionref is 1.2 only for a 1.2 Nomina row; a 1.1 row or a missing Nomina
                    // table both lead to the older fill.
                    if (versionref == "1.2")
                        ReciboSAT_BAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, versionactual, gMaestraXML.ActualDataSet);
                    else
                        ReciboSAT_BAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, versionactual, gMaestraXML.ActualDataSet, gMaestraInfo.uuid);
                }
                }
            }
            catch (Exception exObj)
            {
                if (ResultRow != null)
                    ResultRow["Resultado"] = exObj.Message;
            }

            return strerr;
        }

        /// <summary>
        /// Finishes a batch staged by ImportComprobante2. It asks GetFolio for each table's base,
        /// shifts every provisional NUM_DOC and reference column by the matching base, bulk-inserts
        /// all tables, then calls Updbloq on each. The id parameters are plain ints, so the
        /// caller's counters are not changed.
        /// </summary>
        public void Processdts(DataTable dtGmaestrasat, DataTable dtComprobantesH, DataTable dtComprobantesD,
            DataTable dtImpuestosTras, DataTable dtImpuestosRet, DataTable dtPagos, DataTable dtPagosDocs,
            DataTable dtPagosImpuestos, DataTable dtPagosTraslados, DataTable dtPagosRetenciones,DataTable dtBitacora,DataTable dtRecibos,
            int idmaestra, int idcomprob, int idimptras, int idimpret, int idpago, int idpagodoc,
            int idpagoimp, int idpagoimpret, int idpagoimptras,int idbitacora,int idrecibo)
        {
            string err = "";
            CLS_gMaestraSAT_DAL DAL = new CLS_gMaestraSAT_DAL();
            // Each GetFolio call receives the value passed in for its table, and its result
            // replaces that parameter; the results are the bases added below.
            idmaestra = DAL.GetFolio("gmaestraSAT", idmaestra);
            idcomprob = DAL.GetFolio("gComprobanteSATENC", idcomprob);
            idimptras = DAL.GetFolio("Aud_ImpuestosTraslados", idimptras);
            idimpret = DAL.GetFolio("Aud_ImpuestosRetenciones", idimpret);
            idpago = DAL.GetFolio("ComplementosPagosPagoSAT", idpago);
            idpagodoc = DAL.GetFolio("ComplementosPagosDoctoRelacionadoSAT", idpagodoc);
            idpagoimp = DAL.GetFolio("ComplementosPagosImpuestosSAT", idpagoimp);
            idpagoimpret = DAL.GetFolio("ComplementosPagosRetencionSAT", idpagoimpret);
            idpagoimptras = DAL.GetFolio("ComplementosPagosTrasladoSAT", idpagoimptras);
            idbitacora = DAL.GetFolio("gBitacoraSAT", idbitacora);
            idrecibo = DAL.GetFolio("gRecibosSAT", idrecibo);
            foreach (DataRow dr in dtGmaestrasat.Rows)
            {
                // Provisional ids are offsets from the base. For example, if GetFolio returns 500
                // for gmaestraSAT, a master row with NUM_DOC 3 becomes 503.
                dr["NUM_DOC"] = idmaestra + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtComprobantesH.Rows)
            {
                dr["NUM_DOC"] = idcomprob + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // References use the parent's base, so a comprobante header with IdgMaestraSAT 3
                // also ends up pointing to 503.
                dr["IdgMaestraSAT"] = idmaestra + Convert.ToInt32(dr["IdgMaestraSAT"].ToString());
            }
            foreach (DataRow dr in dtComprobantesD.Rows)
            {
                // Detail rows get the same comprobante base as the headers, so a header and
                // details that shared a provisional NUM_DOC still share the final one.
                dr["NUM_DOC"] = idcomprob + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtImpuestosTras.Rows)
            {
                dr["NUM_DOC"] = idimptras + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Tax rows link to the master row through IdComprobante and are shifted by the
                // gmaestraSAT base.
                dr["IdComprobante"] = idmaestra + Convert.ToInt32(dr["IdComprobante"].ToString());
            }
            foreach (DataRow dr in dtImpuestosRet.Rows)
            {
                dr["NUM_DOC"] = idimpret + Convert.ToInt32(dr["NUM_DOC"].ToString());
                dr["IdComprobante"] = idmaestra + Convert.ToInt32(dr["IdComprobante"].ToString());
            }
            //Pagos
            foreach (DataRow dr in dtPagos.Rows)
            {
                dr["NUM_DOC"] = idpago + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Payment rows point to the master row, documents and taxes point to the payment,
                // and traslados and retenciones point to the payment tax row; each reference uses
                // its parent's base.
                dr["OperacionIdSAT"] = idmaestra + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosDocs.Rows)
            {
                dr["NUM_DOC"] = idpagodoc + Convert.ToInt32(dr["NUM_DOC"].ToString());
                dr["OperacionIdSAT"] = idpago + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosImpuestos.Rows)
            {
                dr["NUM_DOC"] = idpagoimp + Convert.ToInt32(dr["NUM_DOC"].ToString());
                dr["OperacionIdSAT"] = idpago + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosTraslados.Rows)
            {
                dr["NUM_DOC"] = idpagoimptras + Convert.ToInt32(dr["NUM_DOC"].ToString());
                dr["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosRetenciones.Rows)
            {
                dr["NUM_DOC"] = idpagoimpret + Convert.ToInt32(dr["NUM_DOC"].ToString());
                dr["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtBitacora.Rows)
            {
                // Bitácora rows have no reference column, so only NUM_DOC is shifted.
                dr["NUM_DOC"] = idbitacora + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtRecibos.Rows)
            {
                dr["NUM_DOC"] = idrecibo + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Receipts link to the comprobante header through ComprobanteIdSAT, shifted by the
                // comprobante base.
                dr["ComprobanteIdSAT"] = idcomprob + Convert.ToInt32(dr["ComprobanteIdSAT"].ToString());
            }
            err = "";

            try
            {
                // err always names the step that was running. If a step throws, the log entry
                // below records that name, the remaining steps are skipped and the error is
                // thrown on.
                err = "gBitacoraSAT";
                // The bitácora is inserted first. After it, every table is inserted after the
                // table it references: master, comprobante header and detail, taxes, the payment
                // chain, then receipts.
                DAL.BulkIns("gBitacoraSAT", "1", dtBitacora);
                err = "gmaestraSAT";
                DAL.BulkIns("gmaestraSAT", "3", dtGmaestrasat);
                err = "gComprobanteSATENC";
                DAL.BulkIns("gComprobanteSATENC", "1", dtComprobantesH);
                err = "gComprobanteSATDET";
                // Detail rows go to the gComprobanteSATENC book with the second argument 2, while
                // headers use 1; the log label for this step is gComprobanteSATDET.
                DAL.BulkIns("gComprobanteSATENC", "2", dtComprobantesD);
                err = "ImpuestosTraslados";
                DAL.BulkIns("Aud_ImpuestosTraslados", "1", dtImpuestosTras);
                err = "ImpuestosRetenciones";
                DAL.BulkIns("Aud_ImpuestosRetenciones", "1", dtImpuestosRet);
                err = "ComplementosPagosPagoSAT";
                DAL.BulkIns("ComplementosPagosPagoSAT", "1", dtPagos);
                err = "ComplementosPagosDoctoRelacionadoSAT";
                DAL.BulkIns("ComplementosPagosDoctoRelacionadoSAT", "1", dtPagosDocs);
                err = "ComplementosPagosImpuestosSAT";
                DAL.BulkIns("ComplementosPagosImpuestosSAT", "1", dtPagosImpuestos);
                err = "ComplementosPagosTrasladoSAT";
                DAL.BulkIns("ComplementosPagosTrasladoSAT", "1", dtPagosTraslados);
                err = "ComplementosPagosRetencionSAT";
                DAL.BulkIns("ComplementosPagosRetencionSAT", "1", dtPagosRetenciones);

                err = "gRecibosSAT";
                DAL.BulkIns("gRecibosSAT", "1", dtRecibos);
                // Updbloq runs only after every insert has succeeded, with the same table and
                // second argument used for that table's insert. A failure in any insert skips all
                // of these calls.
                DAL.Updbloq("gBitacoraSAT", "1");
                DAL.Updbloq("gmaestraSAT", "3");
                DAL.Updbloq("gComprobanteSATENC", "1");
                DAL.Updbloq("gComprobanteSATENC", "2");
                DAL.Updbloq("Aud_ImpuestosTraslados", "1");
                DAL.Updbloq("Aud_ImpuestosRetenciones", "1");
                DAL.Updbloq("ComplementosPagosPagoSAT", "1");
                DAL.Updbloq("ComplementosPagosDoctoRelacionadoSAT", "1");
                DAL.Updbloq("ComplementosPagosImpuestosSAT", "1");
                DAL.Updbloq("ComplementosPagosTrasladoSAT", "1");
                DAL.Updbloq("ComplementosPagosRetencionSAT", "1");
                DAL.Updbloq("gRecibosSAT", "1");
            }
            catch (Exception)
            {
                // The log entry has empty file fields, the current time for both dates, the user's
                // login and the event Importación.
                CLS_Bitacora_BAL clsBit = new CLS_Bitacora_BAL();
                CLS_BitacoraInfo bit = new CLS_BitacoraInfo();
                bit.FileName = "";
                bit.FechaImportacion = DateTime.Now;
                bit.XML = "";
                bit.FullFileName = "";
                bit.Origen = err;
                bit.FechaDeEvento = DateTime.Now;
                bit.Usuario = gUsuario.Login;
                bit.Evento = "Importación";
                clsBit.Save(bit);
                // throw without an argument rethrows the original exception with its stack trace,
                // unlike the message-only wrapping used elsewhere in this class.
                throw;
            }
        }
        /// <summary>
        /// Forwards the SQL text unchanged to CLS_gMaestraSAT_DAL.ExecImport on a new DAL instance.
        /// </summary>
        public void ExecImport(string sql)
        {
            CLS_gMaestraSAT_DAL DAL = new CLS_gMaestraSAT_DAL();
            DAL.ExecImport(sql);
        }

        public bool SetCodesToProducts()
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.SetCodeToProduct();
        }

        public DataTable GetTableSchema(string Book, string tipo)
        {
            CLS_gMaestraSAT_DAL DAL = new CLS_gMaestraSAT_DAL();
            return DAL.GetTableSchema(Book, tipo);
        }

        public List<string> getuuids(string fecha)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.getuuids(fecha);
        }

        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
            return gMaestraSATDAL.GetResumenAnualPagosG(Anio, Origen, FechaPago);
        }

        public override bool CreateAnioMesOrigenIndex()
        {
            // Passes straight through with no wrapping, so a failure keeps its original exception
            // type.
            return gMaestraDAL.CreateAnioMesOrigenIndex();
        }

        /// <summary>
        /// Defines the SAT book's template fields in the order they are added. Every field has
        /// SectionType E and Read_Only false, and FieldType is one of NUMERO, TEXTO, FECHA or SINO.
        /// Hide is set per field, and hidden fields are still added to the collection.
        /// </summary>
        public override CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            try
            {
                CLS_Template_Field_Collection TemplateFieldCollection = new CLS_Template_Field_Collection();
                CLS_Template_Fields field;

                // The letters A to E are given only to AgrupacionIdSAT, IdPDFSAT, IvaSAT,
                // SubtotalSAT and TotalSAT, all NUMERO fields; every other field has an empty
                // Letter.
                field = new CLS_Template_Fields();
                field.Coord_X = 5;
                field.Coord_Y = 5;
                field.Description = "AgrupacionIdSAT";
                field.FieldName = "AgrupacionIdSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 100;
                field.Letter = "A";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 1;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 5;
                field.Coord_Y = 5;
                field.Description = "TipoComprobanteSAT";
                field.FieldName = "TipoComprobanteSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 1;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                // FechaTimbradoSAT is the first field with Hide false, at TabIndex 2.
                field = new CLS_Template_Fields();
                field.Coord_X = 305;
                field.Coord_Y = 23;
                field.Description = "FechaTimbradoSAT";
                field.FieldName = "FechaTimbradoSAT";
                field.FieldType = "FECHA";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 2;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 95;
                field.Description = "FolioSAT";
                field.FieldName = "FolioSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 3;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 5;
                field.Coord_Y = 65;
                field.Description = "IdPDFSAT";
                field.FieldName = "IdPDFSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 100;
                field.Letter = "B";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 4;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 306;
                field.Coord_Y = 118;
                field.Description = "IvaSAT";
                field.FieldName = "IvaSAT";
                field.FieldType = "NUMERO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "C";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 5;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 25;
                field.Description = "OrigenSAT";
                field.FieldName = "OrigenSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 6;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                // RazonSocialEmisorSAT and RazonSocialReceptorSAT share coordinates 305,300, width
                // 250 and length 500, and differ only in name and TabIndex.
                field = new CLS_Template_Fields();
                field.Coord_X = 305;
                field.Coord_Y = 300;
                field.Description = "RazonSocialEmisorSAT";
                field.FieldName = "RazonSocialEmisorSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 7;
                field.Width = 250;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 305;
                field.Coord_Y = 300;
                field.Description = "RazonSocialReceptorSAT";
                field.FieldName = "RazonSocialReceptorSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 8;
                field.Width = 250;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 47;
                field.Description = "RFCEmisorSAT";
                field.FieldName = "RFCEmisorSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 9;
                field.Width = 170;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 71;
                field.Description = "RFCReceptorSAT";
                field.FieldName = "RFCReceptorSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 10;
                field.Width = 170;
                TemplateFieldCollection.Add(field);

                // SerieSAT and the later VersionSAT both use TabIndex 12 and coordinates 0,117,
                // and no field uses TabIndex 11.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 117;
                field.Description = "SerieSAT";
                field.FieldName = "SerieSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 12;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 306;
                field.Coord_Y = 95;
                field.Description = "SubtotalSAT";
                field.FieldName = "SubtotalSAT";
                field.FieldType = "NUMERO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "D";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 13;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 306;
                field.Coord_Y = 141;
                field.Description = "TotalSAT";
                field.FieldName = "TotalSAT";
                field.FieldType = "NUMERO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "E";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 14;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 180;
                field.Description = "UUIDSAT";
                field.FieldName = "UUIDSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 420;
                TemplateFieldCollection.Add(field);

                // XmlSAT shares its coordinates and TabIndex 15 with UUIDSAT but is hidden. Its
                // length is 4000, the same as InformacionSAT and AcuseCanceladoSAT.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 180;
                field.Description = "XmlSAT";
                field.FieldName = "XmlSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 4000;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 420;
                TemplateFieldCollection.Add(field);

                // AnioSAT through FechaPagoSAT are hidden fields all placed at 0,200 with TabIndex
                // 15 or 16, so several of them share exactly the same position.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "AnioSAT";
                field.FieldName = "AnioSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "MesSAT";
                field.FieldName = "MesSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "CanceladoSAT";
                field.FieldName = "CanceladoSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "MonedaSAT";
                field.FieldName = "MonedaSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "TipoCambioSAT";
                field.FieldName = "TipoCambioSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "InformacionSAT";
                field.FieldName = "InformacionSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 4000;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "IsValidSAT";
                field.FieldName = "IsValidSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 255;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 15;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                // ClaveNominaSAT, TipoNominaSAT and FechaPagoSAT carry the same column names that
                // ImportComprobante2 writes into the last dtGmaestrasat row.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "ClaveNominaSAT";
                field.FieldName = "ClaveNominaSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "TipoNominaSAT";
                field.FieldName = "TipoNominaSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "PeriodicidadPagoSAT";
                field.FieldName = "PeriodicidadPagoSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "FechaPagoSAT";
                field.FieldName = "FechaPagoSAT";
                field.FieldType = "FECHA";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                // PolizaGeneradaSAT is the only SINO field in the collection.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 220;
                field.Description = "PolizaGeneradaSAT";
                field.FieldName = "PolizaGeneradaSAT";
                field.FieldType = "SINO";
                field.Hide = true;
                field.Length = 50;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 20;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 240;
                field.Description = "FechaGeneracionPolizaSAT";
                field.FieldName = "FechaGeneracionPolizaSAT";
                field.FieldType = "FECHA";
                field.Hide = true;
                field.Length = 50;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 25;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "FechaFacturacionSAT";
                field.FieldName = "FechaFacturacionSAT";
                field.FieldType = "FECHA";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "CanceladoContabilizadoSAT";
                field.FieldName = "CanceladoContabilizadoSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 300;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 150;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 220;
                field.Description = "AcuseCanceladoSAT";
                field.FieldName = "AcuseCanceladoSAT";
                field.FieldType = "TEXTO";
                field.Hide = true;
                field.Length = 4000;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 17;
                field.Width = 420;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 240;
                field.Description = "DescuentoSAT";
                field.FieldName = "DescuentoSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 250;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 20;
                field.Width = 50;
                TemplateFieldCollection.Add(field);

                // DescuentoSAT, ISHPorcentajeSAT and ISHImporteSAT are hidden NUMERO fields of
                // width 50 placed at Y 240, 260 and 280.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 260;
                field.Description = "ISHPorcentajeSAT";
                field.FieldName = "ISHPorcentajeSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 250;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 20;
                field.Width = 50;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 280;
                field.Description = "ISHImporteSAT";
                field.FieldName = "ISHImporteSAT";
                field.FieldType = "NUMERO";
                field.Hide = true;
                field.Length = 250;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 20;
                field.Width = 50;
                TemplateFieldCollection.Add(field);

                // VersionSAT through LugarExpedicionSAT are visible, with TabIndex rising from 12
                // to 42.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 117;
                field.Description = "VersionSAT";
                field.FieldName = "VersionSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 12;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 138;
                field.Description = "FormaDePagoSAT";
                field.FieldName = "FormaDePagoSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 16;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 159;
                field.Description = "MetodoDePagoSAT";
                field.FieldName = "MetodoDePagoSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 20;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 180;
                field.Description = "EstatusSAT";
                field.FieldName = "EstatusSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 50;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 36;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                // FechaIniSAT and FechaActualizacionSAT are typed TEXTO, not FECHA, while
                // FechaCancelacionSAT and FechaCambioEstatusSAT below are FECHA.
                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 200;
                field.Description = "FechaIniSAT";
                field.FieldName = "FechaIniSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 50;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 37;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 220;
                field.Description = "FechaActualizacionSAT";
                field.FieldName = "FechaActualizacionSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 50;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 38;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 240;
                field.Description = "MontoPagoSAT";
                field.FieldName = "MontoPagoSAT";
                field.FieldType = "NUMERO";
                field.Hide = false;
                field.Length = 250;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 39;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 260;
                field.Description = "FechaCancelacionSAT";
                field.FieldName = "FechaCancelacionSAT";
                field.FieldType = "FECHA";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 40;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 260;
                field.Description = "FechaCambioEstatusSAT";
                field.FieldName = "FechaCambioEstatusSAT";
                field.FieldType = "FECHA";
                field.Hide = false;
                field.Length = 100;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 41;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                field = new CLS_Template_Fields();
                field.Coord_X = 0;
                field.Coord_Y = 280;
                field.Description = "LugarExpedicionSAT";
                field.FieldName = "LugarExpedicionSAT";
                field.FieldType = "TEXTO";
                field.Hide = false;
                field.Length = 500;
                field.Letter = "";
                field.Read_Only = false;
                field.SectionType = 'E';
                field.TabIndex = 42;
                field.Width = 112;
                TemplateFieldCollection.Add(field);

                // The collection is returned in insertion order, and GetBookStructure attaches it
                // as the template's field list.
                return TemplateFieldCollection;

            }
            catch (Exception ex)
            {
                // Errors are rethrown as a plain Exception that carries only the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Describes the SAT book for registration. The book name, header table and template
        /// description all come from gMaestraDAL.BookName, and the template carries the field list
        /// above plus TemplateVersion. AssemblyName is passed to CLS_BookStructure unchanged.
        /// </summary>
        public override CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo Book = new CLS_BookInfo();
                Book.Description = "Tabla maestra de auditaNET";
                Book.HeaderTableName = gMaestraDAL.BookName;
                Book.IsForModule = true;
                Book.Name = gMaestraDAL.BookName;

                CLS_Template Template = new CLS_Template();
                Template.Description = gMaestraDAL.BookName;
                Template.Fields = GetTemplateFieldCollection();
                Template.Version = TemplateVersion;

                // The same description text is set on the book and passed again as the structure's
                // own description argument.
                return new CLS_BookStructure(AssemblyName, Book, "Tabla maestra de auditaNET", Template);

            }
            catch (Exception ex)
            {
                // Any failure, including one from GetTemplateFieldCollection, is rethrown with the
                // GetBookStructure prefix added to its message.
                throw new Exception(String.Format("GetBookStructure: {0}", ex.Message));
            }
        }
    }
}
