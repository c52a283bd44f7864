using System;
using System.Collections;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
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
                int compra = ImportTests.Import("cfdi33_ingreso.xml").ID;
                CLS_Reports_BAL bal = new CLS_Reports_BAL();
                bal.VerifyDefaultProcedures();
                bal.VerifyDefaultProcedures();

                Assert.Equal(new[] { "CCC030303CC3 COMERCIAL EJEMPLO SA DE CV 1 3000 3480" },
                    Rows("EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE] @FechaInicial = '2016-01-01',@FechaFinal = '2019-12-31'", db.ConnectionString));
                Assert.Equal(new[] { "Traslado IVA 1600", "Retencion ISR 1000" },
                    Rows("EXEC [DBO].[SP_AUD_GETIMPUESTOSXCOMPROBANTE] @gMaestraId = " + compra, db.ConnectionString));
            }
        }

        [Fact]
        public void AnnualPaymentsReportTotalsAnImportedPaymentByMonth()
        {
            using (Database db = ImportTests.Install())
            {
                ImportTests.Import("cfdi33_pago.xml");
                new CLS_Reports_BAL().GetOrCreateResumenAnualPagos();

                DataTable report = SqlHelper.ExecuteDatatable(new CLS_ReportBAL().GetReport("AuditaNet_ResumenAnualPagos").SQLStatement, db.ConnectionString,
                    new Hashtable { { "@ANIO", 2019 }, { "@ORIGEN", "Clientes" }, { "@INICIALES", "ADM" }, { "@FECHAPAGO", "FechaPago" } });
                DataRow april = (DataRow)Assert.Single(report.Rows);
                Assert.Equal(new object[] { 4, 1, 5800.0 }, new object[] { Convert.ToInt32(april["Mes"]), Convert.ToInt32(april["Pagos"]), Convert.ToDouble(april["Monto"]) });
            }
        }
    }
}
