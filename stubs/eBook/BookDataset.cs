// Stand-in for the platform's book dataset (eBook): the rows of a book as DataTables, the header
// table being the one the project reads.
using System.Data;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>Rows of a book: HeaderTable holds the header rows, with the book's column names.</summary>
    public class CLS_BookDataset
    {
        public DataTable HeaderTable { get; set; }
    }
}
