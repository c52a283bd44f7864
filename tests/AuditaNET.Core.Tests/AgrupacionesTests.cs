using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    [Collection("database")]
    public class AgrupacionesTests
    {
        [Fact]
        public void DefaultGroupingsAreFilledOnceAndTheUnclassifiedOneIsFound()
        {
            using (Database db = new Database())
            {
                CLS_AgrupacionesSAT_BAL bal = new CLS_AgrupacionesSAT_BAL();
                db.Install(bal.GetBookStructure("AuditaNET"), new CLS_GruposComprobantesSAT_BAL().GetBookStructure("AuditaNET"), new CLS_GruposNombresSAT_BAL().GetBookStructure("AuditaNET"));
                bal.FillDefaulDataBase();
                // The second fill must not add rows, so the count below stays 12 rather than 24.
                bal.FillDefaulDataBase();

                Assert.Equal(12, SqlHelper.ExecuteScalar("select count(*) from gAgrupacionesSAT", db.ConnectionString));
                var agrupacion = bal.GetAgrupacionSinClasificar("Recibos de Nómina", "egreso");
                Assert.Equal(new object[] { 10, "Sin Clasificar", "Recibos de Nómina", "egreso" }, new object[] { agrupacion.Id, agrupacion.Nombre, agrupacion.Origen, agrupacion.TipoComprobante });
                // Filling the groupings must leave the two linked books empty: neither
                // gGruposComprobantes_SAT nor gGruposNombreSAT gets a row.
                Assert.Empty(SqlHelper.ExecuteDatatable("select IdGrupoNombreSAT, IdgMaestraSAT from gGruposComprobantes_SAT; select NombreSAT from gGruposNombreSAT", db.ConnectionString).Rows);
            }
        }
    }
}
