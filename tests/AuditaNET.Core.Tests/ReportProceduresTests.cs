/*
 * Checks the report stored procedures and report SQL against imported vouchers. Each test installs
 * the database, imports sample CFDI files, creates the procedure or report, then runs it with
 * fixed parameters. The results are compared as flattened text or single rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Business;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class ReportProceduresTests
    {
        static string[] Rows(string sql, string connection)
        {
            return SqlHelper.ExecuteDatatable(sql, connection).Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", r.ItemArray.Select(v => v is string ? v : Convert.ToDouble(v)))).ToArray();
        }

        [Fact]
        public void ReportProceduresInstallTwiceAndRunOverTheImportedVouchers()
        {
            using (Database db = ImportTests.Install())
            {
                foreach (string file in new[] { "cfdi32_ingreso.xml", "cfdi33_nomina.xml", "cfdi33_pago.xml" })
                    ImportTests.Import(file);
                // Only this import's voucher id is kept, because the tax procedure below is
                // queried for this voucher alone.
                int compra = ImportTests.Import("cfdi33_ingreso.xml").ID;
                CLS_Reports_BAL bal = new CLS_Reports_BAL();
                bal.VerifyDefaultProcedures();
                // Running the verification twice shows that creating the procedures again does not
                // fail or duplicate them.
                bal.VerifyDefaultProcedures();

                // Over 2016–2019, one client row is expected: RFC, name, 1 voucher, 3000 and 3480.
                Assert.Equal(new[] { "CCC030303CC3 COMERCIAL EJEMPLO SA DE CV 1 3000 3480" },
                    Rows("EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE] @FechaInicial = '2016-01-01',@FechaFinal = '2019-12-31'", db.ConnectionString));
                // The tax procedure lists the voucher's transferred IVA and withheld ISR, in that
                // order.
                Assert.Equal(new[] { "Traslado IVA 1600", "Retencion ISR 1000" },
                    Rows("EXEC [DBO].[SP_AUD_GETIMPUESTOSXCOMPROBANTE] @gMaestraId = " + compra, db.ConnectionString));
            }
        }

        [Fact]
        public void PayrollAuditFindsAnImportedReceiptMissingFromTheSystem()
        {
            using (Database db = ImportTests.Install())
            {
                // Installs the master, voucher and receipt books so the audit query has tables to
                // compare against.
                db.Install(new CLS_gMaestraBAL().GetBookStructure("AuditaNET"), new CLS_ComprobanteBAL().GetBookStructure("AuditaNET"), new CLS_ReciboBAL().GetBookStructure("AuditaNET"));
                ImportTests.Import("cfdi33_nomina.xml");
                new CLS_Reports_BAL().GetOrCreateReporteAuditoria3();

                // Audits January 2019 by issue date rather than stamp date, for the
                // payroll-receipt origin.
                DataTable audit = SqlHelper.ExecuteDatatable(new CLS_ReportBAL().GetReport("AuditaNet_Auditoria3").SQLStatement, db.ConnectionString,
                    new Hashtable { { "@ANIO", 2019 }, { "@MES", 1 }, { "@PORFECHATIMBRADO", 0 }, { "@ORIGEN", "Recibos de Nómina" } });
                DataRow receipt = (DataRow)Assert.Single(audit.Rows);
                // The imported receipt is not in the system's own receipts, so its single row is
                // marked as not registered.
                Assert.Equal(new object[] { "0042", "No registrado" }, new[] { receipt["NumEmpleadoSAT"], receipt["Estatus"] });
            }
        }

        [Fact]
        public void AnnualPaymentsReportTotalsAnImportedPaymentByMonth()
        {
            using (Database db = ImportTests.Install())
            {
                ImportTests.Import("cfdi33_pago.xml");
                new CLS_Reports_BAL().GetOrCreateResumenAnualPagos();

                // Parameters select year 2019, customer payments, user initials ADM, and grouping
                // by payment date.
                DataTable report = SqlHelper.ExecuteDatatable(new CLS_ReportBAL().GetReport("AuditaNet_ResumenAnualPagos").SQLStatement, db.ConnectionString,
                    new Hashtable { { "@ANIO", 2019 }, { "@ORIGEN", "Clientes" }, { "@INICIALES", "ADM" }, { "@FECHAPAGO", "FechaPago" } });
                DataRow april = (DataRow)Assert.Single(report.Rows);
                // The one payment falls in April (month 4): one payment totalling 5800.
                Assert.Equal(new object[] { 4, 1, 5800.0 }, new object[] { Convert.ToInt32(april["Mes"]), Convert.ToInt32(april["Pagos"]), Convert.ToDouble(april["Monto"]) });
            }
        }
    }
}
