/*
 * Describes the book of SAT vouchers downloaded per day. The constructor takes the book name from
 * CLS_RegistroComprobantesDescargados_DAL, and GetBookStructure builds eight header columns and
 * hands them to CLS_BookStructure_BAL.
 */
using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Book para almacenar por dia los comprobantes descargados del SAT.
    /// </summary>
    public class CLS_RegistroComprobantesDescargados_BAL
    {
        public String BookName { get; set; }
        public const String TemplateVersion = "4.4.0.6";

        public CLS_RegistroComprobantesDescargados_BAL()
        {
            // The name is settable, so a caller may replace it after construction;
            // GetBookStructure uses whatever value the property holds when it is called.
            BookName = CLS_RegistroComprobantesDescargados_DAL.BookName;
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // The date is stored as three separate numeric columns, ANIO, MES and DIA, rather than
            // one date field, so a day is told apart by all three together.
            CLS_BookStructure_BAL.AddColumn(columns, "ANIO", "Año", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "MES", "Mes", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "DIA", "Dia", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "TOTAL", "Total de Comprobantes", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "DOWNLOADED", "Descargado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "LASTDATE", "Fecha Ultimo Comprobante", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "SERIEFOLIO", "Serie Folio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoComprobante", "Tipo de Comprobante", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Registro de Descargas SAT", "Book para almacenar por dia los comprobantes descargados del SAT.", TemplateVersion, columns);
        }
    }
}
