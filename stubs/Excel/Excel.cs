// Stand-in for Microsoft.Office.Interop.Excel, Excel's COM automation: only the members that
// CLS_Paper_DAL's Excel import (CargarExcel, ConvertToDataTable) calls, so the file builds.
// Excel is a host program that does not run here: creating the Application throws, and the import
// is followed through the code, not run.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    public interface _Application
    {
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class Application : _Application
    {
        public Application()
        {
            throw new NotSupportedException("Excel (COM automation) is a host program that does not run here.");
        }

        public Workbooks Workbooks { get; }
        public void Quit() { }
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null);
        void Close();
    }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public interface Workbook : _Workbook
    {
        Worksheet ActiveSheet { get; }
        Workbooks Workbooks { get; }
    }

    public interface Sheets : IEnumerable { }

    public interface Worksheet
    {
        string Name { get; }
        Range Cells { get; }
    }

    public interface Range
    {
        Range this[object RowIndex, object ColumnIndex] { get; }
        object Value2 { get; }
    }
}
