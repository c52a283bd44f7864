/*
 * Checks that the install's report definitions and OLAP cubes stay single when their creators run
 * twice. It also checks the prompts and layout files stored with them. Every count is read
 * straight from the system database through a shared helper. The report test calls twenty
 * get-or-create functions twice and compares the ids. The cube tests run each creator twice and
 * compare the stored layout with the bundled resource. The client/supplier test also runs the
 * cube's report and procedure against one imported invoice.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The install's report definitions and OLAP cubes, each registered once however often the install runs.</summary>
    [Collection("database")]
    public class ReportDefinitionsTests
    {
        /// <summary>
        /// Counts rows of a table, or of a table with a where clause, in the system database. The
        /// argument is pasted after "from", so it may carry a join or a filter.
        /// </summary>
        static int Count(string from)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from " + from, CONFIG.SystemConnectionString));
        }

        /// <summary>The cube's layout text, after the cube is created twice.</summary>
        static string CubeLayout(string name, Action create)
        {
            // Two calls in a row prove the creator finds the existing cube instead of adding a
            // second one.
            create();
            create();
            // Assert.Single fails if the name lookup returns zero cubes or several.
            CLS_OLAPCubeInfo cube = Assert.Single(new CLS_OLAPCube().FindBy(new CLS_OLAPCubeInfo { Name = name }));
            // Only one layout attachment may exist in total, so the second create must not attach
            // the layout again.
            Assert.Equal(1, Count("__CLS_FileAttachInfo where ProgramSec = 'OlapCubeLayout'"));
            Assert.True(cube.ReportSourceId > 0);
            // The layout is stored as bytes and decoded as UTF-8 so it can be compared with the
            // resource string.
            return Encoding.UTF8.GetString(new CLS_FileAttach().GetFileAttach("OlapCubeLayout", cube.Id, true).FileData);
        }

        [Fact]
        public void ReportsAreRegisteredOnceWithTheirPromptsAndLayouts()
        {
            using (ImportTests.Install())
            {
                CLS_Reports_BAL bal = new CLS_Reports_BAL();
                // Twenty report creators, each returning the id of its report.
                Func<int>[] reports = { bal.getOrCreateReportVentasCliente8020, bal.getOrCreateReportComprasProveedor8020, bal.getOrCreateReportVentasTotales,
                    bal.getOrCreateReportComprasTotales, bal.getOrCreateReportIngresosVsEgresos, bal.getOrCreateReportVentasProducto8020,
                    bal.getOrCreateReportComprasProducto8020, bal.getOrCreateReportProducts, bal.getOrCreateReportComparativoClient,
                    bal.getOrCreateReportComparativoSupplier, bal.getOrCreateReportProductsAnual, bal.GetOrCreateResumenAnual, bal.GetOrCreateResumenAnualPagos,
                    bal.GetOrCreateResumenMensual, bal.GetOrCreateResumenMensualCancelados, bal.GetOrCreateReporteAuditoria, bal.GetOrCreateReporteAuditoria2,
                    bal.GetOrCreateReporteAuditoria3, bal.GetOrCreateUpdatePaymentId, bal.getCreateReportPaper };

                int[] ids = reports.Select(report => report()).ToArray();

                // A second pass must return the same ids in the same order, which shows every
                // creator finds its report rather than inserting it again.
                Assert.Equal(ids, reports.Select(report => report()));
                // All twenty ids must be positive and distinct, so no two creators share a report.
                Assert.Equal(20, ids.Distinct().Count(id => id > 0));
                Assert.Equal(20, Count("__CLS_ReportInfo"));
                // The twenty reports carry 63 prompts in total and 11 layout attachments. These
                // counts stay fixed only if nothing is duplicated.
                Assert.Equal(63, Count("__CLS_ReportQuestionInfo"));
                Assert.Equal(11, Count("__CLS_FileAttachInfo where ProgramSec = 'dbCONF_REPORTES'"));
            }
        }

        [Fact]
        public void ProductsCubeIsCreatedOnceWithItsLayout()
        {
            using (ImportTests.Install())
            {
                CLS_Reports_BAL bal = new CLS_Reports_BAL();

                Assert.Equal(Resources.CuboProductos, CubeLayout("ResumenAnualProductos", bal.CreateProductsCube));
                // Creating the products cube also registers its source report exactly once.
                Assert.Equal(1, Count("__CLS_ReportInfo where Name = 'GetProductosAnual'"));
            }
        }

        [Fact]
        public void ClientSupplierCubeIsCreatedOnceWithItsReportAndProcedure()
        {
            using (ImportTests.Install())
            {
                CLS_gMaestraSAT_BAL bal = new CLS_gMaestraSAT_BAL();

                // The invoice is imported first so the cube's report has a sale to total.
                ImportTests.Import("cfdi32_ingreso.xml");
                Assert.Equal(Resources.OlapCube20150804171813, CubeLayout("ResumenAnualClientSupplier", bal.CreateClientSupplierCube));
                // Runs the report's stored SQL for year 2016 with an empty origin. The first row
                // is the imported sale, totalled under its month label.
                DataRow sale = SqlHelper.ExecuteDatatable(new CLS_ReportBAL().GetReport("GetResumenClientSuplier").SQLStatement, CONFIG.SystemConnectionString,
                    new Hashtable { { "@ANIO", 2016 }, { "@ORIGEN", "" } }).Rows[0];
                // TOTAL is converted to double so the check does not depend on the numeric type
                // the database returns.
                Assert.Equal(new object[] { "11_NOVIEMBRE", 3480.0 }, new object[] { sale["MES"], Convert.ToDouble(sale["TOTAL"]) });
                // Both calls must succeed. The second one must not fail because the procedure
                // already exists.
                Assert.True(bal.getClientSupplierResume() && bal.getClientSupplierResume());
                Assert.Equal(1, Count("__procedures where name = 'AUDITANET_GET_CLIENTSUPPLIER_RESUME'"));
                // The report carries exactly two prompts after all the repeated calls.
                Assert.Equal(2, Count("__CLS_ReportQuestionInfo q join __CLS_ReportInfo r on r.Id = q.ReportId where r.Name = 'GetResumenClientSuplier'"));
            }
        }
    }
}
