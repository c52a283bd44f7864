// Stand-in for the platform's subsets (read-only list views over a book or query) and their
// process buttons, kept by Catalogue.cs: a subset is found by its Code, its buttons by the
// subset's id.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.Stubs;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_SubsetInfo
    {
        public enum eSubSetSourceType { Query, ConsultaDinamica, Report }
        public int Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public int SourceId { get; set; }
        public eSubSetSourceType SourceType { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowNew { get; set; }
        public bool ReadOnly { get; set; }
        public bool DisplayEmailButton { get; set; }
        public bool DisplayExcelButton { get; set; }
        public bool DisplayPreviewButton { get; set; }
        public bool AllowDelete { get; set; }
        public bool MultiSelect { get; set; }
        public List<CLS_SubsetProcessInfo> Processes { get; set; }
    }

    /// <summary>A button of a subset that runs a program with parameters.</summary>
    public class CLS_SubsetProcessInfo
    {
        public string ProcessName { get; set; }
        public string FullPath { get; set; }
        public string Parameters { get; set; }
        public bool Visible { get; set; }
        public bool UpdateAfterExecution { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_SubSet
    {
        /// <summary>The subset with its buttons, or null when no subset has the code.</summary>
        public CLS_SubsetInfo GetSubSetConfiguration(string code)
        {
            CLS_SubsetInfo subset = Catalogue.Find<CLS_SubsetInfo>("Code", code);
            if (subset != null)
                subset.Processes = Catalogue.FindAll<CLS_SubsetProcessInfo>("SubsetId", subset.Id);
            return subset;
        }

        /// <summary>Adds the subset, or rewrites it when its Id is saved; its buttons replace the saved ones. Returns its id.</summary>
        public int Save(CLS_SubsetInfo subset)
        {
            int id = Catalogue.Save(subset, "Id");
            if (subset.Processes != null)
            {
                Catalogue.Delete(typeof(CLS_SubsetProcessInfo), "SubsetId", id);
                foreach (CLS_SubsetProcessInfo process in subset.Processes)
                    Catalogue.Save(process, null, "SubsetId", id);
            }
            return id;
        }
    }
}
