using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Registro por dia y tipo de los comprobantes descargados del SAT (book RegistroDescargadosSAT)
    /// </summary>
    public class CLS_RegistroComprobantesDescargados
    {
        public int Id { get; set; }

        public int Año { get; set; }

        public int Mes { get; set; }

        public int Dia { get; set; }

        public int TotalComprobantes { get; set; }

        public bool Descargado { get; set; }

        public DateTime FechaUltimoComprobante { get; set; }

        public string SerieFolio { get; set; }

        public string TipoComprobante { get; set; }
    }
}
