using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    /// <summary>
    /// One e-mail of the Paper outbox (book OutBoxIPaper): Id is its NUM_DOC, the rest its fields.
    /// </summary>
    public class CLS_OutBoxPaper_Info
    {
        public int Id { get; set; }
        public string Remitente { get; set; }
        public string Destinatario { get; set; }
        public string DestinatarioCC { get; set; }
        public string Asunto { get; set; }
        public string ContenidoMensaje { get; set; }
        public DateTime FechaEnvio { get; set; }
        public bool EstatusEnvio { get; set; }
        public string ErrorEnvio { get; set; }
        public string RFCProveedorPaper { get; set; }
        public string Proveedor { get; set; }
    }
}
