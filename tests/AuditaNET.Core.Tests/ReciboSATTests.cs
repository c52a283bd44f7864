/*
 * Tests the payroll receipt book against a 3.3 payroll voucher that Nomina rebuilds as a 3.2
 * object, copying header fields, receiver and raw complement elements. Save stores the receipt and
 * returns its payroll key. FillgMaestraObjectWithRecibo12 copies payroll fields onto a master
 * record without any database. The index methods run twice to show they do not create duplicates.
 */
using System;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class ReciboSATTests
    {
        const string Uuid = "B2D8F4A6-5E3C-4D1B-9A7F-6E5D4C3B2A05";
        /// <summary>
        /// The expected key concatenates the receiver RFC and employee number 0042, then the
        /// initial and final payment dates, then the UUID without hyphens, then a final text
        /// segment.
        /// </summary>
        const string Clave = "PEGJ850315AB10042" + "2019010120190115" + "B2D8F4A65E3C4D1B9A7F6E5D4C3B2A05" + "Pagodenómina";

        /// <summary>The payroll voucher copied into the 3.2 model as CLS_gMaestraSAT_BAL.ImportComprobante copies a 3.3 one.</summary>
        static cfdv3_2.Comprobante Nomina()
        {
            // Only the fields the receipt code reads are copied. TipoCambio is turned into a
            // string because the 3.2 model holds it as text.
            cfdv3_3.Comprobante c = cfdv3_3.Comprobante.LoadFromFile(Path.Combine(Path.GetDirectoryName(typeof(ReciboSATTests).Assembly.Location), "Cfdi", "cfdi33_nomina.xml"));
            cfdv3_2.Comprobante v = new cfdv3_2.Comprobante { serie = c.Serie, folio = c.Folio, Moneda = c.Moneda, TipoCambio = c.TipoCambio.ToString(),
                metodoDePago = c.MetodoPago, formaDePago = c.FormaPago, subTotal = c.SubTotal, total = c.Total,
                Receptor = new cfdv3_2.ComprobanteReceptor { rfc = c.Receptor.Rfc, nombre = c.Receptor.Nombre, Domicilio = new cfdv3_2.t_Ubicacion() } };
            // The complement's element list is assigned, not cloned. Each Nomina call loads the
            // file again, so edits to one copy do not leak into another test.
            v.Complemento.Any = c.Complemento.Any;
            v.Conceptos.Add(new cfdv3_2.ComprobanteConcepto { descripcion = c.Conceptos[0].Descripcion });
            return v;
        }

        [Fact]
        public void PayrollReceiptIsSavedWithItsKey()
        {
            using (Database db = new Database())
            {
                CLS_ReciboSAT_BAL bal = new CLS_ReciboSAT_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                string version = "";
                // version is passed by reference and comes back holding the complement's version,
                // 1.2 here.
                Assert.Equal(Clave, bal.Save("cfdi33_nomina.xml", Nomina(), ref version, Uuid));

                DataRow r = SqlHelper.ExecuteDatatable("select * from gRecibosSAT", db.ConnectionString).Rows[0];
                Assert.Equal(new object[] { "1.2", "1.2", Clave, "PEGJ850315AB1", "0042", new DateTime(2019, 1, 15), new DateTime(2019, 1, 1), 6800m },
                    new object[] { version, r["VersionSAT"], r["ClaveNominaSAT"], r["RFCSAT"], r["NumEmpleadoSAT"], Convert.ToDateTime(r["FechaPagoSAT"]), Convert.ToDateTime(r["FechaInicialPagoSAT"]), Convert.ToDecimal(r["TotalSAT"]) });

                // A complement without its receptor: no employee number in the key.
                cfdv3_2.Comprobante withoutReceptor = Nomina();
                System.Xml.XmlElement nomina = withoutReceptor.Complemento.Any.Find(e => e.LocalName == "Nomina");
                // Removing the complement's receptor element drops the employee number, so the key
                // equals Clave with 0042 taken out.
                nomina.RemoveChild(nomina["nomina12:Receptor"]);
                Assert.Equal(Clave.Replace("0042", ""), bal.Save("cfdi33_nomina.xml", withoutReceptor, ref version, Uuid));
            }
        }

        [Fact]
        public void MasterRecordGetsThePayrollFields()
        {
            CLS_gMaestraInfo info = new CLS_gMaestraInfo { uuid = Uuid };
            // No database is needed here. The master record receives the key, the payment
            // periodicity, the payment date and the paid amount from the complement.
            new CLS_ReciboSAT_BAL().FillgMaestraObjectWithRecibo12(ref info, Nomina(), null);
            Assert.Equal(new object[] { Clave, "04", new DateTime(2019, 1, 15), 6800m }, new object[] { info.ClaveNomina, info.PeriodicidadPago, info.FechaPago, info.MontoPago });
        }

        [Fact]
        public void IndexesAreCreatedOnce()
        {
            using (Database db = new Database())
            {
                CLS_ReciboSAT_BAL bal = new CLS_ReciboSAT_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                // Running both index creations twice must still leave exactly two gRecibosSAT
                // indexes.
                for (int i = 0; i < 2; i++) { bal.CreateIdComprobanteIndex(); bal.CreateClaveNominaIndex(); }
                Assert.Equal(2, SqlHelper.ExecuteDatatable("select name from sysindexes where name like 'idx_gRecibosSAT_%'", db.ConnectionString).Rows.Count);
            }
        }
    }
}
