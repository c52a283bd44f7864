/*
 * Describes the Aud_UserSerie book, which pairs a user with an assigned series. GetBookStructure
 * passes its two text columns, under the name the instance holds, to CLS_BookStructure_BAL.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones
{
    /// <summary>
    /// Book para almacenar las series asignadas a cada usuario.
    /// </summary>
    public class CLS_UserSerieBAL
    {
        public String BookName { get; set; }
        public const String TemplateVersion = "4.4.0.6";

        public CLS_UserSerieBAL()
        {
            // The name is fixed at construction but the property is settable, so GetBookStructure
            // uses whatever name it holds when called.
            BookName = "Aud_UserSerie";
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "AsignadoAUsuario", "Asignado a Usuario", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "Serie", "Serie", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Usuarios/Series", "Book para almacenar las series asignadas a cada usuario.", TemplateVersion, columns);
        }
    }
}
