/*
 * Ten field-name sets for the foreign-trade complement, each a subclass of a Facturak FieldNames
 * class whose overridden properties return SAT column names. The complement, goods and
 * specific-description sets add only the SAT suffix, and all three map OperacionId to
 * OperacionIdSAT. The party and address sets also put the party name in front, so properties such
 * as Curp or Calle that recur across parties resolve to distinct columns. Code that reads or
 * writes through a base FieldNames instance switches to the SAT columns by receiving one of these
 * subclasses.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

    /// <summary>
    /// Field-name sets of the foreign-trade complement that point every column of the base sets at
    /// the SAT books' columns (ComercioExteriorSAT, ComercioExteriorMercanciaSAT and
    /// MercanciaDescripcionEspecificaSAT), which carry the SAT suffix.
    /// </summary>
    public class CLS_ComercioExteriorSATFieldNames : CLS_ComercioExteriorInfo.FieldNames
    {
        /// <summary>
        /// The complement, goods and description sets all return OperacionIdSAT here, so the three
        /// SAT books share that column name.
        /// </summary>
        public override string OperacionId { get { return "OperacionIdSAT"; } }
        public override string Version { get { return "VersionSAT"; } }
        public override string TipoOperacion { get { return "TipoOperacionSAT"; } }
        public override string ClaveDePedimento { get { return "ClaveDePedimentoSAT"; } }
        public override string NumCertificadoOrigen { get { return "NumCertificadoOrigenSAT"; } }
        public override string NumeroExportadorConfiable { get { return "NumeroExportadorConfiableSAT"; } }
        public override string Incoterm { get { return "IncotermSAT"; } }
        public override string MotivoTraslado { get { return "MotivoTrasladoSAT"; } }
        public override string CertificadoOrigen { get { return "CertificadoOrigenSAT"; } }
        public override string Subdivision { get { return "SubdivisionSAT"; } }
        public override string TipoCambioUSD { get { return "TipoCambioUSDSAT"; } }
        public override string TotalUSD { get { return "TotalUSDSAT"; } }
        public override string Observaciones { get { return "ObservacionesSAT"; } }
    }

    /// <summary>
    /// Goods of the complement; only the overridden properties get SAT columns, and OperacionId
    /// matches the name in the complement set.
    /// </summary>
    public class CLS_MercanciaSATFieldNames : CLS_Mercancia.FieldNames
    {
        public override string OperacionId { get { return "OperacionIdSAT"; } }
        public override string NoIdentificacion { get { return "NoIdentificacionSAT"; } }
        public override string FraccionArancelaria { get { return "FraccionArancelariaSAT"; } }
        public override string UnidadAduana { get { return "UnidadAduanaSAT"; } }
        public override string CantidadAduana { get { return "CantidadAduanaSAT"; } }
        public override string ValorUnitarioAduana { get { return "ValorUnitarioAduanaSAT"; } }
        public override string ValorDolares { get { return "ValorDolaresSAT"; } }
    }

    /// <summary>
    /// Specific description of each good; it shares OperacionIdSAT with the complement and goods
    /// sets.
    /// </summary>
    public class CLS_DescripcionEspecificaSATFieldNames : CLS_DescripcionEspecifica.FieldNames
    {
        public override string OperacionId { get { return "OperacionIdSAT"; } }
        public override string Marca { get { return "MarcaSAT"; } }
        public override string Modelo { get { return "ModeloSAT"; } }
        public override string SubModelo { get { return "SubModeloSAT"; } }
        public override string NumeroSerie { get { return "NumeroSerieSAT"; } }
    }

    /// <summary>
    /// Issuer data: only Curp is overridden, becoming EmisorCurpSAT with the party prefix.
    /// </summary>
    public class CLS_EmisorSATFieldNames : CLS_Emisor.FieldNames
    {
        public override string Curp { get { return "EmisorCurpSAT"; } }
    }

    /// <summary>
    /// Owner data: both columns carry the Propietario prefix.
    /// </summary>
    public class CLS_PropietarioSATFieldNames : CLS_Propietario.FieldNames
    {
        public override string NumRegIdTrib { get { return "PropietarioNumRegIdTribSAT"; } }
        public override string ResidenciaFiscal { get { return "PropietarioResidenciaFiscalSAT"; } }
    }

    /// <summary>
    /// Receiver data: Curp and NumRegIdTrib get the Receptor prefix, so they do not clash with the
    /// issuer's EmisorCurpSAT or the recipient's columns.
    /// </summary>
    public class CLS_ReceptorSATFieldNames : CLS_Receptor.FieldNames
    {
        public override string Curp { get { return "ReceptorCurpSAT"; } }
        public override string NumRegIdTrib { get { return "ReceptorNumRegIdTribSAT"; } }
    }

    /// <summary>
    /// Recipient data: besides Curp and NumRegIdTrib this set also overrides Rfc and Nombre, giving
    /// DestinatarioRfcSAT and DestinatarioNombreSAT.
    /// </summary>
    public class CLS_DestinatarioSATFieldNames : CLS_Destinatario.FieldNames
    {
        public override string Curp { get { return "DestinatarioCurpSAT"; } }
        public override string NumRegIdTrib { get { return "DestinatarioNumRegIdTribSAT"; } }
        public override string Rfc { get { return "DestinatarioRfcSAT"; } }
        public override string Nombre { get { return "DestinatarioNombreSAT"; } }
    }

    /// <summary>
    /// Issuer address: the ten address properties map to Emisor-prefixed SAT columns, for example
    /// Calle to EmisorCalleSAT.
    /// </summary>
    public class CLS_DomicilioEmisorSATFieldNames : CLS_DomicilioEmisor.FieldNames
    {
        public override string Calle { get { return "EmisorCalleSAT"; } }
        public override string NumeroExterior { get { return "EmisorNumeroExteriorSAT"; } }
        public override string NumeroInterior { get { return "EmisorNumeroInteriorSAT"; } }
        public override string Colonia { get { return "EmisorColoniaSAT"; } }
        public override string Localidad { get { return "EmisorLocalidadSAT"; } }
        public override string Referencia { get { return "EmisorReferenciaSAT"; } }
        public override string Municipio { get { return "EmisorMunicipioSAT"; } }
        public override string Estado { get { return "EmisorEstadoSAT"; } }
        public override string Pais { get { return "EmisorPaisSAT"; } }
        public override string CodigoPostal { get { return "EmisorCodigoPostalSAT"; } }
    }

    /// <summary>
    /// Receiver address: the same ten properties as the issuer address with the Receptor prefix, so
    /// ReceptorCalleSAT sits beside EmisorCalleSAT.
    /// </summary>
    public class CLS_DomicilioReceptorSATFieldNames : CLS_DomicilioReceptor.FieldNames
    {
        public override string Calle { get { return "ReceptorCalleSAT"; } }
        public override string NumeroExterior { get { return "ReceptorNumeroExteriorSAT"; } }
        public override string NumeroInterior { get { return "ReceptorNumeroInteriorSAT"; } }
        public override string Colonia { get { return "ReceptorColoniaSAT"; } }
        public override string Localidad { get { return "ReceptorLocalidadSAT"; } }
        public override string Referencia { get { return "ReceptorReferenciaSAT"; } }
        public override string Municipio { get { return "ReceptorMunicipioSAT"; } }
        public override string Estado { get { return "ReceptorEstadoSAT"; } }
        public override string Pais { get { return "ReceptorPaisSAT"; } }
        public override string CodigoPostal { get { return "ReceptorCodigoPostalSAT"; } }
    }

    /// <summary>
    /// Recipient address: the same ten properties with the Destinatario prefix, for example
    /// CodigoPostal to DestinatarioCodigoPostalSAT.
    /// </summary>
    public class CLS_DomicilioDestinatarioSATFieldNames : CLS_DomicilioDestinatario.FieldNames
    {
        public override string Calle { get { return "DestinatarioCalleSAT"; } }
        public override string NumeroExterior { get { return "DestinatarioNumeroExteriorSAT"; } }
        public override string NumeroInterior { get { return "DestinatarioNumeroInteriorSAT"; } }
        public override string Colonia { get { return "DestinatarioColoniaSAT"; } }
        public override string Localidad { get { return "DestinatarioLocalidadSAT"; } }
        public override string Referencia { get { return "DestinatarioReferenciaSAT"; } }
        public override string Municipio { get { return "DestinatarioMunicipioSAT"; } }
        public override string Estado { get { return "DestinatarioEstadoSAT"; } }
        public override string Pais { get { return "DestinatarioPaisSAT"; } }
        public override string CodigoPostal { get { return "DestinatarioCodigoPostalSAT"; } }
    }
}
