/*
 * Describes the RFCArticulo69 book as ten header fields and wraps them into a CLS_BookStructure
 * under the book name kept in CLS_Articulo69DAL. The fields are laid out by
 * CLS_BookStructure_BAL.AddColumn. The class holds no state, so GetBookStructure can be called any
 * number of times and builds a new structure on each call.
 */
using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Clase de logica de negocio para el book RFCArticulo69 (RFC en las listas del articulo 69)
    /// </summary>
    public class CLS_Articulo69BAL
    {
        /// <summary>
        /// Passed on as the template version of the structure; CLS_Articulo69B_BAL uses the same
        /// value.
        /// </summary>
        public const String TemplateVersion = "4.4.5.1";

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book RFCArticulo69: los campos que lee y escribe CLS_Articulo69DAL.
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            try
            {
                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                // Order matters: AddColumn places each field 20 units below the previous one, so
                // RFC sits at Y 5 and Origen, the tenth field (Count 9), at Y 185.
                CLS_BookStructure_BAL.AddColumn(columns, "RFC", "RFC", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "RazonSocial", "Razon Social", "TEXTO");
                // SINO and FECHA fields get length 10 and width 112, while TEXTO fields get length
                // 500 and width 400.
                CLS_BookStructure_BAL.AddColumn(columns, "IsArticulo69", "Articulo 69", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "Tipo", "Tipo", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "EstatusInvestigacion", "Estatus de Investigacion", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "Message", "Mensaje", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "Persona", "Persona", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaInicial", "Fecha Inicial", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaPublicacion", "Fecha de Publicacion", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "Origen", "Origen", "TEXTO");

                return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, CLS_Articulo69DAL.BookName, "RFC Articulo 69",
                    "Book para almacenar los RFC encontrados en las listas del articulo 69.", TemplateVersion, columns);
            }
            catch (Exception ex)
            {
                // Any failure is printed to the console and rethrown as a plain Exception that
                // carries only the prefixed message text.
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #endregion
    }
}
