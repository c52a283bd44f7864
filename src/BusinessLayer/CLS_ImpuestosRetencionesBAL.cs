/*
 * Describes the book that stores withheld taxes. Each row holds a receipt id, a tax name and an
 * amount, and the template is built through the shared book builder.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Book para almacenar la información de los impuestos retenidos.
    /// </summary>
    public class CLS_ImpuestosRetencionesBAL
    {
        public String BookName { get; set; }
        public const String TemplateVersion = "4.4.0.6";

        public CLS_ImpuestosRetencionesBAL()
        {
            // Unlike the other templates, this book name is fixed here instead of being read from
            // a data-layer class.
            BookName = "Aud_ImpuestosRetenciones";
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // IdComprobante is numeric and relates each tax row to its receipt.
            CLS_BookStructure_BAL.AddColumn(columns, "IdComprobante", "Id Comprobante", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "impuesto", "Impuesto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "importe", "Importe", "NUMERO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Impuestos Retenciones.", "Book para almacenar la información de los impuestos retenidos.", TemplateVersion, columns);
        }
    }
}
