/*
 * Tests a SAT download run end to end. It inserts a run row and reads it back, marks its search
 * finished with a trimmed comment, updates per-UUID status text, and marks imported vouchers as
 * cancelled. The process data layer's static methods run on the global connections, while the
 * register and CFDI queries use instance objects. Cancellation status is set for a whole table at
 * once: either every row changes or none does.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>A SAT download run: its row, its status changes (each in one transaction) and the cancellations it finds.</summary>
    [Collection("database")]
    public class SATProcessTests
    {
        [Fact]
        public void RunReadsBackAndItsSearchAndImportStatusAreWritten()
        {
            using (Database db = new Database())
            {
                new CLS_SATProcess_BAL().CreateTablesSATProcess();
                DateTime start = new DateTime(2025, 1, 5, 9, 5, 0);
                // InitialDate must come back equal to the inserted value, including its time of
                // day.
                int id = CLS_SATProcess_DAL.InsertProcess(new CLS_SATProcess_Info { ProcessUser = "ADM", InitialDate = start, FinalDate = start, StartOn = start, EndOn = start });
                Assert.Equal(start, CLS_SATProcess_DAL.GetEntiyObject(id).InitialDate);

                // A 150-character comment is cut to 97 characters plus three dots, so the stored
                // text is exactly 100 characters long.
                Assert.True(CLS_SATProcess_DAL.SetFinishSearchToProcces(id, new string('x', 150)));
                Assert.True(CLS_SATProcess_DAL.GetEntiyObject(id).SearchFinished);
                Assert.Equal(new string('x', 97) + "...", CLS_SATProcess_DAL.GetCommentsProcess(id));

                SqlHelper.ExecuteNonQuery("insert into SATProcessCFDI (SessionId, UUID, CFDIType, Downloaded, Imported, URL) values (" + id + ", 'A', 0, 1, 0, 'Descargado:OK'), (" + id + ", 'B', 0, 1, 0, 'Descargado:OK')", db.ConnectionString);
                // Status for UUID A is appended to its URL text after a pipe, and B is left as it
                // was. The group_concat query, ordered by UUID, shows A's combined text first.
                Assert.True(new CLS_SATProcess_DAL().SetCFDIStatusByUUIDs(id, "A", true, null));
                Assert.Equal("Descargado:OK|Importado:OK Descargado:OK", SqlHelper.ExecuteScalar("select group_concat(URL, ' ') from (select URL from SATProcessCFDI order by UUID)", db.ConnectionString));

                // The bulk loads need SQL Server, which does not answer here: the failure reaches the caller.
                CONFIG.CONN_STRING_BOOK = db.ConnectionString + ";Connect Timeout=1";
                // Each loader gets an empty table, so the exception comes from the connection, not
                // from row data.
                Assert.ThrowsAny<Exception>(() => CLS_SATProcess_DAL.InsertCFDI(new DataTable()));
                Assert.ThrowsAny<Exception>(() => CLS_SATProcess_DAL.InsertCANC(new DataTable()));
            }
        }

        [Fact]
        public void CancellationsAreMarkedAllOrNoneAndFoundUpToTheLastDayOfTheRange()
        {
            using (Database db = ImportTests.Install())
            {
                string invoice = ImportTests.Import("cfdi33_ingreso.xml").uuid, creditNote = ImportTests.Import("cfdi33_egreso.xml").uuid;
                DataTable cancelled = new DataTable();
                cancelled.Columns.Add("UUID");
                cancelled.Columns.Add("FechaCancelacion", typeof(DateTime));
                cancelled.Rows.Add(creditNote, new DateTime(2019, 4, 2));
                cancelled.Rows.Add(invoice, new DateTime(2019, 4, 2));
                CLS_RegistroComprobantesDescargados_DAL register = new CLS_RegistroComprobantesDescargados_DAL();

                // The unique index makes the second cancelled row collide with the first, so
                // SetStatusByUUID fails. The first row's change must roll back too, leaving no
                // cancellations in March.
                SqlHelper.ExecuteNonQuery("create unique index OneCancelled on gMaestraSAT (InformacionSAT)", db.ConnectionString);
                Assert.False(CLS_SATProcess_DAL.SetStatusByUUID(cancelled));
                Assert.Equal(0, register.GetCancelledResults(new DateTime(2019, 3, 1), new DateTime(2019, 3, 31), null).Rows.Count);

                SqlHelper.ExecuteNonQuery("drop index OneCancelled", db.ConnectionString);
                // Without the index both vouchers are marked. A range starting 11 March then keeps
                // only the credit note, so the invoice's date falls before that day.
                Assert.True(CLS_SATProcess_DAL.SetStatusByUUID(cancelled));
                Assert.Equal(2, register.GetCancelledResults(new DateTime(2019, 3, 1), new DateTime(2019, 3, 31), null).Rows.Count);
                Assert.Equal(creditNote, ((DataRow)Assert.Single(register.GetCancelledResults(new DateTime(2019, 3, 11), new DateTime(2019, 3, 31), null).Rows))["UUID"]);

                // A register made before the platform's connection is set, then given its own.
                CONFIG.SystemConnectionString = string.Empty;
                // A register built while the global connection is empty gets its connection
                // through the ConnectionString property, and the same statement restores the
                // global.
                register = new CLS_RegistroComprobantesDescargados_DAL();
                CONFIG.SystemConnectionString = register.ConnectionString = db.ConnectionString;
                Assert.Equal(2, register.GetCancelledResults(new DateTime(2019, 3, 1), new DateTime(2019, 3, 31), null).Rows.Count);
                // The start carries a time and the end is midnight of the same day, yet the credit
                // note is still returned, so the range reaches through its last day.
                Assert.Equal(creditNote, ((DataRow)Assert.Single(new CLS_SATProcess_DAL().GetCFDIsInserted(new DateTime(2019, 3, 31, 9, 5, 0), new DateTime(2019, 3, 31), false).Rows))[0]);
            }
        }
    }
}
