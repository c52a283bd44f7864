namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Nombres de las columnas del book de nombres de grupos SAT, con el sufijo SAT.
    /// </summary>
    public class CLS_GruposNombresSATFieldNames : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_GruposNombresInfo.FieldNames
    {
        public override string Nombre
        {
            get { return "NombreSAT"; }
        }
    }
}
