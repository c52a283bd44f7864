namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Impuesto retenido de un comprobante (book Aud_ImpuestosRetenciones)
    /// </summary>
    public class CLS_ImpuestosRetencionesInfo
    {
        public int Id { get; set; }

        public int IdComprobante { get; set; }

        public string impuesto { get; set; }

        public float importe { get; set; }
    }
}
