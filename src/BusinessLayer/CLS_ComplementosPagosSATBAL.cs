/*
 * Describes the six books that hold payment complements imported from the SAT, each built through
 * CLS_BookStructure_BAL with header fields only. Five of the structures start with OperacionIdSAT
 * as a NUMERO field, the link to the parent row. All other values are TEXTO except the payment
 * date, including amounts and exchange rates. The methods are independent and keep no state; the
 * caller decides which of them to install and in what order.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Books del complemento de pagos 1.0 importado del SAT. Cada renglon hijo apunta a su padre con
    /// OperacionIdSAT: el pago al NUM_DOC de gMaestraSAT, el documento relacionado y los impuestos al
    /// pago, la retencion y el traslado a los impuestos.
    /// </summary>
    public class CLS_ComplementosPagosSATBAL
    {
        public const String TemplateVersion = "4.4.0.6";

        /// <summary>
        /// Each call builds a new field collection, so two structures never share field objects.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // Every structure here puts OperacionIdSAT first, so it sits at Y 5 with tab index 0
            // in each form.
            CLS_BookStructure_BAL.AddColumn(columns, "OperacionIdSAT", "Id gMaestraSAT", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "FechaPagoSAT", "Fecha de Pago", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "FormaDePagoPSAT", "Forma de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "MonedaPSAT", "Moneda", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoCambioPSAT", "Tipo de Cambio", "TEXTO");
            // Amounts and the exchange rate are TEXTO, so they are stored as text of up to 500
            // characters with width 400 rather than as NUMERO.
            CLS_BookStructure_BAL.AddColumn(columns, "MontoSAT", "Monto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "NumOperacionSAT", "Numero de Operacion", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "RfcEmisorCtaOrdSAT", "RFC Emisor Cuenta Ordenante", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "NomBancoOrdExtSAT", "Banco Ordenante Extranjero", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CtaOrdenanteSAT", "Cuenta Ordenante", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "RfcEmisorCtaBenSAT", "RFC Emisor Cuenta Beneficiaria", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CtaBeneficiarioSAT", "Cuenta Beneficiaria", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoCadPagoSAT", "Tipo Cadena de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CertPagoSAT", "Certificado de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CadPagoSAT", "Cadena de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SelloPagoSAT", "Sello de Pago", "TEXTO");
            // RFCSAT is the seventeenth and last field (Count 16), at Y 325.
            CLS_BookStructure_BAL.AddColumn(columns, "RFCSAT", "RFC", "TEXTO");
            // The book name and its header table are both ComplementosPagosPagoSAT.
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosPagoSAT", "Pagos SAT", "Book para almacenar los pagos de los complementos de pago del SAT.", TemplateVersion, columns);
        }

        public CLS_BookStructure GetBookStructure2(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "OperacionIdSAT", "Id Pago", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "IdDocumentoSAT", "Id Documento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SerieSAT", "Serie", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FolioSAT", "Folio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "MonedaDRSAT", "Moneda", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoCambioDRSAT", "Tipo de Cambio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "MetodoDePagoDRSAT", "Metodo de Pago", "TEXTO");
            // Installment number and the balances before, paid and remaining are TEXTO, like the
            // amounts in the payment book.
            CLS_BookStructure_BAL.AddColumn(columns, "NumParcialidadSAT", "Numero de Parcialidad", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImpSaldoAntSAT", "Saldo Anterior", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImpPagadoSAT", "Importe Pagado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImpSaldoInsolutoSAT", "Saldo Insoluto", "TEXTO");
            // Eleven fields in all; the last, ImpSaldoInsolutoSAT, sits at Y 205.
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosDoctoRelacionadoSAT", "Documentos Relacionados SAT", "Book para almacenar los documentos relacionados de los pagos del SAT.", TemplateVersion, columns);
        }

        public CLS_BookStructure GetBookStructure3(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // Only the two totals are kept at this level; the individual taxes go to the transfer
            // and withholding books, which point back here.
            CLS_BookStructure_BAL.AddColumn(columns, "OperacionIdSAT", "Id Pago", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "TotalImpuestosRetenidosSAT", "Total Impuestos Retenidos", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TotalImpuestosTrasladadosSAT", "Total Impuestos Trasladados", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosImpuestosSAT", "Impuestos de Pagos SAT", "Book para almacenar los impuestos de los pagos del SAT.", TemplateVersion, columns);
        }

        public CLS_BookStructure GetBookStructure4(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // Transfer and withholding rows share ImpuestoSAT and ImporteSAT; only transfers add
            // the factor type and the rate or quota.
            CLS_BookStructure_BAL.AddColumn(columns, "OperacionIdSAT", "Id Impuestos", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImpuestoSAT", "Impuesto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImporteSAT", "Importe", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoFactorSAT", "Tipo Factor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TasaOCuotaSAT", "Tasa o Cuota", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosTrasladoSAT", "Traslados de Pagos SAT", "Book para almacenar los impuestos trasladados de los pagos del SAT.", TemplateVersion, columns);
        }

        public CLS_BookStructure GetBookStructure5(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "OperacionIdSAT", "Id Impuestos", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImpuestoSAT", "Impuesto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ImporteSAT", "Importe", "TEXTO");
            // The withholding book differs from the transfer book only by lacking those two fields
            // and by its name.
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosRetencionSAT", "Retenciones de Pagos SAT", "Book para almacenar los impuestos retenidos de los pagos del SAT.", TemplateVersion, columns);
        }

        /// <summary>
        /// El elemento raiz pago10:Pagos. Ningun codigo del proyecto nombra ni escribe este book, por
        /// eso no lleva campos propios.
        /// </summary>
        public CLS_BookStructure GetBookStructure6(String AssemblyName)
        {
            // Even without fields, the book gets the shared template version, folio 1 and active
            // status from the helper, like the others.
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, "ComplementosPagosSAT", "Complementos de Pago SAT", "Book para almacenar los complementos de pago del SAT.", TemplateVersion, new CLS_Template_Field_Collection());
        }
    }
}
