using System;

using FielNames = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69.CLS_HistorialVerificacionArticulo69Info.FielNames;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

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
                String BookDescription = "Book para almacenar el historial de verificaciones del articulo 69.";
                CLS_BookInfo oBookInfo = new CLS_BookInfo();

                oBookInfo.ActualFolio = 1;
                oBookInfo.InitialFolio = 1;
                oBookInfo.LastUser = gUsuario.Login;
                oBookInfo.Name = BookName;
                oBookInfo.Description = "Historial Verificacion Articulo 69";
                oBookInfo.HeaderTableName = BookName;
                oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                AddColumn(columns, FielNames.FechaVerificacion, "Fecha de Verificacion", "FECHA");
                AddColumn(columns, FielNames.TotalVericacion, "Total Verificados", "NUMERO");
                AddColumn(columns, FielNames.CantidadEncontrados, "Cantidad Encontrados", "NUMERO");
                AddColumn(columns, FielNames.CantidadRFCProveedores, "RFC de Proveedores", "NUMERO");
                AddColumn(columns, FielNames.TotalComprobantesProveedores, "Comprobantes de Proveedores", "NUMERO");
                AddColumn(columns, FielNames.MontoTotalProveedores, "Monto de Proveedores", "NUMERO");
                AddColumn(columns, FielNames.CantidadRFCClientes, "RFC de Clientes", "NUMERO");
                AddColumn(columns, FielNames.TotalComprobantesClientes, "Comprobantes de Clientes", "NUMERO");
                AddColumn(columns, FielNames.MontoTotalClientes, "Monto de Clientes", "NUMERO");
                AddColumn(columns, FielNames.TotalComprobantes, "Total de Comprobantes", "NUMERO");
                AddColumn(columns, FielNames.MontoTotalFacturas, "Monto Total de Facturas", "NUMERO");
                AddColumn(columns, FielNames.Articulo, "Articulo", "TEXTO");
                AddColumn(columns, FielNames.Message, "Mensaje", "TEXTO");
                AddColumn(columns, FielNames.Accion, "Accion", "TEXTO");

                CLS_Template oTemplateStructure = new CLS_Template();
                oTemplateStructure.Description = oBookInfo.Name;
                oTemplateStructure.Fields = columns;
                oTemplateStructure.Version = TemplateVersion;

                return new CLS_BookStructure(_AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
            }
            catch (Exception ex)
            {
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Agrega un campo de encabezado debajo del anterior.
        /// </summary>
        private static void AddColumn(CLS_Template_Field_Collection columns, String FieldName, String Description, String FieldType)
        {
            CLS_Template_Fields column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 5 + columns.Count * 20;
            column.Description = Description;
            column.Documentation = Description;
            column.FieldName = FieldName;
            column.FieldType = FieldType;
            column.isMandatory = false;
            column.Length = FieldType == "TEXTO" ? 500 : 10;
            column.Letter = "";
            column.Read_Only = false;
            column.SectionType = 'E';
            column.TabIndex = columns.Count * 5;
            column.Width = FieldType == "TEXTO" ? 400 : 112;
            columns.Add(column);
        }
        #endregion
    }
}
