/*
 * Checks save, read and delete operations on several small books. Each test installs only the book
 * it uses in a fresh database, writes a few rows and reads them back. The books covered are
 * transferred taxes, invoice series, the temporary FIEL record, the download register, user
 * branches, and cancelled vouchers filtered by a UUID list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Restricciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class SimpleBooksTests
    {
        [Fact]
        public void TransferredTaxIsSavedReadAndDeletedWithItsVoucher()
        {
            using (Database db = new Database())
            {
                CLS_ImpuestosTrasladosBAL bal = new CLS_ImpuestosTrasladosBAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                // The first save's returned id is kept to read and delete this tax.
                int id = bal.Save(new CLS_ImpuestosTrasladosInfo { IdComprobante = 7, impuesto = "IVA", tasa = 0.16f, importe = 160, tipoFactor = "Tasa" });
                // A second tax on another voucher, with no factor type, must survive the delete of
                // voucher 7.
                bal.Save(new CLS_ImpuestosTrasladosInfo { IdComprobante = 8, impuesto = "IEPS", tasa = 0.08f, importe = 8 });

                var tax = bal.GetEntityObject(id);
                // tasa is a float and importe comes back as a float, so the expected values are
                // 0.16f and 160f.
                Assert.Equal(new object[] { 7, "IVA", 0.16f, 160f, "Tasa" }, new object[] { tax.IdComprobante, tax.impuesto, tax.tasa, tax.importe, tax.tipoFactor });
                // Deleting by voucher 7 reports one row removed.
                Assert.Equal(1, bal.DeleteAllFromComprobante(7));
                Assert.Null(bal.GetEntityObject(id));
                // The voucher 8 tax was saved right after, so it is read at id + 1 and must still
                // exist.
                Assert.NotNull(bal.GetEntityObject(id + 1));
            }
        }

        [Fact]
        public void SeriesOfTheBookAreListed()
        {
            using (Database db = new Database())
            {
                CLS_SerieBAL bal = new CLS_SerieBAL();
                db.Install(bal.GetSeriesBookStructure("AuditaNET"));
                // Each series gets a header row and one detail row of approval data, both written
                // through the generic book insert.
                foreach (string serie in new[] { "A", "B" })
                    Functions.InsertinBook("Aud_Series", new List<CLS_FieldValues> {
                        new CLS_FieldValues("RFC", "AAA010101AAA", ModEnums.FieldType.FftString),
                        new CLS_FieldValues("Series", serie, ModEnums.FieldType.FftString),
                        new CLS_FieldValues("NextFolio", "15", ModEnums.FieldType.FftNumeric),
                        new CLS_FieldValues("Active", "1", ModEnums.FieldType.FftNumeric) }, new List<List<CLS_FieldValues>> { new List<CLS_FieldValues> {
                        // Series A and B get different approval numbers, so the check can tell
                        // which one it read.
                        new CLS_FieldValues("ApprovalNumber", serie == "A" ? "1234" : "5678", ModEnums.FieldType.FftNumeric),
                        new CLS_FieldValues("ApprovalYear", "2011", ModEnums.FieldType.FftNumeric),
                        new CLS_FieldValues("FirstFolio", "1", ModEnums.FieldType.FftNumeric),
                        new CLS_FieldValues("LastFolio", "500", ModEnums.FieldType.FftNumeric) } }, db.ConnectionString);

                // A new BAL instance reads the series back. They come out in insertion order, A
                // then B.
                var series = new CLS_SerieBAL().GetSeries();
                Assert.Equal(new[] { "A", "B" }, series.ConvertAll(s => s.Serie));
                Assert.True(series[1].Active);
                // Folio fields come back as long and the approval fields as int, which is why the
                // expected values mix 15L with 5678.
                Assert.Equal(new object[] { 15L, 1L, 500L, 5678, 2011 }, new object[] { series[1].NextFolio, series[1].FirstFolio, series[1].LastFolio, series[1].ApprovalNumber, series[1].ApprovalYear });
            }
        }

        [Fact]
        public void LatestFielIsRead()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_FielTemporal_BAL().GetBookStructure("AuditaNET"));
                CLS_FielTemporal_DAL dal = new CLS_FielTemporal_DAL();
                int first = dal.Insert(new CLS_FielTemporalInfo { RFC = "AAA010101AAA", RutaCertificado = "a.cer", RutaKey = "a.key", ClavePrivada = "x" });
                int second = dal.Insert(new CLS_FielTemporalInfo { RFC = "BBB010101BBB", RutaCertificado = "b.cer", RutaKey = "b.key", ClavePrivada = "y" });
                // Update reports one affected row and replaces the paths and key of the second
                // record.
                Assert.Equal(1, dal.Update(new CLS_FielTemporalInfo { Id = second, RFC = "BBB010101BBB", RutaCertificado = "c.cer", RutaKey = "c.key", ClavePrivada = "z" }));

                // GetFIEL returns the second, later record with its updated values, not the first
                // one.
                var fiel = dal.GetFIEL();
                Assert.Equal(new object[] { second, "c.cer", "c.key", "z" }, new object[] { fiel.Id, fiel.RutaCertificado, fiel.RutaKey, fiel.ClavePrivada });
            }
        }

        [Fact]
        public void DownloadRegisterFindsItsDays()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_RegistroComprobantesDescargados_BAL().GetBookStructure("AuditaNET"));
                CLS_RegistroComprobantesDescargados_DAL dal = new CLS_RegistroComprobantesDescargados_DAL();
                dal.Insert(new CLS_RegistroComprobantesDescargados { Año = 2024, Mes = 3, Dia = 5, TotalComprobantes = 12, Descargado = true, FechaUltimoComprobante = new DateTime(2024, 3, 5, 18, 30, 0), TipoComprobante = "Emitidos" });
                // A second day, in April and for received vouchers, with its totals left unset.
                dal.Insert(new CLS_RegistroComprobantesDescargados { Año = 2024, Mes = 4, Dia = 1, TipoComprobante = "Recibidos" });

                Assert.True(dal.FechaExists(5, 3, 2024, "Emitidos"));
                // The voucher type is part of the date match: 5 March exists only for issued
                // vouchers.
                Assert.False(dal.FechaExists(5, 3, 2024, "Recibidos"));
                var march = Assert.Single(dal.GetEntityObjectsByMesAño(3, 2024));
                Assert.Equal(new object[] { 12, true, new DateTime(2024, 3, 5, 18, 30, 0) }, new object[] { march.TotalComprobantes, march.Descargado, march.FechaUltimoComprobante });
                // A month with no rows gives null, not an empty list.
                Assert.Null(dal.GetEntityObjectsByMesAño(5, 2024));
                // The range includes both ends: 5 March and 1 April are both found, so the count
                // is 2.
                Assert.Equal(2, dal.GetEntityObjectsByFechaInicioYFin(new DateTime(2024, 3, 5), new DateTime(2024, 4, 1), "Emitidos", "Recibidos").Count);
                // A range that holds neither day gives null.
                Assert.Null(dal.GetEntityObjectsByFechaInicioYFin(new DateTime(2024, 3, 6), new DateTime(2024, 3, 31), "Emitidos", "Recibidos"));
            }
        }

        [Fact]
        public void CancelledVouchersOfAListAreReported()
        {
            using (ImportTests.Install())
            {
                // Three cancelled vouchers stamped at 18:30 on 5 March go into the master book.
                foreach (string uuid in new[] { "U1", "U2", "U3" })
                    new CLS_gMaestraSAT_DAL().Save(new CLS_gMaestraInfo { uuid = uuid, Cancelado = true, FechaFacturacion = new DateTime(2024, 3, 5, 18, 30, 0) }, null, null, null, null);

                // The UUID filter is passed as a quoted, comma-separated SQL list. Only U1 and U2
                // are named, so U3 stays out even though its date also falls in range. The end
                // date 5 March still covers the evening timestamp.
                DataTable cancelled = new CLS_RegistroComprobantesDescargados_DAL().GetCancelledResults(new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), "'U1','U2'");
                Assert.Equal(new[] { "U1", "U2" }, cancelled.Rows.Cast<DataRow>().Select(r => r["UUID"].ToString()));
            }
        }

        [Fact]
        public void BranchesOfAUserAreListed()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_UserSucursalBAL().GetBookStructure("AuditaNET"));
                CLS_UserSucursalDAL dal = new CLS_UserSucursalDAL();
                dal.Insert(new CLS_UserSucursalInfo { Usuario = "ANA", Sucursal = "Centro" });
                dal.Insert(new CLS_UserSucursalInfo { Usuario = "LUIS", Sucursal = "Norte" });

                // The filter is SQL condition text on the AsignadoAUsuario column. Only ANA's
                // branch matches.
                var branch = Assert.Single(dal.GetUserSucursal("AsignadoAUsuario = 'ANA'"));
                Assert.Equal("Centro", branch.Sucursal);
            }
        }
    }
}
