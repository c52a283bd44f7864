namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Nombres de las columnas del book de grupos de comprobantes SAT, con el sufijo SAT.
    /// </summary>
    public class CLS_GruposComprobantesSATFieldNames : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_GruposComprobantesInfo.FieldNames
    {
        public override string IdGrupoNombre
        {
            get { return "IdGrupoNombreSAT"; }
        }

        /// <summary>
        /// El registro de gMaestraSAT del comprobante, como IdgMaestraSAT del book de comprobantes.
        /// </summary>
        public override string IdgMaestra
        {
            get { return "IdgMaestraSAT"; }
        }
    }
}
