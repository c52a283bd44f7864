using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para los nombres de los grupos de comprobantes SAT (book gGruposNombreSAT).
    /// </summary>
    public class CLS_GruposNombresSAT_BAL
    {
        public const String TemplateVersion = "4.4.5.1";

        /// <summary>
        /// Obtiene la estructura del book de nombres de grupos
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            CLS_GruposNombresSAT_DAL dal = new CLS_GruposNombresSAT_DAL();
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, dal.FieldName.Nombre, "Nombre", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, dal.BookName, "Nombres de Grupos SAT",
                "Book para almacenar los nombres de los grupos de comprobantes.", TemplateVersion, columns);
        }
    }
}
