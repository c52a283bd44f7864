/*
 * Checks the workers' setup and reports. Running the integrador, subset and button creation twice
 * must leave one of each. The worker-list and payroll-by-worker reports must return the imported
 * payroll receipt. All checks read the system database directly with SQL scalar queries.
 */
using System.Collections;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Nomina;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The workers' integrador with its subsets, buttons and reports, as the install sets them up.</summary>
    [Collection("database")]
    public class TrabajadoresTests
    {
        /// <summary>
        /// Runs a scalar query on the system database and returns the result as text, so counts
        /// compare as strings such as "2".
        /// </summary>
        static string Scalar(string sql) { return SqlHelper.ExecuteScalar(sql, CONFIG.SystemConnectionString).ToString(); }

        [Fact]
        public void InstallTwiceCreatesTheIntegradorSubsetsAndButtonsOnce()
        {
            using (Database db = ImportTests.Install())
            {
                // The workers' book is installed under its BAL's name with no extra structure. The
                // subsets and integrador below are built on it.
                db.Install(new CLS_BookStructure("AuditaNET", new CLS_BookInfo { Name = CLS_Trabajadores_BAL.BookName }, "", null));
                int[] ids = new int[2];
                // Two full passes. Every step must find what the first pass created instead of
                // adding it again.
                for (int i = 0; i < 2; i++)
                {
                    CLS_EmployeeSAT_BAL employee = new CLS_EmployeeSAT_BAL();
                    employee.addButontoSubset(employee.GetOrCreateDefaultSubsetNominaXTrabajador().Id);
                    ids[i] = employee.GetOrCreateDefaultIntegrador().Id;
                    employee.AddButtonNominaToSubset(new CLS_SubSet().GetSubSetConfiguration("eTRABAJADORES").Id);
                    employee.AddButtonEmployeeToIntegrador(ids[i]);
                }

                // Both passes return the same integrador, and it is the one registered under the
                // default code.
                Assert.Equal(ids[0], ids[1]);
                Assert.Equal(ids[0], new CLS_IntegradorConfigBAL().GetEntityObject(CLS_Trabajadores_BAL.m_DefaultIntegradorCode).Id);
                // Exactly one subset, titled Trabajadores, is linked to the integrador.
                Assert.Equal("Trabajadores", Scalar("select group_concat(s.Title) from __CLS_SubConjuntosIntegradorInfo l join __CLS_SubsetInfo s on s.Id = l.SubconjuntoId where l.IntegradorId = " + ids[0]));
                Assert.Equal("2", Scalar("select count(*) from __CLS_SubsetInfo"));
                // After both passes there are two subsets and three buttons in total.
                Assert.Equal("3", Scalar("select count(*) from __CLS_ButtonInfo"));
                // The names are sorted in a subquery before group_concat, so the joined list has a
                // fixed order.
                Assert.Equal("FormatoReciboNominaSAT,GetAllEmployees,GetNominaXTrabajador", Scalar("select group_concat(Name) from (select Name from __CLS_ReportInfo order by Name)"));
            }
        }

        [Fact]
        public void ReportsListTheWorkerAndHisPayroll()
        {
            using (ImportTests.Install())
            {
                ImportTests.Import("cfdi33_nomina.xml");
                CLS_Trabajadores_BAL bal = new CLS_Trabajadores_BAL();
                bal.getorCreateReportTrabajador();
                // The payroll report is created with this RFC as its prompt's default value.
                int nomina = bal.getorCreateReportNominaXTrabajador("PEGJ850315AB1");

                CLS_ReportBAL reports = new CLS_ReportBAL();
                DataRow worker = SqlHelper.ExecuteDatatable(reports.GetReport("GetAllEmployees").SQLStatement, CONFIG.SystemConnectionString).Rows[0];
                // The worker's row shows RFC, employee number and one receipt, from the imported
                // payroll voucher.
                Assert.Equal("PEGJ850315AB1 0042 1", string.Join(" ", worker["RFC"], worker["NumEmpleado"], worker["Recibos"]));
                Assert.Equal("@RFC PEGJ850315AB1", Scalar("select FilterName || ' ' || DefaultValue from __CLS_ReportQuestionInfo where ReportId = " + nomina));
                DataTable payroll = SqlHelper.ExecuteDatatable(reports.GetReport("GetNominaXTrabajador").SQLStatement, CONFIG.SystemConnectionString, new Hashtable { { "@RFC", "PEGJ850315AB1" } });
                // The payroll report for that RFC returns one row, with the same ID as the worker
                // row.
                Assert.Equal(worker["ID"], ((DataRow)Assert.Single(payroll.Rows))["ID"]);
                Assert.Equal("B2D8F4A6-5E3C-4D1B-9A7F-6E5D4C3B2A05", payroll.Rows[0]["UUID"]);
            }
        }
    }
}
