using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Clase de logica de negocio de la bitacora de importacion de Paper (book BitacoraPaper)
    /// </summary>
    public class CLS_BitacoraPaper_BAL
    {
        public const String TemplateVersion = "4.2.2.0";

        /// <summary>
        /// Obtiene la estructura del book BitacoraPaper: un encabezado por archivo y en el detalle
        /// sus lineas, con los campos que CLS_BitacoraPaper_DAL lee y escribe.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "FileName", "Archivo", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FechaImportacion", "Fecha de Importacion", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "UsuarioPaper", "Usuario", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "Procesado", "Procesado", "SINO");
            CLS_BookStructure_BAL.AddColumn(columns, "ErrorImportacion", "Error de Importacion", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "Linea", "Linea", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "Origen", "Origen", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiUUID", "UUID", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "Importado", "Importado", "SINO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "ErrorPaper", "Error", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "PaymentNumRegistroSAP", "Registro SAP del Pago", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "CFDINumRegistroSAP", "Registro SAP del CFDI", "TEXTO", 'D');

            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, CLS_BitacoraPaper_DAL.BookName, "Bitacora Paper",
                "Book para almacenar la bitacora de importacion de archivos de Paper.", TemplateVersion, columns);
        }
    }
}
