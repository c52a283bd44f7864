namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones
{
    /// <summary>
    /// Sucursal asignada a un usuario (book Aud_UserSucursal)
    /// </summary>
    public class CLS_UserSucursalInfo
    {
        public int Id { get; set; }

        public string Usuario { get; set; }

        public string Sucursal { get; set; }
    }
}
