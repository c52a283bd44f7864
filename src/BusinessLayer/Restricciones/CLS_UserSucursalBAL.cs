/*
 * Describes the book that pairs a user with an assigned branch. The constructor takes the book
 * name from CLS_UserSucursalDAL.m_BookNamePrefix, and GetBookStructure passes two text columns
 * under that name to CLS_BookStructure_BAL.
 */
using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Restricciones;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones
{
    /// <summary>
    /// Book para almacenar las sucursales asignadas a cada usuario.
    /// </summary>
    public class CLS_UserSucursalBAL
    {
        public String BookName { get; set; }
        public const String TemplateVersion = "4.4.0.6";

        public CLS_UserSucursalBAL()
        {
            // Taking the name from the data layer keeps this structure and CLS_UserSucursalDAL on
            // the same book. The property can still be changed before GetBookStructure runs.
            BookName = CLS_UserSucursalDAL.m_BookNamePrefix;
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "AsignadoAUsuario", "Asignado a Usuario", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "Sucursal", "Sucursal", "TEXTO");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Usuarios/Sucursales", "Book para almacenar las sucursales asignadas a cada usuario.", TemplateVersion, columns);
        }
    }
}
