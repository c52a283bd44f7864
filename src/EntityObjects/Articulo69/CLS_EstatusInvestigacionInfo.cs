namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// Un estatus de investigacion del book EstatusInvestigacion. Los DAL del articulo 69 solo
    /// crean instancias sin usar ningun miembro, asi que la clase no tiene ninguno.
    /// </summary>
    public class CLS_EstatusInvestigacionInfo
    {
    }
}
