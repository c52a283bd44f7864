/*
 * Tests the Paper register, its import log and its outbox on a database built by the plug-in's own
 * install routine. Installed runs that install through InstallTests.InFolder and then the test
 * body. Save inserts one register row with a fixed vendor RFC and a registration date counted in
 * days from 1 March 2024. Lines flattens chosen columns into space-joined strings, so whole result
 * sets compare as string arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The Paper register, its import log and its outbox, on a database after the plug-in's install.</summary>
    [Collection("database")]
    public class PaperTests
    {
        static void Installed(Action test)
        {
            // The book structures are created first; the test body runs only after the install
            // returns.
            InstallTests.InFolder(folder => { new ChkAuditaNET().ExecuteAssemblyBookStructure(); test(); });
        }

        static int Save(CLS_Paper_DAL dal, string code, string type, decimal total, string registro, int day)
        {
            // The UUID comes from the SAP number: registro 5100000001 gives UUID-5100000001, which
            // VerificarUUID finds later. Day 14 gives a registration date of 15 March 2024.
            return dal.Insert(new CLS_Paper_Info { DocumentCode = code, CfdiDocumentType = type, CfdiMontoTotal = total, CfdiNumRegistroSAP = registro,
                CfdiUUID = "UUID-" + registro, VendorRFC = "GOMA800101AB1", CfdiFechaRegistroSAP = new DateTime(2024, 3, 1).AddDays(day), ProfitCenter = "", InvoiceDocNum = "" });
        }

        static string[] Lines(DataTable table, params string[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Select(c => r[c] is string ? r[c] : Convert.ToDouble(r[c])))).ToArray();
        }

        [Fact]
        public void RegisterRowIsInsertedReadUpdatedFoundAndDeleted()
        {
            Installed(() =>
            {
                CLS_Paper_DAL dal = new CLS_Paper_DAL();
                CLS_Paper_Info info = dal.GetEntityObject(Save(dal, "AP", "RE", 1500.50m, "5100000001", 14));
                info.VendorName = "ANA GÓMEZ";
                Assert.Equal(1, dal.Update(info));

                info = dal.GetEntityObject(info.Id);
                Assert.Equal(new object[] { "ANA GÓMEZ", 1500.50m, new DateTime(2024, 3, 15) }, new object[] { info.VendorName, info.CfdiMontoTotal, info.CfdiFechaRegistroSAP });
                // Both VerificarUUID overloads return the matching row id. The second one matches
                // by SAP number and document code and returns 0 for an unknown SAP number.
                Assert.Equal(info.Id, dal.VerificarUUID("AP", "UUID-5100000001", "", 1500.50m, 0m));
                Assert.Equal(info.Id, dal.VerificarUUID("5100000001", "AP"));
                Assert.Equal(0, dal.VerificarUUID("5100000002", "AP"));
                Assert.Equal(1, dal.Delete(info.Id));
                // After the delete, GetEntityObject returns null rather than throwing.
                Assert.Null(dal.GetEntityObject(info.Id));
            });
        }

        [Fact]
        public void DocumentCodeRowsInADateRangeNegateCreditAndDebitNotes()
        {
            Installed(() =>
            {
                CLS_Paper_DAL dal = new CLS_Paper_DAL();
                Save(dal, "ZR", "KG", 100, "1", 4);
                Save(dal, "ZR", "DG", 200, "2", 5);
                Save(dal, "ZR", "RE", 300, "3", 6);
                Save(dal, "ZR", "KG", 400, "4", 60);
                Save(dal, "AP", "KG", 500, "5", 4);

                // Only ZR rows dated 2 to 30 March are kept. Day 60 lands on 30 April, and the AP
                // row has another code. KG and DG rows come back negated (100 becomes -100), while
                // RE keeps its sign, and the vendor RFC is returned in an RFC column.
                Assert.Equal(new[] { "1 GOMA800101AB1 -100", "2 GOMA800101AB1 -200", "3 GOMA800101AB1 300" },
                    Lines(dal.GetSAPbyIntervalosDocumentCode("2024-03-02", "2024-03-30", "ZR"), "CfdiNumRegistroSAP", "RFC", "CfdiMontoTotal"));
            });
        }

        [Fact]
        public void ImportLogKeepsTheLinesOfItsFile()
        {
            Installed(() =>
            {
                CLS_BitacoraPaper_DAL dal = new CLS_BitacoraPaper_DAL();
                int id = dal.Insert(new CLS_BitacoraPaper_Info { FileName = "pagos.xlsx", FechaImportacion = DateTime.Now, UsuarioPaper = "ADMIN", Procesado = true,
                    Detalles = new List<CLS_BitacoraPaperDet_Info> {
                        new CLS_BitacoraPaperDet_Info { Linea = 1, Origen = "AP", CfdiUUID = "U1", Importado = true, ErrorPaper = "", CFDINumRegistroSAP = "51" },
                        new CLS_BitacoraPaperDet_Info { Linea = 2, Origen = "AR", CfdiUUID = "U2", ErrorPaper = "UUID duplicado", CFDINumRegistroSAP = "52" } } });

                // ValidarArchivo finds an earlier log by file name and returns its id, or 0 for a
                // file never logged.
                Assert.Equal(id, dal.ValidarArchivo("pagos.xlsx"));
                Assert.Equal(0, dal.ValidarArchivo("otro.xlsx"));
                Assert.Equal(new[] { "1 AP U1 1  51", "2 AR U2 0 UUID duplicado 52" },
                    Lines(dal.CargarBitacora("pagos.xlsx"), "Linea", "DocumentCode", "UUID", "Importado", "Error", "CfdiNumRegistroSAP"));
                Assert.Equal(new[] { "U1", "U2" }, dal.GetEntityObject(id).Detalles.Select(d => d.CfdiUUID));

                CLS_BitacoraPaper_Info log = dal.GetEntityObject(id);
                log.Detalles[1].Importado = true;
                // Update writes the detail lines as well as the header, so the change to the
                // second line survives a fresh read.
                Assert.Equal(1, dal.Update(log));
                Assert.Equal(new[] { true, true }, dal.GetEntityObject(id).Detalles.Select(d => d.Importado));
            });
        }

        [Fact]
        public void RelatedDocumentsGoBackUnderTheirOwnPaymentOfAFileImportedAlone()
        {
            // Two payments with the SPEI fields, and one payment without them (its CadPago absent).
            foreach (var (file, expected) in new[] { ("cfdi33_pagos2.xml", new[] { "310 5800.00", "311 2320.00" }), ("cfdi33_pago.xml", new[] { "310 5800.00" }) })
            {
                // Each file gets its own database. All related documents are detached by setting
                // OperacionIdSAT to 0, and CorregirDocumentosRelacionados must reattach each one
                // under its own payment; for example, folio 311 goes back under the 2320.00
                // payment.
                using (Database db = ImportTests.Install())
                {
                    ImportTests.Import(file);
                    SqlHelper.ExecuteNonQuery("update ComplementosPagosDoctoRelacionadoSAT set OperacionIdSAT = 0", db.ConnectionString);

                    Assert.Equal(1, new CLS_Paper_DAL().CorregirDocumentosRelacionados(DateTime.Now.Year, DateTime.Now.Month));
                    // The left join with coalesce prints a dash for any document still without a
                    // payment, so a failed reattachment shows up as "-" in the text.
                    Assert.Equal(expected, Lines(SqlHelper.ExecuteDatatable("select d.FolioSAT || ' ' || coalesce(p.MontoSAT, '-') as Docto from ComplementosPagosDoctoRelacionadoSAT d" +
                        " left join ComplementosPagosPagoSAT p on p.NUM_DOC = d.OperacionIdSAT order by d.FolioSAT", db.ConnectionString), "Docto"));
                }
            }
        }

        [Fact]
        public void OutboxMessageIsSavedListedAndRemoved()
        {
            Installed(() =>
            {
                CLS_OutBoxPaper_BAL bal = new CLS_OutBoxPaper_BAL();
                int id = bal.Save(new CLS_OutBoxPaper_Info { Remitente = "paper@empresa.mx", Destinatario = "ana@proveedor.mx", Asunto = "Pago aplicado", FechaEnvio = DateTime.Now, EstatusEnvio = true });

                // The outbox lists exactly one row with the saved subject, and Eliminar by that id
                // empties it again.
                Assert.Equal("Pago aplicado", ((DataRow)Assert.Single(bal.CargarBandeja().Rows))["Asunto"]);
                Assert.Equal(1, bal.Eliminar(id));
                Assert.Empty(bal.CargarBandeja().Rows);
            });
        }

        [Fact]
        public void PaperReportReturnsTheRegisterRowsThroughItsProcedure()
        {
            Installed(() =>
            {
                CLS_Paper_DAL dal = new CLS_Paper_DAL();
                Save(dal, "AP", "RE", 100, "1", 4);
                Save(dal, "AP", "RE", 200, "2", 60);
                Save(dal, "AR", "RE", 300, "3", 4);

                // The report runs through its stored procedure. Filtered on the registration date
                // column, 2 to 30 March and code AP, only the first row qualifies: the second AP
                // row is dated 30 April and the third is AR.
                Assert.Equal(new[] { "AP UUID-1 100" },
                    Lines(dal.ReportePaper("CfdiFechaRegistroSAP", "2024-03-02", "2024-03-30", "", "", "", "AP"), "DocumentCode", "CfdiUUID", "CfdiMontoTotal"));
            });
        }
    }
}
