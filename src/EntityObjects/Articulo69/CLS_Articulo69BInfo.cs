using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// Una entrada del book RFCArticulo69B (lista del articulo 69-B): el RFC, su etapa (Tipo:
    /// Presunto, Desvirtuado o Definitivo) y la informacion y fechas SAT/DOF de cada etapa.
    /// </summary>
    public class CLS_Articulo69BInfo
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
        public bool IsArticulo69 { get; set; }
        public string Tipo { get; set; }
        public string InfoSATPresunto { get; set; }
        public string InfoDOFPresunto { get; set; }
        public string InfoDesvirtuaron { get; set; }
        public string InfoDefinitivo { get; set; }
        public DateTime FechaSATPresunto { get; set; }
        public DateTime FechaDOFPresunto { get; set; }
        public DateTime FechaSATDesvirtuaron { get; set; }
        public DateTime FechaDOFDesvirtuaron { get; set; }
        public DateTime FechaSATDefinitivo { get; set; }
        public DateTime FechaDOFDefinitivo { get; set; }
        public string EstatusInvestigacion { get; set; }
        public string Origen { get; set; }
    }
}
