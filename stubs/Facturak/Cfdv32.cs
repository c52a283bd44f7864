// Stand-in for Facturak's CFDI 3.2 document classes (EntityObjects.cfdv3_2), generated there from the
// SAT's published schema cfdv32.xsd (namespace http://www.sat.gob.mx/cfd/3) and read with XmlSerializer.
// Only the nodes and attributes the project's files use are declared; XmlSerializer skips the others.
// Attribute names are the schema's (3.2 writes most of them in lower case: rfc, subTotal, ...).
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2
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

        public ComprobanteEmisor Emisor { get; set; }
        public ComprobanteReceptor Receptor { get; set; }
        [XmlArray] [XmlArrayItem("Concepto", IsNullable = false)] public List<ComprobanteConcepto> Conceptos { get; set; }
        public ComprobanteImpuestos Impuestos { get; set; }
        public ComprobanteComplemento Complemento { get; set; }

        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string serie { get; set; }
        [XmlAttribute] public string folio { get; set; }
        [XmlAttribute] public string formaDePago { get; set; }
        [XmlAttribute] public string condicionesDePago { get; set; }
        [XmlAttribute] public decimal subTotal { get; set; }
        /// <summary>
        /// In cfdv32.xsd descuento is optional. Here a file without it reads as 0, and nothing
        /// tells a missing discount from a zero one.
        /// </summary>
        [XmlAttribute] public decimal descuento { get; set; }
        [XmlAttribute] public string TipoCambio { get; set; }
        [XmlAttribute] public string Moneda { get; set; }
        [XmlAttribute] public decimal total { get; set; }
        [XmlAttribute] public ComprobanteTipoDeComprobante tipoDeComprobante { get; set; }
        [XmlAttribute] public string metodoDePago { get; set; }
        [XmlAttribute] public string LugarExpedicion { get; set; }

        private static XmlSerializer Serializer
        {
            get { return serializer ?? (serializer = new XmlSerializer(typeof(Comprobante))); }
        }

        /// <summary>Reads a CFDI 3.2 file.</summary>
        public static Comprobante LoadFromFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
                return (Comprobante)Serializer.Deserialize(stream);
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteEmisor
    {
        [XmlAttribute] public string rfc { get; set; }
        [XmlAttribute] public string nombre { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteReceptor
    {
        public t_Ubicacion Domicilio { get; set; }
        [XmlAttribute] public string rfc { get; set; }
        [XmlAttribute] public string nombre { get; set; }
    }

    [XmlType(Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class t_Ubicacion
    {
        [XmlAttribute] public string calle { get; set; }
        [XmlAttribute] public string noExterior { get; set; }
        [XmlAttribute] public string noInterior { get; set; }
        [XmlAttribute] public string colonia { get; set; }
        [XmlAttribute] public string localidad { get; set; }
        [XmlAttribute] public string referencia { get; set; }
        [XmlAttribute] public string municipio { get; set; }
        [XmlAttribute] public string estado { get; set; }
        [XmlAttribute] public string pais { get; set; }
        [XmlAttribute] public string codigoPostal { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteConcepto
    {
        [XmlAttribute] public decimal cantidad { get; set; }
        [XmlAttribute] public string unidad { get; set; }
        [XmlAttribute] public string noIdentificacion { get; set; }
        [XmlAttribute] public string descripcion { get; set; }
        [XmlAttribute] public decimal valorUnitario { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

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
        [XmlAttribute] public ComprobanteImpuestosRetencionImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute] public ComprobanteImpuestosTrasladoImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal tasa { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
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

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public enum ComprobanteTipoDeComprobante { ingreso, egreso, traslado }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public enum ComprobanteImpuestosRetencionImpuesto { ISR, IVA }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public enum ComprobanteImpuestosTrasladoImpuesto { IVA, IEPS }
}
