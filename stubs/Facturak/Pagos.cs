// Stand-in for the sister satellite Facturak's payments complement (Pagos 1.0): the entities that the
// SAT payment classes subclass, the column-name sets of its payment and related-document books, and
// the payment-direction enum.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Facturak.Entity
{
    /// <summary>A payment; the project uses only its column names.</summary>
    public class CLS_Pago
    {
        /// <summary>The column of each payment value; a SAT subclass overrides them.</summary>
        public class FieldNames
        {
            public virtual string Id { get { return "NUM_DOC"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string FechaPago { get { return "FechaPago"; } }
            public virtual string FormaDePagoP { get { return "FormaDePagoP"; } }
            public virtual string MonedaP { get { return "MonedaP"; } }
            public virtual string TipoCambioP { get { return "TipoCambioP"; } }
            public virtual string Monto { get { return "Monto"; } }
            public virtual string NumOperacion { get { return "NumOperacion"; } }
            public virtual string RfcEmisorCtaOrd { get { return "RfcEmisorCtaOrd"; } }
            public virtual string NomBancoOrdExt { get { return "NomBancoOrdExt"; } }
            public virtual string CtaOrdenante { get { return "CtaOrdenante"; } }
            public virtual string RfcEmisorCtaBen { get { return "RfcEmisorCtaBen"; } }
            public virtual string CtaBeneficiario { get { return "CtaBeneficiario"; } }
            public virtual string TipoCadPago { get { return "TipoCadPago"; } }
            public virtual string CertPago { get { return "CertPago"; } }
            public virtual string CadPago { get { return "CadPago"; } }
            public virtual string SelloPago { get { return "SelloPago"; } }
            public virtual string RFC { get { return "RFC"; } }
        }
    }

    /// <summary>A document paid by a payment (pago10:DoctoRelacionado).</summary>
    public class CLS_DoctoRelacionado
    {
        public string IdDocumento { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public string MonedaDR { get; set; }
        public string TipoCambioDR { get; set; }
        public string MetodoDePagoDR { get; set; }
        public string NumParcialidad { get; set; }
        public string ImpSaldoAnt { get; set; }
        public string ImpPagado { get; set; }
        public string ImpSaldoInsoluto { get; set; }

        /// <summary>The column of each property, with the key and the link to the payment; a SAT subclass overrides them.</summary>
        public class FieldNames
        {
            public virtual string Id { get { return "NUM_DOC"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string IdDocumento { get { return "IdDocumento"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string Folio { get { return "Folio"; } }
            public virtual string MonedaDR { get { return "MonedaDR"; } }
            public virtual string TipoCambioDR { get { return "TipoCambioDR"; } }
            public virtual string MetodoDePagoDR { get { return "MetodoDePagoDR"; } }
            public virtual string NumParcialidad { get { return "NumParcialidad"; } }
            public virtual string ImpSaldoAnt { get { return "ImpSaldoAnt"; } }
            public virtual string ImpPagado { get { return "ImpPagado"; } }
            public virtual string ImpSaldoInsoluto { get { return "ImpSaldoInsoluto"; } }
        }
    }

    /// <summary>The taxes of a payment (pago10:Impuestos).</summary>
    public class CLS_Impuestos
    {
        public string TotalImpuestosRetenidos { get; set; }
        public string TotalImpuestosTrasladados { get; set; }
        public List<CLS_Retencion> Retenciones { get; set; }
        public List<CLS_Traslado> Traslados { get; set; }
    }

    /// <summary>A tax withheld on a payment (pago10:Retencion).</summary>
    public class CLS_Retencion
    {
        public string Impuesto { get; set; }
        public string Importe { get; set; }
    }

    /// <summary>A tax transferred on a payment (pago10:Traslado).</summary>
    public class CLS_Traslado
    {
        public string Impuesto { get; set; }
        public string Importe { get; set; }
        public string TipoFactor { get; set; }
        public string TasaOCuota { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CFD.Core.Business.DataType
{
    /// <summary>Whether payments are issued or received; the project asks only for the received ones.</summary>
    public enum PaymentTpye
    {
        eRecibido
    }
}
