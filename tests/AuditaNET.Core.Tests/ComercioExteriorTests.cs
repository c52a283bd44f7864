using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ComercioExterior;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class ComercioExteriorTests
    {
        [Fact]
        public void BooksHaveTheColumnsTheSATProcessWrites()
        {
            using (Database db = new Database())
            {
                CLS_ComercioExteriorSAT_BAL bal = new CLS_ComercioExteriorSAT_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"), bal.GetBookStructure2("AuditaNET"), bal.GetBookStructure3("AuditaNET"));

                // The columns CLS_SATProcess_DAL.BuildDataSATBooks sets in each book's rows.
                string system = "NUM_DOC OperacionIdSAT CVE_BLOQ FHA_ALTA USUARIO NUMDOCPADRE BLQPADRE CONT_ENC ";
                // Ten address fields, each repeated once per party below: 3 × 10 = 30 columns,
                // such as EmisorCalleSAT.
                string address = "CalleSAT NumeroExteriorSAT NumeroInteriorSAT ColoniaSAT LocalidadSAT ReferenciaSAT MunicipioSAT EstadoSAT PaisSAT CodigoPostalSAT";
                // system ends with a space, so it joins a book's own columns directly.
                AssertColumns(db, "ComercioExteriorSAT", system + "VersionSAT TipoOperacionSAT ClaveDePedimentoSAT NumCertificadoOrigenSAT NumeroExportadorConfiableSAT " +
                    "IncotermSAT MotivoTrasladoSAT CertificadoOrigenSAT SubdivisionSAT TipoCambioUSDSAT TotalUSDSAT ObservacionesSAT " +
                    "PropietarioNumRegIdTribSAT PropietarioResidenciaFiscalSAT EmisorCurpSAT ReceptorCurpSAT ReceptorNumRegIdTribSAT " +
                    "DestinatarioCurpSAT DestinatarioNumRegIdTribSAT DestinatarioRfcSAT DestinatarioNombreSAT " +
                    string.Join(" ", from party in new[] { "Emisor", "Receptor", "Destinatario" } from field in address.Split(' ') select party + field));
                AssertColumns(db, "ComercioExteriorMercanciaSAT", system + "NoIdentificacionSAT FraccionArancelariaSAT UnidadAduanaSAT CantidadAduanaSAT ValorUnitarioAduanaSAT ValorDolaresSAT");
                AssertColumns(db, "MercanciaDescripcionEspecificaSAT", system + "MarcaSAT ModeloSAT SubModeloSAT NumeroSerieSAT");
            }
        }

        [Fact]
        public void ComplementReadFromTheFileHoldsItsOwner()
        {
            using (ImportTests.Install())
            {
                ImportTests.Import("cfdi33_cce11.xml");
                // Assert.Single also requires that the import produced exactly one complement.
                Assert.Equal("987654321", Assert.Single(new CLS_IoXML_BAL().GetComercioExteriorList()).Propietario.NumRegIdTrib);
            }
        }

        static void AssertColumns(Database db, string book, string written)
        {
            // Names are compared upper-case and in sorted order. FHA_CAMBIO is left out because it
            // is not among the columns the process writes.
            var columns = SqlHelper.ExecuteDatatable("select * from [" + book + "]", db.ConnectionString).Columns.Cast<DataColumn>()
                .Select(c => c.ColumnName.ToUpper()).Where(c => c != "FHA_CAMBIO");
            Assert.Equal(written.ToUpper().Split(' ').OrderBy(c => c), columns.OrderBy(c => c));
        }
    }
}
