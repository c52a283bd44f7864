/*
 * Holds one transferred-tax line linked to its voucher by IdComprobante, with the tax, a float
 * rate and amount, and the factor type as text.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Impuesto trasladado de un comprobante (book Aud_ImpuestosTraslados)
    /// </summary>
    public class CLS_ImpuestosTrasladosInfo
    {
        public int Id { get; set; }

        public int IdComprobante { get; set; }

        public string impuesto { get; set; }

        public float tasa { get; set; }

        public float importe { get; set; }

        public string tipoFactor { get; set; }
    }
}
