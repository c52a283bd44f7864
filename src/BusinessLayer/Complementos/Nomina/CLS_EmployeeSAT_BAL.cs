namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Nomina
{
    /// <summary>
    /// The name under which the install (ChkAuditaNET) sets up the workers' integrador: the same
    /// class as CLS_Trabajadores_BAL, with the names it gives to two of its button jobs.
    /// </summary>
    public class CLS_EmployeeSAT_BAL : CLS_Trabajadores_BAL
    {
        public bool AddButtonNominaToSubset(int subsetId) { return addButontoSubset(subsetId); }

        public bool AddButtonEmployeeToIntegrador(int integradorId) { return addTrabajadorButon2Integrador(integradorId); }
    }
}
