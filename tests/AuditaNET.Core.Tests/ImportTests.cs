/*
 * Imports sample CFDI files from a Cfdi folder beside the test assembly into a newly installed set
 * of SAT books. It then checks what lands in the master, voucher, tax, payment and payroll tables.
 * Install builds the schema and seeds the defaults. Import runs one file through the business
 * layer for the company AAA010101AAA and fails the test on any recorded result. Rows and Maestra
 * read the stored data back by the master record's NUM_DOC. Each test wraps Install in using, so
 * its database is disposed when the test ends.
 */
using System;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>CFDI files imported one at a time into the SAT books, for the company AAA010101AAA.</summary>
    [Collection("database")]
    public class ImportTests
    {
        /// <summary>
        /// The folder is found from the assembly's location, not the working directory, so the
        /// sample files must be copied next to the test build output.
        /// </summary>
        static readonly string Folder = Path.Combine(Path.GetDirectoryName(typeof(ImportTests).Assembly.Location), "Cfdi");

        /// <summary>
        /// Every book the import touches must exist before any import call. Defaults are seeded
        /// after the install because they are written into the tables it just created. The caller
        /// owns the returned database and must dispose it.
        /// </summary>
        internal static Database Install()
        {
            Database db = new Database();
            // One payments object supplies all five payment-complement table structures.
            CLS_ComplementosPagosSATBAL pagos = new CLS_ComplementosPagosSATBAL();
            db.Install(new CLS_gMaestraSAT_BAL().GetBookStructure("AuditaNET"), new CLS_gComproanteSAT_BAL().GetBookStructure("AuditaNET"),
                new CLS_ImpuestosTrasladosBAL().GetBookStructure("AuditaNET"), new CLS_ImpuestosRetencionesBAL().GetBookStructure("AuditaNET"),
                pagos.GetBookStructure("AuditaNET"), pagos.GetBookStructure2("AuditaNET"), pagos.GetBookStructure3("AuditaNET"),
                pagos.GetBookStructure4("AuditaNET"), pagos.GetBookStructure5("AuditaNET"), new CLS_ReciboSAT_BAL().GetBookStructure("AuditaNET"),
                new CLS_AgrupacionesSAT_BAL().GetBookStructure("AuditaNET"), new CLS_GeneralConfig_BAL().GetBookStructure("AuditaNET"));
            new CLS_GeneralConfig_BAL().FillDefaultDAtabase();
            new CLS_AgrupacionesSAT_BAL().FillDefaulDataBase();
            return db;
        }

        internal static CLS_gMaestraInfo Import(string file)
        {
            CLS_gMaestraInfo info = new CLS_gMaestraInfo();
            // The log starts as null and is passed by reference; the import may set it, but these
            // tests never read it.
            CLS_BitacoraInfo log = null;
            // ImportComprobante reports problems by writing into the Resultado column of this row.
            // The row is never added to the table; the table only gives the row its schema.
            DataTable results = new DataTable();
            results.Columns.Add("Resultado");
            DataRow result = results.NewRow();
            new CLS_gMaestraSAT_BAL().ImportComprobante(ref info, ref log, new CLS_CompaniaInfo { RFC = "AAA010101AAA" }, new FileInfo(Path.Combine(Folder, file)), result);
            // An empty Resultado means the import recorded no error. Any message fails the test
            // here and shows that message.
            Assert.Equal("", result["Resultado"].ToString());
            return info;
        }

        /// <summary>
        /// Reads the global system connection at call time, so it queries whichever database is
        /// current when it runs.
        /// </summary>
        static DataTable Rows(string sql, object id)
        {
            return SqlHelper.ExecuteDatatable(sql, CONFIG.SystemConnectionString, new System.Collections.Hashtable { { "@Id", id } });
        }

        /// <summary>
        /// Returns ten master columns in a fixed order, with OrigenSAT at index 9 for tests that
        /// read it alone. Decimals become doubles so they equal plain double literals; for example,
        /// a stored decimal 10600 comes back as 10600.0.
        /// </summary>
        static object[] Maestra(int id)
        {
            DataRow row = Rows("select * from gMaestraSAT where NUM_DOC = @Id", id).Rows[0];
            return Array.ConvertAll(new[] { "UUIDSAT", "RFCEmisorSAT", "RazonSocialEmisorSAT", "RFCReceptorSAT", "SubtotalSAT", "IvaSAT", "TotalSAT", "AnioSAT", "MesSAT", "OrigenSAT" },
                c => row[c] is decimal ? (object)Convert.ToDouble(row[c]) : row[c]);
        }

        [Fact]
        public void IncomeInvoice33IsStoredWithVoucherAndTaxes()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi33_ingreso.xml");

                // The company RFC is the receiver here, so the voucher is filed under Proveedores.
                // Year and month come from the date the default configuration selects, with the
                // month stored as its Spanish name.
                Assert.Equal(new object[] { "6A1F3C2E-7B4D-4E8A-9C10-2D3E4F5A6B01", "GOMA800101AB1", "ANA GÓMEZ MARTÍNEZ", "AAA010101AAA", 10000.0, 1600.0, 10600.0, 2019.0, "Marzo", "Proveedores" }, Maestra(info.ID));
                // The SQL || operator joins tax name and amount into one string, so a single
                // assert covers both columns.
                Assert.Equal("IVA 1600", Rows("select impuesto || ' ' || importe from Aud_ImpuestosTraslados where IdComprobante = @Id", info.ID).Rows[0][0]);
                Assert.Equal("ISR 1000", Rows("select impuesto || ' ' || importe from Aud_ImpuestosRetenciones where IdComprobante = @Id", info.ID).Rows[0][0]);
                Assert.Equal("HON-03", Rows("select noIdentificacion from gComprobanteSATENC e join gComprobanteSATDET d on d.NUM_DOC = e.NUM_DOC where IdgMaestraSAT = @Id", info.ID).Rows[0][0]);
                // ExistComprobante is checked both ways: true for the UUID just imported, false
                // for one never imported.
                Assert.True(new CLS_gMaestraSAT_BAL().ExistComprobante(info.uuid));
                Assert.False(new CLS_gMaestraSAT_BAL().ExistComprobante("00000000-0000-0000-0000-000000000000"));
            }
        }

        [Fact]
        public void IncomeInvoice32OfTheCompanyIsASale()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi32_ingreso.xml");

                // Here the company RFC is the issuer, so this 3.2 voucher is filed under Clientes,
                // the opposite of the 3.3 case above.
                Assert.Equal(new object[] { "1E7C5A3B-4D2F-4C8E-9B6A-5F4E3D2C1B04", "AAA010101AAA", "EMPRESA DEMO SA DE CV", "CCC030303CC3", 3000.0, 480.0, 3480.0, 2016.0, "Noviembre", "Clientes" }, Maestra(info.ID));
                Assert.Equal("IVA", Rows("select impuesto from Aud_ImpuestosTraslados where IdComprobante = @Id", info.ID).Rows[0][0]);
            }
        }

        [Fact]
        public void CreditNote33KeepsItsRelatedInvoiceUseAndProductKey()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi33_egreso.xml");

                // Relation type, related UUID and use come from the header row, and the product
                // key comes from the detail row joined on NUM_DOC.
                DataTable voucher = Rows("select e.TipoRelacionSAT, e.CfdiRelacionadoUUIDSAT, e.ReceptorUsoCFDISAT, d.ClaveProdServ from gComprobanteSATENC e join gComprobanteSATDET d on d.NUM_DOC = e.NUM_DOC where e.IdgMaestraSAT = @Id", info.ID);
                Assert.Equal(new object[] { "01", "1E7C5A3B-4D2F-4C8E-9B6A-5F4E3D2C1B04", "G02", "84111506" }, voucher.Rows[0].ItemArray);
            }
        }

        [Fact]
        public void PaymentIsStoredWithItsRelatedDocument()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi33_pago.xml");

                // The payment hangs off the master record through OperacionIdSAT, and each related
                // document hangs off the payment row's own NUM_DOC. Amounts are stored as text,
                // which is why they compare to strings.
                DataTable pago = Rows("select p.MontoSAT, d.IdDocumentoSAT, d.ImpPagadoSAT from ComplementosPagosPagoSAT p join ComplementosPagosDoctoRelacionadoSAT d on d.OperacionIdSAT = p.NUM_DOC where p.OperacionIdSAT = @Id", info.ID);
                Assert.Equal(new object[] { "5800.00", "3C9E2B7A-1D4F-4A6B-8E25-7F0A1B2C3D02", "5800.00" }, pago.Rows[0].ItemArray);
                // Payment taxes sit two levels down: payment, then its taxes row, then the
                // transferred or withheld lines, each linked by its parent's NUM_DOC.
                DataTable traslado = Rows("select t.ImpuestoSAT, t.ImporteSAT from ComplementosPagosPagoSAT p join ComplementosPagosImpuestosSAT i on i.OperacionIdSAT = p.NUM_DOC join ComplementosPagosTrasladoSAT t on t.OperacionIdSAT = i.NUM_DOC where p.OperacionIdSAT = @Id", info.ID);
                Assert.Equal(new object[] { "IVA", "800.00" }, traslado.Rows[0].ItemArray);
                DataTable retencion = Rows("select r.ImpuestoSAT, r.ImporteSAT from ComplementosPagosPagoSAT p join ComplementosPagosImpuestosSAT i on i.OperacionIdSAT = p.NUM_DOC join ComplementosPagosRetencionSAT r on r.OperacionIdSAT = i.NUM_DOC where p.OperacionIdSAT = @Id", info.ID);
                Assert.Equal(new object[] { "ISR", "80.00" }, retencion.Rows[0].ItemArray);
                Assert.Equal("Clientes", Maestra(info.ID)[9]);
                // MontoPagoSAT is read raw here, so it compares as a decimal, unlike the values
                // Maestra converts.
                Assert.Equal(5800m, Rows("select MontoPagoSAT from gMaestraSAT where NUM_DOC = @Id", info.ID).Rows[0][0]);
                // The 2019 Clientes summary by payment date must report month 4 with one payment
                // of 5800 for the counterpart RFC.
                DataRow april = new CLS_gMaestraSAT_BAL().GetResumenAnualPagosG(2019, "Clientes", "FechaPago").Rows[0];
                Assert.Equal(new object[] { 4, "BBB020202BB2", 1, 5800.0 }, new object[] { april["Mes"], april["RFC"], april["Pagos"], Convert.ToDouble(april["Monto"]) });
            }
        }

        [Fact]
        public void PayrollVoucherStoresItsReceiptLinkedToTheMasterRecord()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi33_nomina.xml");

                Assert.Equal("Recibos de Nómina", Maestra(info.ID)[9]);
                // The receipt is found through the payroll key the import copied onto the master
                // record. Its ComprobanteIdSAT must point at a voucher header whose IdgMaestraSAT
                // is this same master record.
                DataTable recibo = Rows("select r.NumEmpleadoSAT, r.ComprobanteIdSAT, e.IdgMaestraSAT from gRecibosSAT r join gMaestraSAT m on m.ClaveNominaSAT = r.ClaveNominaSAT join gComprobanteSATENC e on e.NUM_DOC = r.ComprobanteIdSAT where m.NUM_DOC = @Id", info.ID);
                Assert.Equal(info.ID, Convert.ToInt32(recibo.Rows[0]["IdgMaestraSAT"]));
            }
        }

        [Fact]
        public void SummariesTotalTheImportedVouchers()
        {
            using (Install())
            {
                Import("cfdi33_ingreso.xml");
                Import("cfdi32_ingreso.xml");
                CLS_gMaestraSAT_BAL bal = new CLS_gMaestraSAT_BAL();

                // The two imports differ in year and origin, so each summary sees only its own
                // voucher. For example, 2019 Proveedores gives a single Marzo row of 10600, and
                // November 2016 Clientes gives one RFC totalling 3480.
                DataRow year = (DataRow)Assert.Single(bal.GetResumenAnual(2019, "Proveedores").Rows);
                Assert.Equal(new object[] { "Marzo", 1, 10600.0 }, new object[] { year["Mes"], year["Comprobantes"], Convert.ToDouble(year["Total"]) });
                DataRow month = (DataRow)Assert.Single(bal.GetResumenMensual(2016, 11, false, "Clientes").Rows);
                Assert.Equal(new object[] { "CCC030303CC3", 3480.0 }, new object[] { month["RFC"], Convert.ToDouble(month["Total"]) });
                // A month with no vouchers yields no rows, not a zero row.
                Assert.Equal(0, bal.GetResumenMensual(2016, 12, false, "Clientes").Rows.Count);
            }
        }

        [Fact]
        public void DateTypeAndOutputNameWorkOnAnImportedRecord()
        {
            using (Install())
            {
                CLS_gMaestraInfo info = Import("cfdi33_ingreso.xml");
                CLS_gMaestraSAT_BAL bal = new CLS_gMaestraSAT_BAL();
                // Only the in-memory date changes here. ChangeDatetype then rewrites the stored
                // year and month from it, so Maestra reports 2018 and Diciembre.
                info.FechaFacturacion = new DateTime(2018, 12, 31);

                Assert.True(bal.ChangeDatetype(info, "Fecha de Facturacion"));
                Assert.Equal(new object[] { 2018.0, "Diciembre" }, new[] { Maestra(info.ID)[7], Maestra(info.ID)[8] });
                // With the default output format, the file name is the UUID. After the format is
                // set to the series and folio placeholders, the same record yields A-1024.
                Assert.Equal(info.uuid, bal.GetMaestraOutputFileName(info));
                var config = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                config.FormatOutputName = "[SERIESAT]-[FOLIOSAT]";
                // The very next call sees the updated format, so the name is built from the stored
                // configuration each time.
                new CLS_GeneralConfig_DAL().Update(config);
                Assert.Equal("A-1024", bal.GetMaestraOutputFileName(info));

                // Saved again as a new record from a file with its PDF beside it.
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                File.WriteAllText(Path.Combine(folder, "A.pdf"), "%PDF-1.4");
                // Zeroing ID makes Save insert a new record. A.xml is never written; only the PDF
                // named like it exists, and Save links that PDF through IdPDFSAT.
                info.ID = 0;
                int id = bal.Save(info, Path.Combine(folder, "A.xml"), null);
                // The folder is removed before the assert, so the check does not depend on the PDF
                // still being on disk.
                Directory.Delete(folder, true);
                Assert.True(Convert.ToInt32(Rows("select IdPDFSAT from gMaestraSAT where NUM_DOC = @Id", id).Rows[0][0]) > 0);
            }
        }
    }
}
