/*
 * Defines the template for the book that holds the temporary FIEL credentials: the certificate
 * path, the key path, the RFC and the private key. It returns the book structure that the shared
 * book builder produces.
 */
using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Book para almacenar la FIEL temporal para las descargas del SAT.
    /// </summary>
    public class CLS_FielTemporal_BAL
    {
        public String BookName { get; set; }
        public const String TemplateVersion = "4.4.0.6";

        public CLS_FielTemporal_BAL()
        {
            // The book name is read from the data layer, so the template and the stored data refer
            // to the same book.
            BookName = CLS_FielTemporal_DAL.BookName;
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "RutaCertificado", "Ruta del Certificado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "RutaKey", "Ruta de la Llave", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "RFC", "RFC", "TEXTO");
            // The private key uses the CLAVE field type, the same type the general configuration
            // uses for the SAT password.
            CLS_BookStructure_BAL.AddColumn(columns, "ClavePrivada", "Clave Privada", "CLAVE");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "FIEL Temporal", "Book para almacenar la FIEL temporal para las descargas del SAT.", TemplateVersion, columns);
        }
    }
}
