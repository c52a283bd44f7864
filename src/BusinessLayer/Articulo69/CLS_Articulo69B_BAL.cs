/*
 * Describes the RFCArticulo69B book as sixteen header fields and returns them as a
 * CLS_BookStructure under the book name held by CLS_Articulo69BDAL. Besides the RFC and its name,
 * it keeps three stages of the list: presumed, disproved and definitive. Each stage has a text
 * field plus a SAT date and a DOF date. No state is kept between calls, so each call builds a
 * fresh structure.
 */
using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Clase de logica de negocio para el book RFCArticulo69B (RFC en la lista del articulo 69-B)
    /// </summary>
    public class CLS_Articulo69B_BAL
    {
        /// <summary>
        /// Template version handed to the structure; it is the same value the Articulo 69 book
        /// uses.
        /// </summary>
        public const String TemplateVersion = "4.4.5.1";

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book RFCArticulo69B: los campos que lee y escribe CLS_Articulo69BDAL.
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            try
            {
                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                CLS_BookStructure_BAL.AddColumn(columns, "RFC", "RFC", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "RazonSocial", "Razon Social", "TEXTO");
                // The flag reuses the field name IsArticulo69 from the Articulo 69 book; only its
                // label says 69-B, so code that reads the flag uses one name for both books.
                CLS_BookStructure_BAL.AddColumn(columns, "IsArticulo69", "Articulo 69-B", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "Tipo", "Tipo", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "InfoSATPresunto", "Informacion SAT Presunto", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "InfoDOFPresunto", "Informacion DOF Presunto", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "InfoDesvirtuaron", "Informacion Desvirtuados", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "InfoDefinitivo", "Informacion Definitivo", "TEXTO");
                // The six dates come in SAT and DOF pairs, in the order presumed, disproved,
                // definitive, matching the three Info text fields above.
                CLS_BookStructure_BAL.AddColumn(columns, "FechaSATPresunto", "Fecha SAT Presunto", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaDOFPresunto", "Fecha DOF Presunto", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaSATDesvirtuaron", "Fecha SAT Desvirtuados", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaDOFDesvirtuaron", "Fecha DOF Desvirtuados", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaSATDefinitivo", "Fecha SAT Definitivo", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "FechaDOFDefinitivo", "Fecha DOF Definitivo", "FECHA");
                CLS_BookStructure_BAL.AddColumn(columns, "EstatusInvestigacion", "Estatus de Investigacion", "TEXTO");
                // As the sixteenth field (Count 15), Origen lands at Y 305 (15 times 20 plus 5)
                // with tab index 75 (15 times 5).
                CLS_BookStructure_BAL.AddColumn(columns, "Origen", "Origen", "TEXTO");

                return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, CLS_Articulo69BDAL.BookName, "RFC Articulo 69-B",
                    "Book para almacenar los RFC encontrados en la lista del articulo 69-B.", TemplateVersion, columns);
            }
            catch (Exception ex)
            {
                // A failure is written to the console and replaced by a plain Exception whose
                // message starts with the method name.
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #endregion
    }
}
