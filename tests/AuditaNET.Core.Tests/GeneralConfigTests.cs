/*
 * Runs the general configuration book end to end on a new database. The business layer installs
 * the table and fills in the defaults, and the data layer updates and deletes the single row.
 * Reads go through both layers. Filling the defaults twice still leaves one row with Id 1, which
 * shows the defaults are written only once.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class GeneralConfigTests
    {
        [Fact]
        public void DefaultConfigurationIsFilledOnceThenUpdatedAndDeleted()
        {
            using (Database db = new Database())
            {
                CLS_GeneralConfig_BAL bal = new CLS_GeneralConfig_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"));
                bal.FillDefaultDAtabase();
                // The second fill must leave alone the default row that the asserts below read.
                bal.FillDefaultDAtabase();

                var info = bal.GetGeneralConfigInfo();
                Assert.Equal("Fecha de Timbrado", info.TipoFecha);
                Assert.Equal(1, info.Id);

                CLS_GeneralConfig_DAL dal = new CLS_GeneralConfig_DAL();
                info.ImportXMLPath = "/data/xml";
                info.AutoImmportClient = true;
                Assert.Equal(1, dal.Update(info));
                var changed = bal.GetGeneralConfigInfo();
                Assert.Equal("/data/xml", changed.ImportXMLPath);
                Assert.True(changed.AutoImmportClient);
                // With the platform connection cleared, the data-layer object still reads the row,
                // so it keeps the connection it was built with. The global is restored before the
                // delete steps.
                LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString = string.Empty;
                Assert.Equal("/data/xml", dal.GetGeneralConfigInfo().ImportXMLPath);
                LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString = db.ConnectionString;

                Assert.Equal(1, dal.Delete(info.Id));
                Assert.Null(bal.GetGeneralConfigInfo());
                Assert.True(dal.IsGeneralConfigEmpty());
                // Deleting a row that is already gone reports zero affected rows rather than
                // failing.
                Assert.Equal(0, dal.Delete(info.Id));
            }
        }
    }
}
