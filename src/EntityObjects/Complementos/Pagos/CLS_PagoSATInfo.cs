using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    /// <summary>
    /// Un pago (pago10:Pago) de un comprobante importado del SAT: los atributos tal como vienen en
    /// el XML, sus documentos relacionados y sus impuestos.
    /// </summary>
    public class CLS_PagoSATInfo
    {
        public String FechaPago { get; set; }
        public String FormaDePagoP { get; set; }
        public String MonedaP { get; set; }
        public String TipoCambioP { get; set; }
        public String Monto { get; set; }
        public String NumOperacion { get; set; }
        public String RfcEmisorCtaOrd { get; set; }
        public String NomBancoOrdExt { get; set; }
        public String CtaOrdenante { get; set; }
        public String RfcEmisorCtaBen { get; set; }
        public String CtaBeneficiario { get; set; }
        public String TipoCadPago { get; set; }
        public String CertPago { get; set; }
        public String CadPago { get; set; }
        public String SelloPago { get; set; }
        public String RFC { get; set; }
        public List<CLS_DoctoRelacionado> Documentos { get; set; }
        public List<CLS_Impuestos> Impuestos { get; set; }
    }

    /// <summary>
    /// Sin miembros propios: las entidades de Facturak con nombre propio para los datos del SAT.
    /// </summary>
    public class CLS_DoctoRelacionadoSATInfo : CLS_DoctoRelacionado
    {
    }

    public class CLS_ImpuestosSATInfo : CLS_Impuestos
    {
    }

    public class CLS_RetencionSATInfo : CLS_Retencion
    {
    }

    public class CLS_TrasladoSATInfo : CLS_Traslado
    {
    }
}
