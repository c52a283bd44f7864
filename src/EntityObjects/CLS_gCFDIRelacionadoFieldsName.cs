namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Nombres de las columnas del book gCFDIRelacionadoSAT. Ningun archivo lee ni escribe ese book,
    /// asi que no cambia ninguna columna.
    /// </summary>
    public class CLS_gCFDIRelacionadoFieldsName : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gCFDIRelacionadoInfo.FieldNames
    {
    }
}
