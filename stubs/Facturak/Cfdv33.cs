// Stand-in for Facturak's CFDI 3.3 document classes (EntityObjects.cfdv3_3), generated there from the
// SAT's published schema cfdv33.xsd (namespace http://www.sat.gob.mx/cfd/3) and read with XmlSerializer.
// Only the nodes and attributes the project's files use are declared; XmlSerializer skips the others.
// Catalogue codes (c_Impuesto, c_TipoDeComprobante, c_Moneda, ...) are kept as the text of the file,
// so Impuesto reads "002" and TipoDeComprobante "I".
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3
{
    [XmlRoot("Comprobante", Namespace = "http://www.sat.gob.mx/cfd/3")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class Comprobante
    {
        private static XmlSerializer serializer;

        /// <summary>Starts with empty Conceptos, Impuestos lists and Complemento.Any, which the project reads
        /// even when the file has no such node.</summary>
        public Comprobante()
        {
            Conceptos = new List<ComprobanteConcepto>();
            Impuestos = new ComprobanteImpuestos();
            Complemento = new ComprobanteComplemento();
        }

        public ComprobanteCfdiRelacionados CfdiRelacionados { get; set; }
        public ComprobanteEmisor Emisor { get; set; }
        public ComprobanteReceptor Receptor { get; set; }
        [XmlArray] [XmlArrayItem("Concepto", IsNullable = false)] public List<ComprobanteConcepto> Conceptos { get; set; }
        /// <summary>Left empty when the file has no Impuestos node (payments, payroll).</summary>
        public ComprobanteImpuestos Impuestos { get; set; }
        public ComprobanteComplemento Complemento { get; set; }

        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string Serie { get; set; }
        [XmlAttribute] public string Folio { get; set; }
        [XmlAttribute] public string FormaPago { get; set; }
        [XmlAttribute] public string CondicionesDePago { get; set; }
        [XmlAttribute] public decimal SubTotal { get; set; }
        [XmlAttribute] public decimal Descuento { get; set; }
        [XmlAttribute] public string Moneda { get; set; }
        /// <summary>Null when the attribute is absent.</summary>
        [XmlIgnore] public decimal? TipoCambio { get; set; }
        [XmlAttribute] public decimal Total { get; set; }
        [XmlAttribute] public string TipoDeComprobante { get; set; }
        [XmlAttribute] public string MetodoPago { get; set; }
        [XmlAttribute] public string LugarExpedicion { get; set; }

        /// <summary>TipoCambio as XmlSerializer reads it: it cannot read an attribute into a nullable number.</summary>
        [XmlAttribute("TipoCambio")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TipoCambioText
        {
            get { return TipoCambio.HasValue ? TipoCambio.Value.ToString(CultureInfo.InvariantCulture) : null; }
            set { TipoCambio = string.IsNullOrEmpty(value) ? (decimal?)null : XmlConvert.ToDecimal(value); }
        }

        private static XmlSerializer Serializer
        {
            get { return serializer ?? (serializer = new XmlSerializer(typeof(Comprobante))); }
        }

        /// <summary>Reads a CFDI 3.3 file.</summary>
        public static Comprobante LoadFromFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
                return (Comprobante)Serializer.Deserialize(stream);
        }
    }

    /// <summary>The vouchers this one relates to (a credit note's invoices, a substitution), and how.</summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteCfdiRelacionados
    {
        [XmlElement("CfdiRelacionado")] public List<ComprobanteCfdiRelacionadosCfdiRelacionado> CfdiRelacionado { get; set; }
        [XmlAttribute] public string TipoRelacion { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteCfdiRelacionadosCfdiRelacionado
    {
        [XmlAttribute] public string UUID { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteEmisor
    {
        [XmlAttribute] public string Rfc { get; set; }
        [XmlAttribute] public string Nombre { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteReceptor
    {
        [XmlAttribute] public string Rfc { get; set; }
        [XmlAttribute] public string Nombre { get; set; }
        [XmlAttribute] public string UsoCFDI { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteConcepto
    {
        [XmlAttribute] public string ClaveProdServ { get; set; }
        [XmlAttribute] public string NoIdentificacion { get; set; }
        [XmlAttribute] public decimal Cantidad { get; set; }
        [XmlAttribute] public string ClaveUnidad { get; set; }
        [XmlAttribute] public string Descripcion { get; set; }
        [XmlAttribute] public decimal ValorUnitario { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
        [XmlAttribute] public decimal Descuento { get; set; }
    }

    /// <summary>The voucher's tax totals (not the per-concept taxes).</summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestos
    {
        public ComprobanteImpuestos()
        {
            Retenciones = new List<ComprobanteImpuestosRetencion>();
            Traslados = new List<ComprobanteImpuestosTraslado>();
        }

        [XmlArray] [XmlArrayItem("Retencion", IsNullable = false)] public List<ComprobanteImpuestosRetencion> Retenciones { get; set; }
        [XmlArray] [XmlArrayItem("Traslado", IsNullable = false)] public List<ComprobanteImpuestosTraslado> Traslados { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosRetencion
    {
        [XmlAttribute] public string Impuesto { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute] public string Impuesto { get; set; }
        [XmlAttribute] public string TipoFactor { get; set; }
        [XmlAttribute] public decimal TasaOCuota { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    /// <summary>The node where the stamp (TimbreFiscalDigital) and the other complements go, as XML.</summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteComplemento
    {
        public ComprobanteComplemento()
        {
            Any = new List<XmlElement>();
        }

        [XmlAnyElement] public List<XmlElement> Any { get; set; }
    }
}
