/*
 * Checks how results of a SAT download run are saved, counted and displayed. The tests cover the
 * saved process record, the counts of found, downloaded, imported and cancelled vouchers, the
 * result mail template, the default read-only subset with its two buttons, and the SAT process
 * tables. Every creator is run twice to show it finds what already exists.
 */
using System;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.Stubs;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class ResultSATProcessTests
    {
        [Fact]
        public void ResultIsSavedFromTheRunAndItsAmountsAreCounted()
        {
            using (Database db = new Database())
            {
                CLS_ResultSATProcess_BAL bal = new CLS_ResultSATProcess_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                // The process tables must exist before the result is saved and the voucher rows
                // are inserted.
                new CLS_SATProcess_BAL().CreateTablesSATProcess();
                // Saves the result from the run's settings under session 12. SaveReceived is left
                // unset, so it is expected to come back false.
                CLS_ResultSATProcess_BAL.SaveFomSATProcess(new CLS_SATProcess_Info { Id = 12, ProcessUser = "ADM", InitialDate = new DateTime(2024, 3, 1),
                    FinalDate = new DateTime(2024, 3, 31), SaveInvoice = true, Complement = "Pagos", Comments = "ok", RetryImport = 2 });
                // Three vouchers belong to session 12 (A, B, C) and one to session 13. The session
                // 13 row must not affect the counts for 12.
                SqlHelper.ExecuteNonQuery("insert into SATProcessCFDI (SessionId, UUID, CFDIType, Cancelled, Downloaded, Imported) values (12, 'A', 0, 0, 1, 1), (12, 'B', 1, 1, 1, 0), (12, 'C', 0, 0, 0, 0), (13, 'D', 0, 1, 1, 1)", db.ConnectionString);
                // For session 12, the counts are found 3 (A, B, C), downloaded 2 (A, B) and
                // imported 1 (A). B is the only cancelled one and has CFDIType 1, so it counts as
                // received. No type-0 voucher is cancelled, so issued cancellations are 0.
                CLS_ResultSATProcess_BAL.UpdateAmounts(12);

                var result = bal.GetEntityObjectBySessionId(12);
                // EndOn was never set, so it reads back as DateTime.MinValue.
                Assert.Equal(new object[] { "ADM", new DateTime(2024, 3, 1), true, false, "Pagos", "ok", 2, DateTime.MinValue },
                    new object[] { result.ProcessUser, result.InitialDate, result.SaveInvoice, result.SaveReceived, result.Complement, result.Comments, result.RetryImport, result.EndOn });
                Assert.Equal(new[] { 3, 2, 1, 0, 1 }, new[] { result.AmountFind, result.AmountDownload, result.AmountImport, result.CancIssued, result.CancReceived });
                // Session 13 has voucher rows but no saved result, so the lookup returns null.
                Assert.Null(bal.GetEntityObjectBySessionId(13));
            }
        }

        [Fact]
        public void MailTemplateIsCreatedOnce()
        {
            using (Database db = new Database())
            {
                CLS_ResultSATProcess_BAL bal = new CLS_ResultSATProcess_BAL();
                bal.CreateMailTemplate();
                bal.CreateMailTemplate();
                // The template is found by name. Exactly one must exist after two creates, and its
                // body must equal the generated result body.
                var templates = Catalogue.FindAll<CLS_EmailTemplateInfo>("Name", "ResultSATProcessTemplate");
                Assert.Single(templates);
                Assert.Equal(bal.GetEmailBodyResult01(), templates[0].Body);
            }
        }

        [Fact]
        public void DefaultSubsetIsCreatedOnceWithItsButtons()
        {
            using (Database db = new Database())
            {
                CLS_ResultSATProcess_BAL bal = new CLS_ResultSATProcess_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                var created = bal.GetOrCreateDefaultSubset();
                // The second call must return the subset made by the first, not a new one.
                var found = bal.GetOrCreateDefaultSubset();

                Assert.Equal(created.Id, found.Id);
                // The subset reads from the ResultSATProcessENC book and is read-only.
                Assert.Equal(new CLS_Book().GetId("ResultSATProcessENC"), found.SourceId);
                Assert.True(found.ReadOnly);
                // The buttons pass user, password, a command code and the document number. One
                // opens the summary and one retries the import.
                Assert.Equal(new[] { "Ver resumen|&USR &PWD ANBZ &NUM_DOC", "Recuperar Importación|&USR &PWD ANCF &NUM_DOC" },
                    found.Processes.Select(p => p.ProcessName + "|" + p.Parameters));
            }
        }

        [Fact]
        public void SATProcessTablesAreCreatedOnce()
        {
            using (Database db = new Database())
            {
                CLS_SATProcess_BAL bal = new CLS_SATProcess_BAL();
                bal.CreateTablesSATProcess();
                // A second call must not fail on tables that already exist.
                bal.CreateTablesSATProcess();

                // Column names are sorted so the comparison ignores column order.
                Func<string, string[]> columns = table => SqlHelper.ExecuteDatatable("select * from " + table, db.ConnectionString).Columns.Cast<DataColumn>().Select(c => c.ColumnName).OrderBy(c => c).ToArray();
                // The SATProcess table has one column per property of the info type, with Id
                // stored as ProcessId.
                Assert.Equal(typeof(CLS_SATProcess_Info).GetProperties().Select(p => p.Name == "Id" ? "ProcessId" : p.Name).OrderBy(c => c), columns("SATProcess"));
                Assert.Equal(new[] { "Cancelled", "CFDIType", "Downloaded", "Imported", "SessionId", "URL", "UUID" }, columns("SATProcessCFDI"));
                Assert.Equal(new[] { "FechaCancelacion", "SessionId", "UUID" }, columns("SATProcessCANC"));
                // The first insert into a fresh table gets identity 1, so ProcessId is an
                // auto-numbered key.
                Assert.Equal(1, SqlHelper.ExecuteScalar("insert into SATProcess (ProcessUser) values ('ADM'); select ProcessId from SATProcess where ProcessId = @@identity", db.ConnectionString));
            }
        }
    }
}
