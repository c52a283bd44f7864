namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// FIEL temporal para la descarga del SAT (book Aud_FielTemporal)
    /// </summary>
    public class CLS_FielTemporalInfo
    {
        public int Id { get; set; }

        public string RutaCertificado { get; set; }

        public string RutaKey { get; set; }

        public string ClavePrivada { get; set; }

        public string RFC { get; set; }
    }
}
