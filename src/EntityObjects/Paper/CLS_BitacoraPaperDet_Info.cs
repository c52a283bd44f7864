using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    /// <summary>
    /// One line of an imported paper file, kept in the detail of the BitacoraPaper log.
    /// </summary>
    public class CLS_BitacoraPaperDet_Info
    {
        public CLS_BitacoraPaperDet_Info() { }

        public class FielNames
        {
        }

        public int Id { get; set; }
        public int Linea { get; set; }
        public string Origen { get; set; }
        public string CfdiUUID { get; set; }
        public bool Importado { get; set; }
        public string ErrorPaper { get; set; }
        public string PaymentNumRegistroSAP { get; set; }
        public string CFDINumRegistroSAP { get; set; }
    }
}
