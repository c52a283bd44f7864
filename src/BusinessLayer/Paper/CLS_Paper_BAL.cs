/*
 * Defines the MaestraSAT book structure that holds Paper's SAP records. GetBookStructure collects
 * thirty header columns and hands them, with the book name taken from CLS_Paper_DAL, to
 * CLS_BookStructure_BAL. The class keeps no state beyond its version constant.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Clase de logica de negocio del registro de SAP de Paper (book MaestraSAP)
    /// </summary>
    public class CLS_Paper_BAL
    {
        /// <summary>
        /// Same version string that CLS_BitacoraPaper_BAL and CLS_ConfPaper_BAL give their Paper
        /// books.
        /// </summary>
        public const String TemplateVersion = "4.2.2.0";

        /// <summary>
        /// Obtiene la estructura del book MaestraSAP: los campos que CLS_Paper_DAL lee y escribe.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            // A new collection is built on each call, so structures returned by separate calls
            // share no column list.
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // No column here is flagged 'D', so all are header fields. One row holds a document,
            // its company, customer and vendor, the CFDI with its SAP registration, and the
            // payment with its own SAP registration.
            CLS_BookStructure_BAL.AddColumn(columns, "DocumentCode", "Codigo de Documento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptionDate", "Fecha de Recepcion", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "BatchNumber", "Lote", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "CompanyCode", "Codigo de Empresa", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CompanyName", "Empresa", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CompanyRFC", "RFC de Empresa", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CustomerNumber", "Numero de Cliente", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CustomerName", "Cliente", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CustomerRFC", "RFC de Cliente", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "VendorNumber", "Numero de Proveedor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "VendorName", "Proveedor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "VendorRFC", "RFC de Proveedor", "TEXTO");
            // The Cfdi* group and the Payment* group mirror each other: UUID, total, currency,
            // exchange rate, SAP number and SAP date. One row therefore carries both documents
            // side by side.
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiDocumentType", "Tipo de Documento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiUUID", "UUID del CFDI", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiMontoTotal", "Total del CFDI", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiMoneda", "Moneda del CFDI", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiTipodecambio", "Tipo de Cambio del CFDI", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "fdiTaxCode", "Codigo de Impuesto", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiPaymentTerms", "Condiciones de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiNumRegistroSAP", "Registro SAP del CFDI", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiFechaRegistroSAP", "Fecha de Registro SAP del CFDI", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentBanckName", "Banco del Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentUUID", "UUID del Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentMontoTotal", "Total del Pago", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentMoneda", "Moneda del Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentTipodeCambio", "Tipo de Cambio del Pago", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentNumRegistroSAP", "Registro SAP del Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentFechaRegistroSAP", "Fecha de Registro SAP del Pago", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "ProfitCenter", "Centro de Beneficio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "InvoiceDocNum", "Documento de Factura", "TEXTO");

            // The book name comes from CLS_Paper_DAL, so this structure and that data access class
            // name the same book.
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, CLS_Paper_DAL.BookName, "Registro SAP Paper",
                "Book para almacenar los registros de SAP de Paper.", TemplateVersion, columns);
        }
    }
}
