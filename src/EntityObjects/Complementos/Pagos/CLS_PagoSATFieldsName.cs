/*
 * Two field-name sets for the payments complement, each overriding a Facturak FieldNames class so
 * its properties return the SAT-suffixed columns of the payment and related-document books. Code
 * working through the base FieldNames reaches the SAT books by receiving these subclasses.
 */
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    /// <summary>
    /// Columnas del book ComplementosPagosPagoSAT: las del pago de Facturak con el sufijo SAT.
    /// NUM_DOC no lleva sufijo.
    /// </summary>
    public class CLS_PagoSATFieldsName : CLS_Pago.FieldNames
    {
        /// <summary>
        /// Both sets map OperacionId to OperacionIdSAT, the column name shared by the payment and
        /// related-document books.
        /// </summary>
        public override string OperacionId { get { return "OperacionIdSAT"; } }
        public override string FechaPago { get { return "FechaPagoSAT"; } }
        public override string FormaDePagoP { get { return "FormaDePagoPSAT"; } }
        public override string MonedaP { get { return "MonedaPSAT"; } }
        public override string TipoCambioP { get { return "TipoCambioPSAT"; } }
        public override string Monto { get { return "MontoSAT"; } }
        public override string NumOperacion { get { return "NumOperacionSAT"; } }
        public override string RfcEmisorCtaOrd { get { return "RfcEmisorCtaOrdSAT"; } }
        public override string NomBancoOrdExt { get { return "NomBancoOrdExtSAT"; } }
        public override string CtaOrdenante { get { return "CtaOrdenanteSAT"; } }
        public override string RfcEmisorCtaBen { get { return "RfcEmisorCtaBenSAT"; } }
        public override string CtaBeneficiario { get { return "CtaBeneficiarioSAT"; } }
        public override string TipoCadPago { get { return "TipoCadPagoSAT"; } }
        public override string CertPago { get { return "CertPagoSAT"; } }
        public override string CadPago { get { return "CadPagoSAT"; } }
        public override string SelloPago { get { return "SelloPagoSAT"; } }
        /// <summary>
        /// RFC follows the same rule and becomes RFCSAT.
        /// </summary>
        public override string RFC { get { return "RFCSAT"; } }
    }

    /// <summary>
    /// Columnas del book ComplementosPagosDoctoRelacionadoSAT: las del documento relacionado de
    /// Facturak con el sufijo SAT. NUM_DOC no lleva sufijo.
    /// </summary>
    public class CLS_DoctoRelacionadoSATFieldsName : CLS_DoctoRelacionado.FieldNames
    {
        public override string OperacionId { get { return "OperacionIdSAT"; } }
        /// <summary>
        /// IdDocumento becomes IdDocumentoSAT; every override in this set is the property name plus
        /// SAT.
        /// </summary>
        public override string IdDocumento { get { return "IdDocumentoSAT"; } }
        /// <summary>
        /// SerieSAT and FolioSAT are the same strings the master set returns for its Serie and
        /// Folio, but here they name columns of the related-document book.
        /// </summary>
        public override string Serie { get { return "SerieSAT"; } }
        public override string Folio { get { return "FolioSAT"; } }
        public override string MonedaDR { get { return "MonedaDRSAT"; } }
        public override string TipoCambioDR { get { return "TipoCambioDRSAT"; } }
        public override string MetodoDePagoDR { get { return "MetodoDePagoDRSAT"; } }
        public override string NumParcialidad { get { return "NumParcialidadSAT"; } }
        /// <summary>
        /// The three amount columns keep their full names before the suffix: ImpSaldoAntSAT,
        /// ImpPagadoSAT and ImpSaldoInsolutoSAT.
        /// </summary>
        public override string ImpSaldoAnt { get { return "ImpSaldoAntSAT"; } }
        public override string ImpPagado { get { return "ImpPagadoSAT"; } }
        public override string ImpSaldoInsoluto { get { return "ImpSaldoInsolutoSAT"; } }
    }
}
