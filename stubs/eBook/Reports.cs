// Stand-in for the platform's report catalogue: reports with their prompts, help tables, OLAP
// cubes and file attachments, kept as catalogue rows (Catalogue.cs).
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.Stubs;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_ReportInfo
    {
        public enum eReportType { Query, Procedural, crystal, SQL, Custom, SQLStatement }
        public int Id { get; set; }
        /// <summary>Whether the plug-in's install (re)writes the report: true until a saved report says otherwise.</summary>
        public bool ActualizarPorChk { get; set; } = true;
        public string Name { get; set; }
        public string Description { get; set; }
        public string SQLStatement { get; set; }
        public eReportType ReportType { get; set; }
    }

    public class CLS_ReportQuestionInfo
    {
        public int Id { get; set; }
        public string FilterName { get; set; }
        public string FilterPrompt { get; set; }
        public string FieldType { get; set; }
        public string CompareOperator { get; set; }
        public bool Obligatorio { get; set; }
        public int HelpId { get; set; }
        public string DefaultValue { get; set; }
    }

    /// <summary>A help table: a lookup over two fields of a book's table.</summary>
    public class CLS_TabEstInfo
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string TableName { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Header1 { get; set; }
        public string Header2 { get; set; }
    }

    public class CLS_OLAPCubeInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ReportSourceId { get; set; }
        public bool AllowExportExcel { get; set; }
        public bool AllowPrintPreview { get; set; }
    }

    public class CLS_FileAttachInfo
    {
        public int Id { get; set; }
        public string ProgramSec { get; set; }
        public int IdSec { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public DateTime AttachDate { get; set; }
        public byte[] FileData { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_ReportBAL
    {
        /// <summary>The report with the name, or null.</summary>
        public CLS_ReportInfo GetReport(string name) { return Catalogue.Find<CLS_ReportInfo>("Name", name); }

        public int Save(CLS_ReportInfo info) { return Save(info, null); }

        /// <summary>Saves the report (by name) and, when given, replaces its prompts; returns its id.</summary>
        public int Save(CLS_ReportInfo info, List<CLS_ReportQuestionInfo> questions)
        {
            info.Id = Catalogue.Save(info, "Name");
            if (questions == null)
                return info.Id;
            Catalogue.Delete(typeof(CLS_ReportQuestionInfo), "ReportId", info.Id);
            foreach (CLS_ReportQuestionInfo question in questions)
                question.Id = Catalogue.Save(question, null, "ReportId", info.Id);
            return info.Id;
        }
    }

    /// <summary>A table of the platform's help lookups.</summary>
    public class CLS_TAB_EST
    {
        /// <summary>The help tables with the description of the example.</summary>
        public List<CLS_TabEstInfo> FindBy(CLS_TabEstInfo example) { return Catalogue.FindAll<CLS_TabEstInfo>("Description", example.Description); }
        public int Insert(CLS_TabEstInfo info) { return Catalogue.Save(info, null); }
    }

    public class CLS_HELP : CLS_TAB_EST
    {
    }


    public class CLS_OLAPCube
    {
        public List<CLS_OLAPCubeInfo> FindBy(CLS_OLAPCubeInfo example) { return Catalogue.FindAll<CLS_OLAPCubeInfo>("Name", example.Name); }
        public int Save(CLS_OLAPCubeInfo info) { return Catalogue.Save(info, "Name"); }
    }

    public class CLS_FileAttach
    {
        public string ConnectionString { get; set; }
        /// <summary>Saves the attachment: an attachment read back (Id set) is rewritten, a new one added.</summary>
        public int Save(CLS_FileAttachInfo info) { return Catalogue.Save(info, "Id"); }

        /// <summary>The newest file attached to the record (program section and id); with withData false, without its bytes.</summary>
        public CLS_FileAttachInfo GetFileAttach(string programSec, int idSec, bool withData)
        {
            CLS_FileAttachInfo found = Catalogue.FindAll<CLS_FileAttachInfo>("ProgramSec", programSec).FindLast(f => f.IdSec == idSec);
            if (found != null && !withData) found.FileData = null;
            return found;
        }
    }
}
