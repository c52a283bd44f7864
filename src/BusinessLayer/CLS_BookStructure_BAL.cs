/*
 * Shared helpers for the plug-in's simple books. AddColumn stacks fields into a template
 * collection, and GetBookStructure wraps that collection with book data into a CLS_BookStructure.
 * GetOrCreateFormatPrint makes a print report for one document of a book. Book classes call
 * AddColumn repeatedly and then GetBookStructure once. The column count at each AddColumn call
 * decides position and tab order, so the order of the calls is the order of the form.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Arma la estructura de los books sencillos del plug-in: un campo debajo del otro.
    /// </summary>
    internal static class CLS_BookStructure_BAL
    {
        /// <summary>
        /// Agrega un campo a la seccion indicada ('E' encabezado, 'D' detalle) debajo del anterior.
        /// </summary>
        public static void AddColumn(CLS_Template_Field_Collection columns, String FieldName, String Description, String FieldType, char SectionType = 'E')
        {
            CLS_Template_Fields column = new CLS_Template_Fields();
            column.Coord_X = 5;
            // Position comes from the count before adding: the third field (Count 2) gets Y 45 and
            // tab index 10, and X stays 5 for every field.
            column.Coord_Y = 5 + columns.Count * 20;
            column.Description = Description;
            column.Documentation = Description;
            column.FieldName = FieldName;
            column.FieldType = FieldType;
            column.isMandatory = false;
            // TEXTO and CLAVE get length 500 and every other type gets 10; width is 400 only for
            // TEXTO, so a CLAVE field is long but only 112 wide.
            column.Length = FieldType == "TEXTO" || FieldType == "CLAVE" ? 500 : 10;
            column.Letter = "";
            column.Read_Only = false;
            column.SectionType = SectionType;
            column.TabIndex = columns.Count * 5;
            column.Width = FieldType == "TEXTO" ? 400 : 112;
            columns.Add(column);
        }

        /// <summary>
        /// Crea la estructura del book con sus campos.
        /// </summary>
        public static CLS_BookStructure GetBookStructure(String _AssemblyName, String BookName, String Description, String BookDescription, String TemplateVersion, CLS_Template_Field_Collection columns)
        {
            CLS_BookInfo oBookInfo = new CLS_BookInfo();
            // Both the current and the initial folio start at 1 for a new book.
            oBookInfo.ActualFolio = 1;
            oBookInfo.InitialFolio = 1;
            // The last user is whoever is logged in when the structure is built.
            oBookInfo.LastUser = gUsuario.Login;
            oBookInfo.Name = BookName;
            oBookInfo.Description = Description;
            // The header table takes the book's own name.
            oBookInfo.HeaderTableName = BookName;
            oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template oTemplateStructure = new CLS_Template();
            oTemplateStructure.Description = BookName;
            oTemplateStructure.Fields = columns;
            oTemplateStructure.Version = TemplateVersion;

            return new CLS_BookStructure(_AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
        }

        /// <summary>
        /// Obtiene o crea el formato de impresion de un book: el reporte que lee un documento
        /// (@NUM_DOC) con su detalle, cuando el book tiene. Regresa su Id.
        /// </summary>
        public static int GetOrCreateFormatPrint(String ReportName, String Description, String BookName, String ConnectionString)
        {
            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            CLS_ReportInfo info = reportBAL.GetReport(ReportName);
            // A report already saved under ReportName is reused by its Id, so a second call does
            // not create another one, and the other arguments are then ignored.
            if (info != null && info.Id > 0)
                return info.Id;

            CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            // A null or empty detail table name is taken to mean the book has no detail section.
            String Detail = maestra.GetDetailTableName(BookName);
            info = new CLS_ReportInfo();
            info.Name = ReportName;
            info.Description = Description;
            info.ReportType = CLS_ReportInfo.eReportType.Query;
            // With a detail table, the LEFT JOIN keeps a document without detail rows as one row
            // with empty detail columns, and rows are ordered by CONT_DET. Table names are put
            // into the SQL text; only @NUM_DOC is a parameter.
            info.SQLStatement = String.IsNullOrEmpty(Detail)
                ? String.Format("SELECT * FROM {0} WHERE NUM_DOC = @NUM_DOC", maestra.GetHeaderTableName(BookName))
                : String.Format("SELECT E.*, D.* FROM {0} E LEFT JOIN {1} D ON D.NUM_DOC = E.NUM_DOC WHERE E.NUM_DOC = @NUM_DOC ORDER BY D.CONT_DET", maestra.GetHeaderTableName(BookName), Detail);
            // The report asks for the document number as a mandatory numeric value, compared with
            // equality.
            CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
            question.FilterName = "@NUM_DOC";
            question.FilterPrompt = "Documento";
            question.FieldType = "NUMERO";
            question.CompareOperator = "=";
            question.Obligatorio = true;
            // The Id returned by Save is the method's result.
            return reportBAL.Save(info, new List<CLS_ReportQuestionInfo>() { question });
        }
    }
}
