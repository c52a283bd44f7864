using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para los grupos de comprobantes SAT (el book de CLS_GruposComprobantesSAT_DAL).
    /// </summary>
    public class CLS_GruposComprobantesSAT_BAL
    {
        public const String TemplateVersion = "4.4.5.1";

        /// <summary>
        /// Obtiene la estructura del book de grupos de comprobantes
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            CLS_GruposComprobantesSAT_DAL dal = new CLS_GruposComprobantesSAT_DAL();
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, dal.FieldName.IdGrupoNombre, "Grupo", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, dal.FieldName.IdgMaestra, "Comprobante", "NUMERO");
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, dal.BookName, "Grupos de Comprobantes SAT",
                "Book para almacenar los comprobantes de cada grupo.", TemplateVersion, columns);
        }
    }
}
