/*
 * Overrides the Facturak master field-name set so each overridden property returns a gMaestraSAT
 * column name instead of the base one. Code that builds column lists or queries through a
 * FieldNames instance reaches the SAT master table simply by receiving this subclass. Most names
 * are the property name plus SAT, but several are spelled differently, so a rename has to match
 * the real column, not the property.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Column names of the SAT master book gMaestraSAT: every field of the master record resolves to
    /// its SAT column.
    /// </summary>
    public class CLS_gMaestraSATFieldNames : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gMaestraInfo.FieldNames
    {
        /// <summary>
        /// Lower-case uuid maps to upper-case UUIDSAT, the same string
        /// CLS_gComprobanteSATFieldNames returns for its UUID.
        /// </summary>
        public override string uuid { get { return "UUIDSAT"; } }
        /// <summary>
        /// VersionCFDI maps to VersionSAT, without the CFDI part.
        /// </summary>
        public override string VersionCFDI { get { return "VersionSAT"; } }
        public override string TipoComprobante { get { return "TipoComprobanteSAT"; } }
        public override string Serie { get { return "SerieSAT"; } }
        public override string Folio { get { return "FolioSAT"; } }
        public override string FechaTimbrado { get { return "FechaTimbradoSAT"; } }
        public override string FechaFacturacion { get { return "FechaFacturacionSAT"; } }
        public override string RFCEmisor { get { return "RFCEmisorSAT"; } }
        public override string RazonSocialEmisor { get { return "RazonSocialEmisorSAT"; } }
        public override string RFCReceptor { get { return "RFCReceptorSAT"; } }
        public override string RazonSocialReceptor { get { return "RazonSocialReceptorSAT"; } }
        public override string Subtotal { get { return "SubtotalSAT"; } }
        public override string Descuento { get { return "DescuentoSAT"; } }
        public override string Iva { get { return "IvaSAT"; } }
        public override string ISHPorcentaje { get { return "ISHPorcentajeSAT"; } }
        public override string ISHImporte { get { return "ISHImporteSAT"; } }
        public override string Total { get { return "TotalSAT"; } }
        public override string Moneda { get { return "MonedaSAT"; } }
        /// <summary>
        /// TipoDeCambio drops the De: the column is TipoCambioSAT.
        /// </summary>
        public override string TipoDeCambio { get { return "TipoCambioSAT"; } }
        /// <summary>
        /// Año is written AnioSAT, with ni in place of the ñ.
        /// </summary>
        public override string Año { get { return "AnioSAT"; } }
        public override string Mes { get { return "MesSAT"; } }
        public override string Origen { get { return "OrigenSAT"; } }
        public override string AgrupacionId { get { return "AgrupacionIdSAT"; } }
        public override string Cancelado { get { return "CanceladoSAT"; } }
        public override string CanceladoContabilizado { get { return "CanceladoContabilizadoSAT"; } }
        public override string AcuseCancelado { get { return "AcuseCanceladoSAT"; } }
        public override string IsValid { get { return "IsValidSAT"; } }
        public override string Informacion { get { return "InformacionSAT"; } }
        /// <summary>
        /// XML becomes XmlSAT, with the casing changed.
        /// </summary>
        public override string XML { get { return "XmlSAT"; } }
        public override string IdPDF { get { return "IdPDFSAT"; } }
        public override string ClaveNomina { get { return "ClaveNominaSAT"; } }
        public override string TipoNomina { get { return "TipoNominaSAT"; } }
        public override string PeriodicidadPago { get { return "PeriodicidadPagoSAT"; } }
        public override string FechaPago { get { return "FechaPagoSAT"; } }
        public override string MontoPago { get { return "MontoPagoSAT"; } }
        public override string FormaDePago { get { return "FormaDePagoSAT"; } }
        public override string MetodoDePago { get { return "MetodoDePagoSAT"; } }
        public override string LugarExpedicion { get { return "LugarExpedicionSAT"; } }
    }
}
