namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Column names of the SAT voucher book gComprobanteSATENC.
    /// </summary>
    public class CLS_gComprobanteSATFieldNames : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gComprobanteInfo.FieldNames
    {
        public override string IdgMaestra { get { return "IdgMaestraSAT"; } }
        public override string UUID { get { return "UUIDSAT"; } }
    }
}
