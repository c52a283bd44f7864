/*
 * Describes the book that stores one row per verification of RFCs against the article 69 lists.
 * Each row holds when the check ran, how many RFCs were checked and found, supplier and customer
 * counts and amounts, the article, a message and an action. Field names come from the FielNames
 * type of CLS_HistorialVerificacionArticulo69Info, so the book and that entity share one set of
 * names. Renaming a constant there renames the column here. Each call builds a new structure and
 * keeps no state.
 */
using System;

using FielNames = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69.CLS_HistorialVerificacionArticulo69Info.FielNames;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Clase de logica de negocio para el historial de verificaciones de RFC contra las listas del articulo 69
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69BAL
    {
        /// <summary>
        /// Ningun archivo nombra este book; se llama como la entidad que guarda.
        /// </summary>
        public const String BookName = "HistorialVerificacionArticulo69";
        /// <summary>
        /// Template version handed to the structure; it matches the other article 69 books.
        /// </summary>
        public const String TemplateVersion = "4.4.5.1";

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book del historial: los campos de CLS_HistorialVerificacionArticulo69Info.
        /// El Id de la entidad es el NUM_DOC del book.
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            try
            {
                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                // The fourteen fields stack in the order added, from Y 5 for the verification date
                // down to Y 265 for Accion (Count 13).
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.FechaVerificacion, "Fecha de Verificacion", "FECHA");
                // Counts and amounts are NUMERO fields, so AddColumn gives them length 10 and
                // width 112, unlike the 500 and 400 given to the three text fields at the end.
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.TotalVericacion, "Total Verificados", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.CantidadEncontrados, "Cantidad Encontrados", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.CantidadRFCProveedores, "RFC de Proveedores", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.TotalComprobantesProveedores, "Comprobantes de Proveedores", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.MontoTotalProveedores, "Monto de Proveedores", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.CantidadRFCClientes, "RFC de Clientes", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.TotalComprobantesClientes, "Comprobantes de Clientes", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.MontoTotalClientes, "Monto de Clientes", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.TotalComprobantes, "Total de Comprobantes", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.MontoTotalFacturas, "Monto Total de Facturas", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.Articulo, "Articulo", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.Message, "Mensaje", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, FielNames.Accion, "Accion", "TEXTO");

                return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, BookName, "Historial Verificacion Articulo 69",
                    "Book para almacenar el historial de verificaciones del articulo 69.", TemplateVersion, columns);
            }
            catch (Exception ex)
            {
                // Errors are printed to the console and rethrown as a plain Exception carrying
                // only this prefixed message.
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #endregion
    }
}
