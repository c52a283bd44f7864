using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The SQL of the workers' reports, over the payroll receipts (gRecibosSAT) and the SAT master
    /// records (gMaestraSAT) they belong to, joined by the payroll key.
    /// </summary>
    public class CLS_Trabajadores_DAL
    {
        public string ConnectionString { get; set; }

        public CLS_Trabajadores_DAL()
        {
            ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// One row per worker (the receptor RFC of the receipts that are not cancelled), with the
        /// data of the receipts and how many there are; ID is the worker's latest receipt, which the
        /// subset's button prints.
        /// </summary>
        public string GetConsultaReporteTrabajadores()
        {
            return Consulta("SELECT MAX(r.NUM_DOC) AS ID, r.RFCSAT AS RFC, MAX(r.RazonSocialSAT) AS Nombre, MAX(r.CURPSAT) AS CURP, MAX(r.NumEmpleadoSAT) AS NumEmpleado, " +
                "MAX(r.NumSeguridadSocialSAT) AS NumSeguridadSocial, MAX(r.DepartamentoSAT) AS Departamento, MAX(r.PuestoSAT) AS Puesto, COUNT(*) AS Recibos " +
                "FROM [{0}] r INNER JOIN [{1}] m ON m.ClaveNominaSAT = r.ClaveNominaSAT WHERE r.NUM_DOC > 0 AND m.CanceladoSAT = 0 GROUP BY r.RFCSAT");
        }

        /// <summary>
        /// The payroll receipts of the worker @RFC, newest first; ID is the receipt, which the
        /// subset's button prints.
        /// </summary>
        public string GetConsultaReporteNominaXTrabajador()
        {
            return Consulta("SELECT r.NUM_DOC AS ID, m.UUIDSAT AS UUID, m.RFCEmisorSAT AS RFCPatron, m.RazonSocialEmisorSAT AS Patron, r.TipoNominaSAT AS TipoNomina, " +
                "r.FechaPagoSAT AS FechaPago, r.FechaInicialPagoSAT AS FechaInicialPago, r.FechaFinalPagoSAT AS FechaFinalPago, r.NumDiasPagadosSAT AS DiasPagados, " +
                "m.SubtotalSAT AS Subtotal, m.DescuentoSAT AS Descuento, m.TotalSAT AS Total, m.CanceladoSAT AS Cancelado " +
                "FROM [{0}] r INNER JOIN [{1}] m ON m.ClaveNominaSAT = r.ClaveNominaSAT WHERE r.NUM_DOC > 0 AND r.RFCSAT = @RFC ORDER BY r.FechaPagoSAT DESC");
        }

        private string Consulta(string sql)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            return string.Format(sql, maestra.GetHeaderTableName(new CLS_ReciboSAT_DAL().BookName), maestra.GetHeaderTableName(new CLS_gMaestraSAT_DAL().BookName));
        }
    }
}
