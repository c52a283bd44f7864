// Stand-in for the platform's default books of suppliers ("eSupplier") and clients ("eClient"):
// their data classes list the live rows of each book's header table when the book exists.
// No member of the entities is used by the project, so they carry none.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    public class CLS_SupplierInfo { }
    public class CLS_ClientInfo { }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks
{
    public class CLS_SupplierDAO
    {
        public List<CLS_SupplierInfo> GetEntityObjects() { return DefaultBook.Rows("eSupplier").Select(row => new CLS_SupplierInfo()).ToList(); }
    }

    public class CLS_ClientDAL
    {
        public List<CLS_ClientInfo> GetClients() { return DefaultBook.Rows("eClient").Select(row => new CLS_ClientInfo()).ToList(); }
    }

    static class DefaultBook
    {
        public static IEnumerable<DataRow> Rows(string bookName)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA();
            string table = maestra.GetHeaderTableName(bookName);
            if (string.IsNullOrEmpty(table)) return new DataRow[0];
            return LORVAVEX.Stubs.SqliteDb.ExecuteDatatable("select * from [" + table + "] where NUM_DOC > 0", maestra.ConnectionString).Rows.Cast<DataRow>();
        }
    }
}
