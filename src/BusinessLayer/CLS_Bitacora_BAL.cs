/*
 * Keeps the SAT import log. It covers the log book's structure of nine header fields, one insert
 * per event through Save, and a read-only query view over the book. ConnectionString is copied
 * from the system configuration when the object is built and is used by Save.
 * GetOrCreateBitacoraSubset looks the book up by name, so it returns null until the book has been
 * installed.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio de la bitacora de importacion SAT (book gBitacoraSAT)
    /// </summary>
    public class CLS_Bitacora_BAL
    {
        public const String BookName = "gBitacoraSAT";
        /// <summary>
        /// This book's template version differs from the 4.4.x versions used by the article 69 and
        /// payment books.
        /// </summary>
        public const String TemplateVersion = "4.5.0.6";
        public String ConnectionString { get; set; }

        public CLS_Bitacora_BAL()
        {
            // The value is read once here: reassigning CONFIG.SystemConnectionString later does
            // not change an existing instance, though the property can still be set directly.
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Unlike the article 69 classes, this method has no try/catch, so exceptions from building
        /// the structure reach the caller unchanged.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, "FileNameSAT", "Archivo", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FullFileNameSAT", "Ruta del Archivo", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "XMLSAT", "XML", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "OrigenSAT", "Origen", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "UsuarioSAT", "Usuario", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EventoSAT", "Evento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "MessageSAT", "Mensaje", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FechaImportacionSAT", "Fecha de Importacion", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "FechaDeEventoSAT", "Fecha del Evento", "FECHA");
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Bitacora SAT", "Book para almacenar la bitacora de importacion de comprobantes del SAT.", TemplateVersion, columns);
        }

        /// <summary>
        /// Guarda un evento de la bitacora; regresa su NUM_DOC.
        /// </summary>
        public int Save(CLS_BitacoraInfo BitacoraInfo)
        {
            // These field names must match those added in GetBookStructure; each value of
            // BitacoraInfo goes into the column of the same meaning.
            List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();
            Fields.Add(new CLS_FieldValues("FileNameSAT", BitacoraInfo.FileName, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("FullFileNameSAT", BitacoraInfo.FullFileName, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("XMLSAT", BitacoraInfo.XML, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("OrigenSAT", BitacoraInfo.Origen, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("UsuarioSAT", BitacoraInfo.Usuario, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("EventoSAT", BitacoraInfo.Evento, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("MessageSAT", BitacoraInfo.Message, ModEnums.FieldType.FftString));
            // Dates are written in the sortable "s" format, yyyy-MM-ddTHH:mm:ss, which carries no
            // time zone.
            Fields.Add(new CLS_FieldValues("FechaImportacionSAT", BitacoraInfo.FechaImportacion.ToString("s"), ModEnums.FieldType.DateTime));
            Fields.Add(new CLS_FieldValues("FechaDeEventoSAT", BitacoraInfo.FechaDeEvento.ToString("s"), ModEnums.FieldType.DateTime));
            // The new document number is stored on the passed object as well as returned, so the
            // caller's instance holds its Id afterwards.
            BitacoraInfo.Id = Functions.InsertinBook(BookName, Fields, null, ConnectionString);
            return BitacoraInfo.Id;
        }

        /// <summary>
        /// Obtiene o crea la vista de consulta de la bitacora.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateBitacoraSubset()
        {
            CLS_SubSet subsetBal = new CLS_SubSet();
            // An existing view is returned as it is, without checking its settings against the
            // ones assigned below.
            CLS_SubsetInfo subsetInfo = subsetBal.GetSubSetConfiguration(BookName);
            if (subsetInfo != null)
                return subsetInfo;

            int bookId = new CLS_Book().GetId(BookName);
            // A book id of zero or less means the book is not installed; in that case no view is
            // created and null is returned.
            if (bookId <= 0)
                return null;

            subsetInfo = new CLS_SubsetInfo();
            subsetInfo.ReadOnly = true;
            // The code is the book name, the same key passed to GetSubSetConfiguration above, so a
            // later call finds this view.
            subsetInfo.Code = BookName;
            subsetInfo.DisplayExcelButton = true;
            subsetInfo.SourceId = bookId;
            subsetInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Query;
            subsetInfo.Title = "Bitacora de Importacion SAT";
            // An empty process list is assigned rather than leaving the property null.
            subsetInfo.Processes = new List<CLS_SubsetProcessInfo>();
            // The Id returned by Save is stored on the info before it is handed back.
            subsetInfo.Id = subsetBal.Save(subsetInfo);
            return subsetInfo;
        }

        /// <summary>
        /// Las columnas de la bitacora ya forman parte de la estructura del book.
        /// </summary>
        public void AltergBitacora()
        {
        }
    }
}
