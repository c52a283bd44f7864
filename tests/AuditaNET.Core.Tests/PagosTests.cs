/*
 * Checks that installing the payment-complement books creates tables with the expected columns. It
 * installs six book structures, then reads each table's column names in order. The assertions
 * cover one parent table and five detail tables.
 */
using System;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class PagosTests
    {
        [Fact]
        public void PaymentBooksAreInstalledWithTheirColumns()
        {
            using (Database db = new Database())
            {
                CLS_ComplementosPagosSATBAL bal = new CLS_ComplementosPagosSATBAL();
                // All six structures go into one Install call, so the tables exist before any of
                // them is queried.
                db.Install(bal.GetBookStructure("AuditaNET"), bal.GetBookStructure2("AuditaNET"), bal.GetBookStructure3("AuditaNET"),
                    bal.GetBookStructure4("AuditaNET"), bal.GetBookStructure5("AuditaNET"), bal.GetBookStructure6("AuditaNET"));

                // Reads an empty select only for its schema. Skip(8) drops the first eight
                // columns, so each expected string lists only the columns that follow them, joined
                // by single spaces in table order.
                Func<string, string> columns = table => string.Join(" ", SqlHelper.ExecuteDatatable("select * from " + table, db.ConnectionString)
                    .Columns.Cast<DataColumn>().Select(c => c.ColumnName).Skip(8));
                Assert.Equal("OperacionIdSAT FechaPagoSAT FormaDePagoPSAT MonedaPSAT TipoCambioPSAT MontoSAT NumOperacionSAT RfcEmisorCtaOrdSAT NomBancoOrdExtSAT CtaOrdenanteSAT RfcEmisorCtaBenSAT CtaBeneficiarioSAT TipoCadPagoSAT CertPagoSAT CadPagoSAT SelloPagoSAT RFCSAT", columns("ComplementosPagosPagoSAT"));
                Assert.Equal("OperacionIdSAT IdDocumentoSAT SerieSAT FolioSAT MonedaDRSAT TipoCambioDRSAT MetodoDePagoDRSAT NumParcialidadSAT ImpSaldoAntSAT ImpPagadoSAT ImpSaldoInsolutoSAT", columns("ComplementosPagosDoctoRelacionadoSAT"));
                Assert.Equal("OperacionIdSAT TotalImpuestosRetenidosSAT TotalImpuestosTrasladadosSAT", columns("ComplementosPagosImpuestosSAT"));
                Assert.Equal("OperacionIdSAT ImpuestoSAT ImporteSAT TipoFactorSAT TasaOCuotaSAT", columns("ComplementosPagosTrasladoSAT"));
                Assert.Equal("OperacionIdSAT ImpuestoSAT ImporteSAT", columns("ComplementosPagosRetencionSAT"));
                // The parent table has nothing after those eight columns, so the joined list is
                // the empty string.
                Assert.Equal("", columns("ComplementosPagosSAT"));
            }
        }
    }
}
