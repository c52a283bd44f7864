using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class Articulo69Tests
    {
        /// <summary>
        /// The first entry inserted into a new database gets id 1, which InsertStoresTheEntry
        /// asserts.
        /// </summary>
        static int Insert69(string rfc, string tipo)
        {
            return new CLS_Articulo69DAL().Insert(new CLS_Articulo69Info { RFC = rfc, RazonSocial = "Empresa " + rfc, IsArticulo69 = true, Tipo = tipo, EstatusInvestigacion = "Sin Investigar", Persona = "Moral", FechaInicial = new DateTime(2020, 3, 15), FechaPublicacion = new DateTime(2020, 4, 1), Origen = "Proveedores" });
        }

        static int Insert69B(string rfc, string tipo)
        {
            return new CLS_Articulo69BDAL().Insert(new CLS_Articulo69BInfo { RFC = rfc, RazonSocial = "Empresa " + rfc, IsArticulo69 = true, Tipo = tipo, FechaSATPresunto = new DateTime(2021, 5, 10), Origen = "Clientes" });
        }

        [Fact]
        public void InsertStoresTheEntry()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_Articulo69BAL().GetBookStructure("AuditaNET"));
                int id = Insert69("AAA010101AAA", "FIRMES");

                CLS_Articulo69Info info = new CLS_Articulo69DAL().GetEntityObject(id);
                Assert.Equal(1, id);
                Assert.Equal("Empresa AAA010101AAA", info.RazonSocial);
                Assert.True(info.IsArticulo69);
                Assert.Equal(new DateTime(2020, 3, 15), info.FechaInicial);
                Assert.Equal("Proveedores", info.Origen);
            }
        }

        [Fact]
        public void ValidarRFCFindsAListedRFC()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_Articulo69BAL().GetBookStructure("AuditaNET"));
                Insert69("AAA010101AAA", "FIRMES");
                int id = Insert69("BBB010101BBB", "EXIGIBLES");

                CLS_Articulo69DAL dal = new CLS_Articulo69DAL();
                // ValidarRFC gives the entry's id for a listed RFC and type, and 0 when the RFC is
                // not listed.
                Assert.Equal(id, dal.ValidarRFC("BBB010101BBB", "EXIGIBLES"));
                Assert.Equal(0, dal.ValidarRFC("CCC010101CCC", "EXIGIBLES"));
            }
        }

        [Fact]
        public void CambiarEstatusInvestigacionSetsTheListedEntries()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_Articulo69BAL().GetBookStructure("AuditaNET"));
                int first = Insert69("AAA010101AAA", "FIRMES");
                int second = Insert69("BBB010101BBB", "FIRMES");

                CLS_Articulo69DAL dal = new CLS_Articulo69DAL();
                // The ids go in as text. With one id, exactly one row changes and the other entry
                // keeps "Sin Investigar".
                Assert.Equal(1, dal.CambiarEstatusInvestigacion(second.ToString(), "En Investigacion"));
                Assert.Equal("Sin Investigar", dal.GetEntityObject(first).EstatusInvestigacion);
                Assert.Equal("En Investigacion", dal.GetEntityObject(second).EstatusInvestigacion);
            }
        }

        [Fact]
        public void ValidarRFC69BAnswersByStage()
        {
            using (Database db = new Database())
            {
                db.Install(new CLS_Articulo69B_BAL().GetBookStructure("AuditaNET"));
                int presunto = Insert69B("AAA010101AAA", "Presunto");
                int definitivo = Insert69B("BBB010101BBB", "Definitivo");

                CLS_Articulo69BDAL dal = new CLS_Articulo69BDAL();
                // An RFC is found only under the stage it was inserted with; asking for the other
                // stage gives 0, in both directions.
                Assert.Equal(presunto, dal.ValidarRFC("AAA010101AAA", "Presunto"));
                Assert.Equal(0, dal.ValidarRFC("AAA010101AAA", "Definitivo"));
                Assert.Equal(definitivo, dal.ValidarRFC("BBB010101BBB", "Definitivo"));
                Assert.Equal(0, dal.ValidarRFC("BBB010101BBB", "Presunto"));
            }
        }

        [Fact]
        public void InstallDefaultValuesAddsTheStatusesOnce()
        {
            using (Database db = new Database())
            {
                CLS_EstatusInvestigacionBAL bal = new CLS_EstatusInvestigacionBAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                bal.InstallDefaultValues();
                // Running it twice must not duplicate the statuses: exactly three rows remain,
                // ordered as inserted by NUM_DOC.
                bal.InstallDefaultValues();

                var rows = SqlHelper.ExecuteDatatable("select Estatus from EstatusInvestigacion where NUM_DOC > 0 order by NUM_DOC", db.ConnectionString).Rows;
                Assert.Equal(new[] { "Sin Investigar", "En Investigacion", "Investigado" }, new[] { rows[0][0], rows[1][0], rows[2][0] });
                Assert.Equal(3, rows.Count);
            }
        }
    }
}
