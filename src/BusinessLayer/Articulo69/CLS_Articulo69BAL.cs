using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Clase de logica de negocio para el book RFCArticulo69 (RFC en las listas del articulo 69)
    /// </summary>
    public class CLS_Articulo69BAL
    {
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
                String BookDescription = "Book para almacenar los RFC encontrados en las listas del articulo 69.";
                CLS_BookInfo oBookInfo = new CLS_BookInfo();

                oBookInfo.ActualFolio = 1;
                oBookInfo.InitialFolio = 1;
                oBookInfo.LastUser = gUsuario.Login;
                oBookInfo.Name = CLS_Articulo69DAL.BookName;
                oBookInfo.Description = "RFC Articulo 69";
                oBookInfo.HeaderTableName = CLS_Articulo69DAL.BookName;
                oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                AddColumn(columns, "RFC", "RFC", "TEXTO");
                AddColumn(columns, "RazonSocial", "Razon Social", "TEXTO");
                AddColumn(columns, "IsArticulo69", "Articulo 69", "SINO");
                AddColumn(columns, "Tipo", "Tipo", "TEXTO");
                AddColumn(columns, "EstatusInvestigacion", "Estatus de Investigacion", "TEXTO");
                AddColumn(columns, "Message", "Mensaje", "TEXTO");
                AddColumn(columns, "Persona", "Persona", "TEXTO");
                AddColumn(columns, "FechaInicial", "Fecha Inicial", "FECHA");
                AddColumn(columns, "FechaPublicacion", "Fecha de Publicacion", "FECHA");
                AddColumn(columns, "Origen", "Origen", "TEXTO");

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
