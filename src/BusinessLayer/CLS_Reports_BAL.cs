/*
 * Installs the SQL Server stored procedures that the reports run, and registers or refreshes the
 * report definitions, their prompt parameters and their attached layout files. Each Verify method
 * takes a script from the embedded resources and swaps its placeholder tokens for the real table
 * names that CLS_MAESTRA resolves from book names. It turns CREATE PROCEDURE into ALTER PROCEDURE
 * when the procedure already exists, then runs the script. Each GetOrCreate method loads a report
 * by its fixed name, or starts a new one, and overwrites its SQL, description and parameter list.
 * Saving and re-attaching the layout happen only when the record's ActualizarPorChk flag is set,
 * and the method returns the report Id. The procedure scripts should be installed first, because
 * several report statements EXEC those procedures by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    using Resources = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources;
    /// <summary>
    /// Holds no state besides the connection string, so one instance can serve any number of
    /// install or registration calls in any order. The procedure installers must run before their
    /// matching reports are executed.
    /// </summary>
    public class CLS_Reports_BAL
    {
        /// <summary>
        /// Procedure name that VerifyTruncateTableSP checks for; public, so other code can refer to
        /// the same name.
        /// </summary>
        public const string TruncateTableSpName = "usp_TruncateTable";

		/// <summary>
		/// Fixed report name that GetOrCreateUpdatePaymentId uses both to look up and to save the
		/// payment-id correction report, so lookups elsewhere stay in step with it.
		/// </summary>
		public const string UpdatePaymentIdReportName = "AuditaNet_ActualizarIdPago";

		/// <summary>
		/// Fixed report name that GetOrCreateResumenMensualCancelados uses to find and save its
		/// report; any other caller that opens this report should use this constant rather than
		/// repeat the text.
		/// </summary>
		public const string ResumenMensualCanceladosReportName = "AuditaNET_ResumenMensualCancelados";

		/// <summary>
		/// Takes the connection string from the global configuration. The report, file and cube
		/// helper objects created inside the methods are built without arguments and are not given
		/// this value.
		/// </summary>
		public CLS_Reports_BAL()
		{
			ConnectionString = CONFIG.SystemConnectionString;
		}

		private string _connectionString;
		/// <summary>
		/// Connection used by every direct SqlHelper call in this class: the existence check and
		/// each procedure install. Setting it after construction points those calls at another
		/// database.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
			set
			{
				_connectionString = value;
			}
		}

		/// <summary>
		/// Returns true when sysobjects holds any object with the given name, and false otherwise.
		/// The result decides whether an install script is sent as CREATE or ALTER. A null name is
		/// treated as an empty string rather than throwing.
		/// </summary>
		private bool verifyIfStoredExists(string StoredName)
		{
			try
			{
				// Doubles each single quote so the name can sit inside the quoted SQL literal
				// below; for example, a name with one quote, such as ab'c, becomes ab''c.
				string safeName = (StoredName ?? string.Empty).Replace("'", "''");
				StringBuilder sql = new StringBuilder();
				// Builds an IF EXISTS batch that returns the scalar 1 or 0. Convert.ToBoolean then
				// maps 1 to true and 0 to false.
				sql.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + safeName + "') BEGIN");
				sql.AppendLine("SELECT 1");
				sql.AppendLine("END");
				sql.AppendLine("ELSE BEGIN");
				sql.AppendLine("SELECT 0");
				sql.AppendLine("END");
                // The scalar comes back as an object, and Convert.ToBoolean turns the integer 1
                // into true and 0 into false.
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(sql.ToString(), this.ConnectionString));
			}
			catch (Exception ex)
			{
				// Rethrows with only the message text, so callers see a plain Exception whatever
				// the database error was.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Installs or updates every default report procedure, one after another on the same
		/// connection. Each block follows the same three steps: take the script, replace table
		/// placeholders, and switch CREATE to ALTER if the procedure name already exists. The
		/// script is then executed. A failure in any block throws and stops the blocks after it,
		/// while the earlier ones stay installed.
		/// </summary>
		public void VerifyDefaultProcedures()
		{
			// Every later table lookup goes through this provider, which maps a book name to its
			// physical header or detail table name.
			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string Cfdi_Table = tableProvider.GetHeaderTableName("gComprobanteSATENC");
			string Cfdi_Detail_Table = tableProvider.GetDetailTableName("gComprobanteSATENC");
            string DoctoRel_Table = tableProvider.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string Pago_Table = tableProvider.GetHeaderTableName("ComplementosPagosPagoSAT");
            string Satxml_Table = tableProvider.GetHeaderTableName("gMaestraSAT");
			string SAP_Table = tableProvider.GetHeaderTableName("MaestraSAP");
			string B2B_Table = tableProvider.GetHeaderTableName("MaestraB2B");
            string QRCode_Table = tableProvider.GetHeaderTableName("eFact_QRCode");
            string COMEXT_Table = tableProvider.GetHeaderTableName("ComercioExteriorSAT");
            string MERC_Table = tableProvider.GetHeaderTableName("ComercioExteriorMercanciaSAT");
            string AR_Table = tableProvider.GetHeaderTableName("Aud_ImpuestosRetenciones");

			string query = "";

			//VENTAS POR CLIENT
			query = Resources.SP_Ventas_Por_Cliente.Replace("@ComprobanteENC", Cfdi_Table);
			// The name checked here must be the procedure the script actually creates. Otherwise a
			// second run would send CREATE for an existing procedure and the batch would fail.
			// String.Replace is ordinal and case-sensitive, so the script text must contain
			// exactly "CREATE PROCEDURE".
			if (this.verifyIfStoredExists("usp_AUDITANET_GET_VENTAS_POR_CLIENTE"))
				query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

			// Runs the whole resource text as one batch.
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			//COMPRAS POR PROVEEDOR
			query = Resources.SP_Ccompras_Por_Proveedor.Replace("@ComprobanteENC", Cfdi_Table);
			if (this.verifyIfStoredExists("usp_AUDITANET_GET_COMPRAS_POR_PROVEEDOR"))
				query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            //COMPANY_INFO
            query = Resources.SP_get_Company_Info;
            // This script has no table placeholders, so it is installed exactly as stored apart
            // from the CREATE to ALTER switch.
            if (this.verifyIfStoredExists("usp_AUDITANET_GET_COMPANY_INFO"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			// Replace changes every occurrence, so each "@ComprobanteENC" token in the script
			// becomes the resolved header table name of gComprobanteSATENC.
			query = Resources.AuditaNET_VentasTotales_021.Replace("@ComprobanteENC", Cfdi_Table);
			if (this.verifyIfStoredExists("usp_AUDITANET_GET_VENTAS_TOTALES")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			query = Resources.SP_Compras_Totales.Replace("@ComprobanteENC", Cfdi_Table);
			if (this.verifyIfStoredExists("usp_AUDITANET_GET_COMPRAS_TOTALES")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // No placeholder replacement is done for the product procedures, so their table names
            // must already be written into the resource scripts.
            query = Resources.sp_Ventas_por_Producto;

            if (this.verifyIfStoredExists("usp_AUDITANET_GET_VENTAS_POR_PRODUCTO"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            query = Resources.sp_Compras_por_Producto;

            if (this.verifyIfStoredExists("usp_AUDITANET_GET_COMPRAS_POR_PRODUCTO"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // The existence check uses the same name as the resource, so the script must create a
            // procedure with that exact name for reruns to use ALTER.
            query = Resources.SP_AUD_GETIMPUESTOSXCOMPROBANTE;

            if (this.verifyIfStoredExists("SP_AUD_GETIMPUESTOSXCOMPROBANTE"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            query = Resources.sp_aud_productosanual;

            // The name checked differs from the resource name. It has to match the procedure the
            // script creates, which is also the one getOrCreateReportProductsAnual executes.
            if (this.verifyIfStoredExists("SP_AUD_RESUMENPRODUCTOSANUAL"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			// The existence check and the resource name differ here too. The check must name the
			// procedure the script declares, or reruns will attempt CREATE again.
			query = Resources.RPT_USP_GetReciboNomina;
			if (this.verifyIfStoredExists("RPT_USP_GetReciboAuditaNET")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			query = Resources.RPT_USP_GetPercepcionesAuditaNET;
			if (this.verifyIfStoredExists("RPT_USP_GetPercepcionesAuditaNET")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			query = Resources.RPT_USP_GetDeduccionesAuditaNET;
			if (this.verifyIfStoredExists("RPT_USP_GetDeduccionesAuditaNET")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

			// Token "dbQRCode" in the script stands for the table that CLS_MAESTRA maps from the
			// book eFact_QRCode.
			query = Resources.SP_GetQRCode.Replace("dbQRCode", QRCode_Table);
			if (this.verifyIfStoredExists("RPT_USP_GetQRCode")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // Three tokens are replaced in turn for the payment related tables. They must not
            // appear inside one another's resolved table names, or a later Replace would rewrite
            // part of an earlier result.
            query = Resources.usp_RPT_GET_PAGOSSAT.Replace("PAGDOCRELSAT", DoctoRel_Table);
            query = query.Replace("PAGPAGSAT", Pago_Table);
            // Here the token is matched as "gMaestraSAT". The next script matches "GMAESTRASAT",
            // and because Replace is case-sensitive, each token must match its own script's
            // spelling exactly.
            query = query.Replace("gMaestraSAT", Satxml_Table);
            if (this.verifyIfStoredExists("usp_RPT_GET_PAGOSSAT")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            query = Resources.usp_RPT_GET_FACTURABYPAGOSSAT.Replace("PAGDOCRELSAT", DoctoRel_Table);
            query = query.Replace("PAGPAGSAT", Pago_Table);
            // Upper-case token for the same gMaestraSAT table. A script written with a different
            // case would keep the token unreplaced.
            query = query.Replace("GMAESTRASAT", Satxml_Table);
            if (this.verifyIfStoredExists("usp_RPT_GET_FACTURABYPAGOSSAT")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // "gMSA" is replaced before "gComp". Neither is a substring of the other, so the order
            // does not change the outcome unless a resolved table name itself contains "gComp".
            query = Resources.SP_RPT_AuditaNET_Comprobantes.Replace("gMSA", Satxml_Table);
            query = query.Replace("gComp", Cfdi_Table);
            if (this.verifyIfStoredExists("SP_RPT_AuditaNET_Comprobantes")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // Header and goods tables of the foreign trade books replace "dbCOMEXT" and "dbMERC".
            query = Resources.usp_RPT_GET_COMERCIOEXTERIORSAT.Replace("dbCOMEXT", COMEXT_Table);
            query = query.Replace("dbMERC", MERC_Table);
            if (this.verifyIfStoredExists("usp_RPT_GET_COMERCIOEXTERIORSAT")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);

            // Last step: "Aud_IR" is replaced everywhere in the script with the table resolved for
            // the Aud_ImpuestosRetenciones book.
            query = Resources.usp_RPT_AuditanetRetenciones.Replace("Aud_IR", AR_Table);
            if (this.verifyIfStoredExists("usp_RPT_AuditanetRetenciones")) query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            SqlHelper.ExecuteNonQuery(query, this.ConnectionString);
        }

        /// <summary>
        /// Registers the sales-by-client 80-20 report. The pattern is shared by the other
        /// GetOrCreate methods: load by name, overwrite its fields and parameters, and save only
        /// when ActualizarPorChk is true. When it saves, the method also uploads the embedded .rpt
        /// layout and returns the report Id, or 0 when nothing exists and nothing was saved.
        /// </summary>
        public int getOrCreateReportVentasCliente8020()
		{
			int idReport = 0;

			// The "@FechaInicial = @FechaInicial" form passes the report's own parameter value on
			// to the procedure argument of the same name. Each report parameter's FilterName must
			// match a placeholder here.
			string query = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetVentasCliente80-20";
			// A null result or a non-positive Id both mean "not stored yet". Either way a fresh
			// definition is started, so an existing record is updated in place rather than
			// duplicated.
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
			{
				oReport = new CLS_ReportInfo();
			}

			// These assignments run on every call and overwrite what is stored, but they reach the
			// database only when the Save below runs.
			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			// The list is rebuilt from scratch each time and handed to Save together with the
			// report. Its order is the order the two date prompts are added.
			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaInicial";
			param.FilterPrompt = "Fecha de Inicio";
			param.FieldType = "FECHA";
			// Start date uses ">=" and end date "<=", so both bounds are inclusive as declared to
			// the report definition.
			param.CompareOperator = ">=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaFinal";
			param.FilterPrompt = "Fecha Final";
			param.FieldType = "FECHA";
			param.CompareOperator = "<=";
			param.Obligatorio = true;
			lsParams.Add(param);

			// ActualizarPorChk gates the write. When it is false the stored definition keeps its
			// earlier SQL and parameters, and idReport stays 0 unless the record already existed.
			if (oReport.ActualizarPorChk)
				idReport = bal.Save(oReport, lsParams);

			// An existing record's Id wins over Save's return value. For a new record, idReport
			// keeps whatever Save returned unless Save has set oReport.Id. Example: a loaded Id of
			// 15 gives 15 whatever Save returns.
			if (oReport.Id > 0)
			{
				idReport = oReport.Id;
			}	

			// The layout is re-uploaded only when the definition was saved, so the attachment
			// always refers to the Id just settled above.
			if(oReport.ActualizarPorChk)
			{
				// The .rpt file is an embedded resource, so changing the layout means replacing
				// this resource.
				byte[] file = Resources.Ventas_Cliente_80_20;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				// Attachments are keyed by the program section "dbCONF_REPORTES" and the report
				// Id. Reusing an existing attachment replaces its data instead of adding a second
				// file.
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				// When no attachment is found, a new one is created with the same key, so the
				// assignments below apply to both cases.
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				// AttachDate records when this refresh happened, not when the layout was built.
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Ventas_Cliente_80_20.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			// Returns the settled Id; callers get 0 when the report did not exist and
			// ActualizarPorChk was false.
			return idReport;
		}

		/// <summary>
		/// Same flow as the sales-by-client report, but it runs the purchases-by-supplier procedure
		/// and uploads the supplier layout.
		/// </summary>
		public int getOrCreateReportComprasProveedor8020()
		{
			int idReport = 0;

			string query = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PROVEEDOR] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetComprasProveedor80-20";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
			{
				oReport = new CLS_ReportInfo();
			}

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaInicial";
			param.FilterPrompt = "Fecha de Inicio";
			param.FieldType = "FECHA";
			param.CompareOperator = ">=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaFinal";
			param.FilterPrompt = "Fecha Final";
			param.FieldType = "FECHA";
			param.CompareOperator = "<=";
			param.Obligatorio = true;
			lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
            {
                idReport = oReport.Id;
            }	

			if(oReport.ActualizarPorChk)
			{
				byte[] file = Resources.Compras_Proveedores_80_20;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Compras_Proveedores_80_20.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

		/// <summary>
		/// Annual sales report with one required year prompt; it follows the same save-then-attach
		/// sequence.
		/// </summary>
		public int getOrCreateReportVentasTotales()
		{
			int idReport = 0;

			// The single @ANIO report value is passed straight to the procedure's @ANIO argument.
			string query = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_TOTALES] @ANIO = @ANIO";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetVentasAnual";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			// FieldType "NUMERO" with operator "=" declares the year as one exact value, not a
			// range.
			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				idReport = bal.Save(oReport, lsParams);

			if (oReport.Id > 0)
			{
				idReport = oReport.Id;
			}

			if (oReport.ActualizarPorChk)
			{
				byte[] file = Resources.Ventas_Totales03;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Ventas_Totales.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

		/// <summary>
		/// Registers the annual summary report. Its SQL is the resource script itself rather than
		/// an EXEC call, and no layout file is attached here, so only the definition and prompts
		/// are saved.
		/// </summary>
		public int GetOrCreateResumenAnual()
		{
			int iId = 0;

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			// The script is stored unchanged, without any table name substitution.
			string query = Resources.scr_ResumenAnual;

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "AuditaNet_ResumenAnual";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Reporte resumen anual de comprobantes descargados del SAT.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;
			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			// Three prompts are declared: year, origin and initials. Their FilterName values must
			// match the parameters used inside the resource script.
			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@INICIALES";
			param.FilterPrompt = "Iniciales";
			param.FieldType = "CLAVE";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			// The save is gated by ActualizarPorChk exactly as in the layout-bearing reports, but
			// nothing else follows it.
			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

			return iId;
		}

        /// <summary>
        /// Annual payments summary. It differs from the annual summary by replacing the
        /// general-config table placeholder and adding a payment date prompt.
        /// </summary>
        public int GetOrCreateResumenAnualPagos()
        {
            int iId = 0;

            CLS_MAESTRA tableProvider = new CLS_MAESTRA();
            string query = Resources.scr_ResumenAnualPagos;

			// Resolves the physical table for the general configuration book through its BookName
			// constant.
			string conf_gen_tabName = tableProvider.GetHeaderTableName(DataLayer.CLS_GeneralConfig_DAL.BookName);
			// When the lookup gives null or empty, the placeholder "gGeneralConfigTableName" is
			// left in the stored SQL rather than replaced with nothing.
			if (!string.IsNullOrEmpty(conf_gen_tabName))
				query = query.Replace("gGeneralConfigTableName", conf_gen_tabName);

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "AuditaNet_ResumenAnualPagos";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
                oReport = new CLS_ReportInfo();

            oReport.Name = reportName;
            oReport.Description = "Reporte resumen anual de Pagos descargados del SAT.";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;
            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
            param.FilterName = "@ANIO";
            param.FilterPrompt = "Año";
            param.FieldType = "NUMERO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@ORIGEN";
            param.FilterPrompt = "Origen";
            param.FieldType = "TEXTO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@INICIALES";
            param.FilterPrompt = "Iniciales";
            param.FieldType = "CLAVE";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            // The payment date is declared as TEXTO, not FECHA, so the value reaches the script as
            // text.
            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@FECHAPAGO";
            param.FilterPrompt = "FechaPago";
            param.FieldType = "TEXTO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

            return iId;
        }

		/// <summary>
		/// Monthly summary report with five required prompts: year, month, a cancelled flag, origin
		/// and initials. It stores the script as its SQL and attaches no layout.
		/// </summary>
		public int GetOrCreateResumenMensual()
		{
			int iId = 0;

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string query = Resources.scr_AuditaNet_ResumenMensual;

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "AuditaNet_ResumenMensual";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Reporte resumen mensual de comprobantes descargados del SAT.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;
			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@MES";
			param.FilterPrompt = "Mes";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			// The cancelled prompt is numeric with "=", so the script receives one value that it
			// can test.
			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@CANCELADOS";
			param.FilterPrompt = "Cancelados";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@INICIALES";
			param.FilterPrompt = "Iniciales";
			param.FieldType = "CLAVE";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

			return iId;
		}

		/// <summary>
		/// Monthly summary of cancelled vouchers. It uses the shared name constant so this
		/// definition and any caller that opens it refer to the same record.
		/// </summary>
		public int GetOrCreateResumenMensualCancelados()
		{
			int iId = 0;

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string query = Resources.scr_AuditaNET_ResumenMensualCancelados;

			CLS_ReportBAL bal = new CLS_ReportBAL();
			// Taking the name from ResumenMensualCanceladosReportName keeps the lookup and the
			// saved Name identical.
			string reportName = ResumenMensualCanceladosReportName;
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Reporte resumen mensual de comprobantes cancelados descargados del SAT.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@MES";
			param.FilterPrompt = "Mes";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@INICIALES";
			param.FilterPrompt = "Iniciales";
			param.FieldType = "CLAVE";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

			if (oReport.Id > 0)
				iId = oReport.Id;

			return iId;
		}

		/// <summary>
		/// Main audit report. Its script gets the SAT XML master and the payroll master table names
		/// substituted before being stored, and it takes year, month, a stamp-date switch and
		/// origin.
		/// </summary>
		public int GetOrCreateReporteAuditoria()
		{
			int iId = 0;
			
			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string sSATXMLTablename = tableProvider.GetHeaderTableName("gMaestraSAT");
			string sNominaTablename = tableProvider.GetHeaderTableName("gMaestra");
			// The tokens are delimited by @ on both sides, so "@gMaestra@" never matches inside
			// "@gMaestraSAT@". The order of the two Replace calls therefore does not change the
			// result.
			string query = Resources.scr_Auditar.Replace("@gMaestraSAT@", sSATXMLTablename).Replace("@gMaestra@", sNominaTablename);

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "AuditaNet_Auditoria";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Reporte principal de auditoria de comprobantes.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@MES";
			param.FilterPrompt = "Mes";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			// A numeric prompt that the script reads as a switch between filtering by stamp date
			// or by another date field.
			param.FilterName = "@PORFECHATIMBRADO";
			param.FilterPrompt = "Por Fecha de Timbrado";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

			return iId;
		}

        /// <summary>
        /// Second audit report. It uses the same table substitutions as the first, but takes a
        /// start and an end date in place of year and month.
        /// </summary>
        public int GetOrCreateReporteAuditoria2()
        {
            int iId = 0;

            CLS_MAESTRA tableProvider = new CLS_MAESTRA();
            string sSATXMLTablename = tableProvider.GetHeaderTableName("gMaestraSAT");
            string sNominaTablename = tableProvider.GetHeaderTableName("gMaestra");
            string query = Resources.scr_Auditar2.Replace("@gMaestraSAT@", sSATXMLTablename).Replace("@gMaestra@", sNominaTablename);

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "AuditaNet_Auditoria2";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
                oReport = new CLS_ReportInfo();

            oReport.Name = reportName;
            oReport.Description = "Reporte principal de auditoria de comprobantes 2.";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;

            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			// Both date bounds are declared with "=" rather than ">=" and "<=". How the range is
			// applied is left to the script's own use of @FINI and @FFIN.
			param.FilterName = "@FINI";
			param.FilterPrompt = "Fecha Inicio";
			param.FieldType = "FECHA";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FFIN";
			param.FilterPrompt = "Fecha Fin";
			param.FieldType = "FECHA";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);			

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@PORFECHATIMBRADO";
            param.FilterPrompt = "Por Fecha de Timbrado";
            param.FieldType = "NUMERO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@ORIGEN";
            param.FilterPrompt = "Origen";
            param.FieldType = "TEXTO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

            return iId;
        }

		/// <summary>
		/// Annual purchases report. It follows the annual sales flow with the purchases procedure
		/// and its own layout file.
		/// </summary>
		public int getOrCreateReportComprasTotales()
		{
			int idReport = 0;

			string query = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetComprasAnual";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				idReport = bal.Save(oReport, lsParams);

			if (oReport.Id > 0)
			{
				idReport = oReport.Id;
			}

			if (oReport.ActualizarPorChk)
			{
				byte[] file = Resources.Compras_Totales02;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Compras_Totales.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

        /// <summary>
        /// Income versus expense report. Its SQL statement is the same EXEC of the annual purchases
        /// procedure; only the report name and the attached layout file differ.
        /// </summary>
        public int getOrCreateReportIngresosVsEgresos()
		{
			int idReport = 0;

			// The statement text is identical to the one in getOrCreateReportComprasTotales, so
			// both reports receive the same rows for a given year.
			string query = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "IngresoVsEgresoAnual";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				idReport = bal.Save(oReport, lsParams);

			if (oReport.Id > 0)
			{
				idReport = oReport.Id;
			}

			if (oReport.ActualizarPorChk)
			{
				byte[] file = Resources.ResumenIngresoVsEgreso01;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "ResumenIngresoVsEgreso.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

		/// <summary>
		/// Sales-by-product 80-20 report with inclusive start and end date prompts and its own
		/// embedded layout.
		/// </summary>
		public int getOrCreateReportVentasProducto8020()
		{
			int idReport = 0;

			string query = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetVentasProducto80-20";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
			{
				oReport = new CLS_ReportInfo();
			}

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaInicial";
			param.FilterPrompt = "Fecha de Inicio";
			param.FieldType = "FECHA";
			param.CompareOperator = ">=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaFinal";
			param.FilterPrompt = "Fecha Final";
			param.FieldType = "FECHA";
			param.CompareOperator = "<=";
			param.Obligatorio = true;
			lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
            {
                idReport = oReport.Id;
            }	

			if(oReport.ActualizarPorChk)
			{
				byte[] file = Resources.Ventas_producto_80_20;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Ventas_Producto_80_20.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

		/// <summary>
		/// Purchases-by-product 80-20 report; same structure as the sales-by-product version.
		/// </summary>
		public int getOrCreateReportComprasProducto8020()
		{
			int idReport = 0;

			string query = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "GetComprasProducto80-20";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Formato de impresion";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaInicial";
			param.FilterPrompt = "Fecha de Inicio";
			param.FieldType = "FECHA";
			param.CompareOperator = ">=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FechaFinal";
			param.FilterPrompt = "Fecha Final";
			param.FieldType = "FECHA";
			param.CompareOperator = "<=";
			param.Obligatorio = true;
			lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;	

			if(oReport.ActualizarPorChk)
			{
				// The resource and the stored file name both carry the 04 suffix, and the layout
				// is replaced on each saving run.
				byte[] file = Resources.Compras_Producto_80_20_04;

				CLS_FileAttach bal_FileDB = new CLS_FileAttach();
				CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
				if (oFile == null || oFile.Id <= 0)
					oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

				oFile.ProgramSec = "dbCONF_REPORTES";
				oFile.IdSec = idReport;
				oFile.AttachDate = DateTime.Now;
				oFile.FileName = "Compras_Producto_80_20_04.rpt";
				oFile.FileData = file;
				bal_FileDB.Save(oFile);
			}

			return idReport;
		}

        /// <summary>
        /// Client comparison report across two periods. It resolves the header voucher table,
        /// substitutes it into the shared comparison script, and declares two date pairs. It then
        /// saves and attaches the client layout when ActualizarPorChk is set.
        /// </summary>
        public int getOrCreateReportComparativoClient()
        {
            int idReport = 0;

            CLS_MAESTRA tableProvider = new CLS_MAESTRA();
            string sTablenameENC = tableProvider.GetHeaderTableName("gComprobanteSATENC");

            // The same resource is also the base of the supplier version, which is why placeholder
            // names are chosen to be swapped there.
            string query = Resources.ReporteComparativo_Cliente_Proveedor.Replace("@ComprobanteENC", sTablenameENC);

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "ReporteComparativoClientes";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
                oReport = new CLS_ReportInfo();

            oReport.Name = reportName;
            oReport.Description = "Reporte comparativo entre periodos de las ventas realizadas a clientes.";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;

            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
            // Four date prompts form two inclusive ranges: @pInit1 to @pFin1 for the first period
            // and @pInit2 to @pFin2 for the second.
            param.FilterName = "@pInit1";
            param.FilterPrompt = "Fecha de Inicio de Primer Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = ">=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pFin1";
            param.FilterPrompt = "Fecha Final de Primer Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = "<=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pInit2";
            param.FilterPrompt = "Fecha de Inicio de Segundo Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = ">=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pFin2";
            param.FilterPrompt = "Fecha Final de Segundo Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = "<=";
            param.Obligatorio = true;
            lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;

            if (oReport.ActualizarPorChk)
            {
                byte[] file = Resources.ReportComparativoClientes;

                CLS_FileAttach bal_FileDB = new CLS_FileAttach();
                CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
                if (oFile == null || oFile.Id <= 0)
                    oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

                oFile.ProgramSec = "dbCONF_REPORTES";
                oFile.IdSec = idReport;
                oFile.AttachDate = DateTime.Now;
                oFile.FileName = "ReporteComparativoClientes.rpt";
                oFile.FileData = file;
                bal_FileDB.Save(oFile);
            }

            return idReport;
        }

        /// <summary>
        /// Supplier comparison report. It derives its SQL from the client comparison script by text
        /// substitution instead of keeping a separate resource.
        /// </summary>
        public int getOrCreateReportComparativoSupplier()
        {
            int idReport = 0;

            CLS_MAESTRA tableProvider = new CLS_MAESTRA();
            string sTablenameENC = tableProvider.GetHeaderTableName("gComprobanteSATENC");
            string query = Resources.ReporteComparativo_Cliente_Proveedor.Replace("@ComprobanteENC", sTablenameENC);
            // Ordinal, case-sensitive swaps turn client wording into supplier wording and the
            // receiver RFC column into the issuer RFC column. Because "clientes" is replaced
            // first, any "eclientes" in the script becomes "eproveedores" before the "eclient"
            // step runs.
            query = query.Replace("clientes", "proveedores").Replace("rfcreceptorsat", "rfcemisorsat");

            // The supplier table is looked up by the book name eSupplier, and every remaining
            // "eclient" token becomes that table name.
            string sTableSupplier = tableProvider.GetHeaderTableName("eSupplier");
            query = query.Replace("eclient", sTableSupplier);

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "ReporteComparativoSupplier";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
            {
                oReport = new CLS_ReportInfo();
            }

            oReport.Name = reportName;
            oReport.Description = "Reporte comparativo entre periodos de las compras realizadas a proveedores.";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;

            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pInit1";
            param.FilterPrompt = "Fecha de Inicio de Primer Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = ">=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pFin1";
            param.FilterPrompt = "Fecha Final de Primer Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = "<=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pInit2";
            param.FilterPrompt = "Fecha de Inicio de Segundo Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = ">=";
            param.Obligatorio = true;
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@pFin2";
            param.FilterPrompt = "Fecha Final de Segundo Periodo";
            param.FieldType = "FECHA";
            param.CompareOperator = "<=";
            param.Obligatorio = true;
            lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;

            if (oReport.ActualizarPorChk)
            {
                byte[] file = Resources.ReportComparativoSuppliers;

                CLS_FileAttach bal_FileDB = new CLS_FileAttach();
                CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
                if (oFile == null || oFile.Id <= 0)
                    oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

                oFile.ProgramSec = "dbCONF_REPORTES";
                oFile.IdSec = idReport;
                oFile.AttachDate = DateTime.Now;
                oFile.FileName = "ReporteComparativoProveedores.rpt";
                oFile.FileData = file;
                bal_FileDB.Save(oFile);
            }

            return idReport;
        }

        #region "Resumen Anual de Productos"

		/// <summary>
		/// Annual products report that is used as the data source of the products OLAP cube. It
		/// stores the resource query directly and attaches no layout.
		/// </summary>
		public int getOrCreateReportProducts()
		{
			int idReport = 0;          

			CLS_ReportBAL bal = new CLS_ReportBAL();

			string sReportName = "GetProductosAnual";
			CLS_ReportInfo oReport = bal.GetReport(sReportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = sReportName;  
			oReport.Description = "Formato de impresion";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			// The SQL comes straight from the resource with no table substitution.
			oReport.SQLStatement = Resources.aud_query_productosanual;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "AÑO";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;      
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "ORIGEN";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			// GetOrCreateReportHelp runs each time this list is built, even when ActualizarPorChk
			// is false and nothing is saved, so the help record can be created as a side effect.
			param.HelpId = GetOrCreateReportHelp();
			param.Obligatorio = true;      
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;

			return idReport;
		}

		/// <summary>
		/// Finds or creates the help record for the origin lookup and returns its Id. It returns 0
		/// when the gOrigen book has no header table, and the origin prompt then gets HelpId 0.
		/// </summary>
		private int GetOrCreateReportHelp()
		{
			CLS_Book bookProvider = new CLS_Book();
            int bookId = bookProvider.GetBookId("gOrigen"); // book header TableName

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string sTablename = tableProvider.GetHeaderTableName("gOrigen");

			int iHelpId = 0;
			// Null or empty table names skip both the search and the insert.
			if (!string.IsNullOrEmpty(sTablename))
			{
                CLS_TAB_EST provider = new CLS_HELP();
				CLS_TabEstInfo oHelp = new CLS_TabEstInfo();
				oHelp.Description = "AYUDA-OrigenComprobante";

				// The search matches on the Description "AYUDA-OrigenComprobante". Only the first
				// result is used if several share that description.
				List<CLS_TabEstInfo> lsHELPs = provider.FindBy(oHelp);
				if (lsHELPs != null && lsHELPs.Count > 0)
					iHelpId = lsHELPs[0].Id;
				else
				{
					oHelp.Field1 = "Nombre";
					oHelp.Field2 = "Descripcion";
                    // The code is built from the book Id of the resolved table; for example, a
                    // book Id of 12 yields "AF4-12".
                    oHelp.Code = string.Format("AF4-{0}", tableProvider.GetBookIdbyTableName(sTablename));
					oHelp.Header1 = "Nombre";
					oHelp.Header2 = "Descripcion";
					oHelp.TableName = sTablename;

					// Insert returns the new Id, which is stored back on the record and returned,
					// so the next call finds it by description instead of inserting again.
					oHelp.Id = provider.Insert(oHelp);
					iHelpId = oHelp.Id;
				}
			}

			return iHelpId;
		}

		/// <summary>
		/// Creates the products OLAP cube once. If a cube with this name already exists, nothing is
		/// changed, so later changes to the source report or layout do not reach an existing cube.
		/// </summary>
		public void CreateProductsCube()
		{
			try
			{
				CLS_OLAPCubeInfo OLAPCube = new CLS_OLAPCubeInfo();
                OLAPCube.Name = "ResumenAnualProductos";

				CLS_OLAPCube cube = new CLS_OLAPCube();
				// Searches for the cube by name only; any match, whatever its other fields, counts
				// as already created.
				List<CLS_OLAPCubeInfo> lsOLAPCube = cube.FindBy(OLAPCube);

				if (lsOLAPCube == null || lsOLAPCube.Count <= 0)
				{
					int iIdOlapCube = 0;

					OLAPCube = new CLS_OLAPCubeInfo();
                    OLAPCube.Name = "ResumenAnualProductos";
					OLAPCube.Description = OLAPCube.Name;
					// Registering or looking up the source report happens inside cube creation.
					// The cube links to whatever Id that call returns, which is 0 when the report
					// is absent and not saved.
					OLAPCube.ReportSourceId = getOrCreateReportProducts();
					OLAPCube.AllowExportExcel = true;
					OLAPCube.AllowPrintPreview = true;

					// The cube's new Id is needed before the layout can be attached, since the
					// attachment is keyed by it.
					iIdOlapCube = cube.Save(OLAPCube);
					OLAPCube.Id = iIdOlapCube;

					//CreateLayoutAttach
					CLS_FileAttach bal_FileDB = new CLS_FileAttach();
					// The layout is stored as UTF-8 bytes of the resource string, under the
					// section "OlapCubeLayout" and the fixed file name "layout".
					CLS_FileAttachInfo oFile = new CLS_FileAttachInfo()
					{
						ProgramSec = "OlapCubeLayout",
						IdSec = iIdOlapCube,
						AttachDate = DateTime.Now,
						FileName = "layout",
						FileData = Encoding.UTF8.GetBytes(Resources.CuboProductos)
					};
					bal_FileDB.Save(oFile);
				}
			}
			catch (Exception e)
			{
				// Wraps any failure with the method name in the message; only the message text is
				// kept.
				string sMsg = string.Format("CLS_ReportsBAl.CreateProductsCube: {0}", e.Message);
				throw new Exception(sMsg);
			}
		}

        /// <summary>
        /// Second annual products report. It calls the installed SP_AUD_RESUMENPRODUCTOSANUAL
        /// procedure with origin and year, and uploads its own layout when saved.
        /// </summary>
        public int getOrCreateReportProductsAnual()
        {
            int idReport = 0;

            // The procedure name must match the one VerifyDefaultProcedures installs from
            // sp_aud_productosanual, or running the report fails.
            string query = "EXEC [DBO].[SP_AUD_RESUMENPRODUCTOSANUAL] @ORIGEN=@ORIGEN, @ANIO = @ANIO";

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "GetProductosAnual2";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
                oReport = new CLS_ReportInfo();

            oReport.Name = reportName;
            oReport.Description = "GetProductosAnual2";
            oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;

            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
            // Origin gets the same help record as the other products report, found or created on
            // every call.
            param.HelpId = GetOrCreateReportHelp();
			lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@ANIO";
            param.FilterPrompt = "Año";
            param.FieldType = "NUMERO";
            param.CompareOperator = "=";
            param.Obligatorio = true;
            lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;

            if (oReport.ActualizarPorChk)
            {
                byte[] file = Resources.rpt_aud_products01_0_2;

                CLS_FileAttach bal_FileDB = new CLS_FileAttach();
                CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
                if (oFile == null || oFile.Id <= 0)
                    oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

                oFile.ProgramSec = "dbCONF_REPORTES";
                oFile.IdSec = idReport;
                oFile.AttachDate = DateTime.Now;
                oFile.FileName = "rpt_aud_products01_0_2.rpt";
                oFile.FileData = file;
                bal_FileDB.Save(oFile);
            }

            return idReport;
        }
        #endregion

		/// <summary>
		/// Registers the paper report, which passes ten text prompts to SP_Audi_ReportesPaper. That
		/// procedure is installed by VerifyDefaultProceduresPaper, which must run before the report
		/// is executed.
		/// </summary>
		public int getCreateReportPaper()
		{
            int idReport = 0;

			// Every argument of the procedure is forwarded from a report parameter of the same
			// name, so the parameter list below must contain all ten FilterName values.
			string query = "EXEC [DBO].[SP_Audi_ReportesPaper] @FHAINI=@FHAINI,@FHAFIN=@FHAFIN,@CampoFecha=@CampoFecha,@RFCBusqueda=@RFCBusqueda,@UUIDBusqueda=@UUIDBusqueda,@NumRegistroBusqueda=@NumRegistroBusqueda,@Tipo=@Tipo,@Usuario=@Usuario,@TIPOUUID=@TIPOUUID,@TIPOREGBUS=@TIPOREGBUS";

            CLS_ReportBAL bal = new CLS_ReportBAL();
            string reportName = "ReportePaper";
            CLS_ReportInfo oReport = bal.GetReport(reportName);
            if (oReport == null || oReport.Id <= 0)
                oReport = new CLS_ReportInfo();

            oReport.Name = reportName;
            oReport.Description = reportName;
            oReport.ReportType = CLS_ReportInfo.eReportType.crystal;
            oReport.SQLStatement = query;

            List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

            // None of these prompts sets Obligatorio, and even the start and end dates are
            // declared as TEXTO, so the procedure receives them as strings.
            CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
            param.FilterName = "@FHAINI";
            param.FilterPrompt = "FechaInicio";
            param.FieldType = "TEXTO";
            param.CompareOperator = "=";
            lsParams.Add(param);

            param = new CLS_ReportQuestionInfo();
            param.FilterName = "@FHAFIN";
            param.FilterPrompt = "FechaFin";
            param.FieldType = "TEXTO";
            param.CompareOperator = "=";
            lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@CampoFecha";
			param.FilterPrompt = "CampoFecha";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@RFCBusqueda";
			param.FilterPrompt = "RFC";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@UUIDBusqueda";
			param.FilterPrompt = "UUID";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@NumRegistroBusqueda";
			param.FilterPrompt = "NumRegistroBusqueda";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@Tipo";
			param.FilterPrompt = "TipoReporte";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@Usuario";
			param.FilterPrompt = "NombreUsuario";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@TIPOUUID";
			param.FilterPrompt = "TipoUUID";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@TIPOREGBUS";
			param.FilterPrompt = "TipoNumeroReferencia";
			param.FieldType = "TEXTO";
            param.CompareOperator = "=";
			lsParams.Add(param);

            if (oReport.ActualizarPorChk)
                idReport = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                idReport = oReport.Id;

            // The paper layout is uploaded as RPT_Paper14.rpt only when the definition is saved.
            if (oReport.ActualizarPorChk)
            {
                byte[] file = Resources.RPT_Paper14;

                CLS_FileAttach bal_FileDB = new CLS_FileAttach();
                CLS_FileAttachInfo oFile = bal_FileDB.GetFileAttach("dbCONF_REPORTES", idReport, false);
                if (oFile == null || oFile.Id <= 0)
                    oFile = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = idReport };

                oFile.ProgramSec = "dbCONF_REPORTES";
                oFile.IdSec = idReport;
                oFile.AttachDate = DateTime.Now;
                oFile.FileName = "RPT_Paper14.rpt";
                oFile.FileData = file;
                bal_FileDB.Save(oFile);
            }

            return idReport;
		}

		/// <summary>
		/// Installs or updates SP_Audi_ReportesPaper after substituting the SAT master, payment,
		/// B2B and SAP table names into its script.
		/// </summary>
		public void VerifyDefaultProceduresPaper()
		{
			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string DoctoRel_Table = tableProvider.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
			string Pago_Table = tableProvider.GetHeaderTableName("ComplementosPagosPagoSAT");
			string Satxml_Table = tableProvider.GetHeaderTableName("gMaestraSAT");
			string SAP_Table = tableProvider.GetHeaderTableName("MaestraSAP");		
			string B2B_Table = tableProvider.GetHeaderTableName("MaestraB2B");

			string query = "";
			// The generic "gMaestraSAT" token is replaced first. The later tokens must not occur
			// inside the resolved SAT table name, or they would be rewritten too.
			query = Resources.Get_ReportePaper.Replace("gMaestraSAT", Satxml_Table);
			query = query.Replace("DocRel", DoctoRel_Table);
			query = query.Replace("PagosPago", Pago_Table);		
			query = query.Replace("TEMP_B2BPaper", B2B_Table);
			query = query.Replace("TEMP_MaestraPaper", SAP_Table);

			// The existence check names the procedure that getCreateReportPaper executes, so
			// reruns alter it instead of failing on CREATE.
			if (this.verifyIfStoredExists("SP_Audi_ReportesPaper"))
				query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);
		}

        /// <summary>
        /// Installs or updates SP_Aud_PaperComparativo02 in the same way, with seven table
        /// substitutions that include contact, supplier catalogue and paper configuration tables.
        /// </summary>
        public void VerifyDefaultProcedurePaper02()
		{
			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string DoctoRel_Table = tableProvider.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
			string Pago_Table = tableProvider.GetHeaderTableName("ComplementosPagosPagoSAT");
			string Satxml_Table = tableProvider.GetHeaderTableName("gMaestraSAT");
			string SAP_Table = tableProvider.GetHeaderTableName("MaestraSAP");		
			string DirContacto_Table = tableProvider.GetHeaderTableName("PContacto");
			string CatProv_Table = tableProvider.GetHeaderTableName("PProveedor");
            string ConfigPaper_Table = tableProvider.GetHeaderTableName("Config_Paper");

			string query = "";
			// Replacements run in sequence on the growing result. Because "gMaestraSAT" is
			// replaced before "MaestraSAP", that later step can only match text still present
			// after the first one.
			query = Resources.Get_ReportePaper02.Replace("gMaestraSAT", Satxml_Table);
			query = query.Replace("DocRel", DoctoRel_Table);
			query = query.Replace("PagosPP", Pago_Table);
			query = query.Replace("MaestraSAP", SAP_Table);
			query = query.Replace("ConfigP", ConfigPaper_Table);
			query = query.Replace("DirCon", DirContacto_Table );
			query = query.Replace("CatProv", CatProv_Table );

			// As elsewhere, the check must use the exact procedure name the script creates.
			if (this.verifyIfStoredExists("SP_Aud_PaperComparativo02"))
				query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);
		}
		/// <summary>
		/// Installs or updates the truncate-table helper procedure whose name is held in
		/// TruncateTableSpName.
		/// </summary>
		public void VerifyTruncateTableSP()
		{
			string query = Resources.usp_TruncateTable;

			if (this.verifyIfStoredExists(TruncateTableSpName))
			{
				query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
			}

			SqlHelper.ExecuteNonQuery(query, this.ConnectionString);
		}

		/// <summary>
		/// Registers the payment-id correction process as a report entry. It stores the correction
		/// script as SQL with start and end date prompts and attaches no layout.
		/// </summary>
		public int GetOrCreateUpdatePaymentId()
		{
			int iId = 0;

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string query = Resources.scr_CorreccionPagosId;

			CLS_ReportBAL bal = new CLS_ReportBAL();
			// The name comes from UpdatePaymentIdReportName, so the lookup here and any lookup
			// elsewhere find the same record.
			string reportName = UpdatePaymentIdReportName;
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Proceso para corregir los Ids de Pagos.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;
			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			// Both dates use "=" and are required; the script receives them as @FHA_ALTA_INIPARAM
			// and @FHA_ALTA_FINPARAM.
			param.FilterName = "@FHA_ALTA_INIPARAM";
			param.FilterPrompt = "Fecha Inicial";
			param.FieldType = "FECHA";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@FHA_ALTA_FINPARAM";
			param.FilterPrompt = "Fecha Final";
			param.FieldType = "FECHA";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

			return iId;
		}

		/// <summary>
		/// Third audit report. It substitutes six table names, covering SAT and internal masters,
		/// receipts and vouchers, then stores the script with year, month, stamp-date switch and
		/// origin prompts.
		/// </summary>
		public int GetOrCreateReporteAuditoria3()
		{
			int iId = 0;

			CLS_MAESTRA tableProvider = new CLS_MAESTRA();
			string sSATXMLTablename = tableProvider.GetHeaderTableName("gMaestraSAT");
			string sNominaTablename = tableProvider.GetHeaderTableName("gMaestra");
            string sRecibosENC = tableProvider.GetHeaderTableName("gRecibos");
            string sRecibosSATENC = tableProvider.GetHeaderTableName("gRecibosSAT");
            string sComprobanteENC = tableProvider.GetHeaderTableName("gComprobanteENC");
            string sComprobanteSATENC = tableProvider.GetHeaderTableName("gComprobanteSATENC");
			// Each token is wrapped in @ on both sides, so "@gComprobanteENC@" cannot match inside
			// "@gComprobanteSATENC@" and "@gRecibos@" cannot match inside "@gRecibosSAT@". The
			// chained order is therefore free unless a resolved table name contains one of the
			// tokens.
			string query = Resources.scr_Auditar3.Replace("@gMaestraSAT@", sSATXMLTablename)
                .Replace("@gMaestra@", sNominaTablename)
                .Replace("@gComprobanteSATENC@", sComprobanteSATENC)
                .Replace("@gRecibosSAT@", sRecibosSATENC)
                .Replace("@gComprobanteENC@", sComprobanteENC)
                .Replace("@gRecibos@", sRecibosENC);

			CLS_ReportBAL bal = new CLS_ReportBAL();
			string reportName = "AuditaNet_Auditoria3";
			CLS_ReportInfo oReport = bal.GetReport(reportName);
			if (oReport == null || oReport.Id <= 0)
				oReport = new CLS_ReportInfo();

			oReport.Name = reportName;
			oReport.Description = "Reporte principal de auditoria de comprobantes 3.";
			oReport.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.crystal;
			oReport.SQLStatement = query;

			List<CLS_ReportQuestionInfo> lsParams = new List<CLS_ReportQuestionInfo>();

			// Same four prompts as the first audit report, so the same caller inputs work for
			// both.
			CLS_ReportQuestionInfo param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ANIO";
			param.FilterPrompt = "Año";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@MES";
			param.FilterPrompt = "Mes";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@PORFECHATIMBRADO";
			param.FilterPrompt = "Por Fecha de Timbrado";
			param.FieldType = "NUMERO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			param = new CLS_ReportQuestionInfo();
			param.FilterName = "@ORIGEN";
			param.FilterPrompt = "Origen";
			param.FieldType = "TEXTO";
			param.CompareOperator = "=";
			param.Obligatorio = true;
			lsParams.Add(param);

			if (oReport.ActualizarPorChk)
				iId = bal.Save(oReport, lsParams);

            if (oReport.Id > 0)
                iId = oReport.Id;

			return iId;
		}
    }
}
