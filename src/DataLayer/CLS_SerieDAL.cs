/*
 * Reads the series of the Aud_Series book into CLS_SerieInfo objects. GetSeries asks CLS_MAESTRA
 * for the book's header and detail table names, joins them on NUM_DOC and maps each row. NULL
 * numeric columns become 0 and NULL flags become false. The constructor fills ConnectionString
 * from the system configuration. The same value is handed to CLS_MAESTRA and to the query, so
 * setting it after construction redirects both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the series and folios stored in the Aud_Series book.
    /// </summary>
    public class CLS_SerieDAL
    {
        /// <summary>
        /// Book key that CLS_MAESTRA resolves into the physical header and detail table names; the
        /// value is not itself a table name.
        /// </summary>
        public const string BookName = "Aud_Series";
        public string ConnectionString { get; set; }

        public CLS_SerieDAL()
        {
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Lista las series vivas (NUM_DOC &gt; 0) en el orden en que se capturaron.
        /// </summary>
        public List<CLS_SerieInfo> GetSeries()
        {
            List<CLS_SerieInfo> Series = new List<CLS_SerieInfo>();
            CLS_MAESTRA clsMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            string HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
            // A book with no header table registered gives an empty list instead of a query
            // against a blank table name.
            if (string.IsNullOrEmpty(HeaderTableName))
                return Series;

            // The LEFT JOIN keeps a header that has no detail row; its detail columns arrive as
            // DBNull, which the mapping turns into 0, or into an empty string where ToString is
            // called. Rows with NUM_DOC of 0 or less are left out.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT H.*, D.ApprovalNumber, D.ApprovalYear, D.FirstFolio, D.LastFolio, D.SerialKey, D.XmlFolios FROM {0} H LEFT JOIN {1} D ON D.NUM_DOC = H.NUM_DOC WHERE H.NUM_DOC > 0 ORDER BY H.NUM_DOC",
                HeaderTableName, clsMaestra.GetDetailTableName(BookName)), ConnectionString);
            foreach (DataRow row in dt.Rows)
            {
                // The flag columns use && so a NULL value yields false without reaching
                // Convert.ToBoolean; the numeric columns fall back to 0 the same way through the
                // conditional operator.
                Series.Add(new CLS_SerieInfo()
                {
                    Id = Convert.ToInt32(row["NUM_DOC"]),
                    RFC = row["RFC"].ToString(),
                    OperationType = row["OperationType"] != DBNull.Value ? Convert.ToInt32(row["OperationType"]) : 0,
                    Serie = row["Series"].ToString(),
                    ApprovalNumber = row["ApprovalNumber"] != DBNull.Value ? Convert.ToInt32(row["ApprovalNumber"]) : 0,
                    ApprovalYear = row["ApprovalYear"] != DBNull.Value ? Convert.ToInt32(row["ApprovalYear"]) : 0,
                    FirstFolio = row["FirstFolio"] != DBNull.Value ? Convert.ToInt64(row["FirstFolio"]) : 0,
                    LastFolio = row["LastFolio"] != DBNull.Value ? Convert.ToInt64(row["LastFolio"]) : 0,
                    SerialKey = row["SerialKey"].ToString(),
                    XmlFolios = row["XmlFolios"].ToString(),
                    NextFolio = row["NextFolio"] != DBNull.Value ? Convert.ToInt64(row["NextFolio"]) : 0,
                    Active = row["Active"] != DBNull.Value && Convert.ToBoolean(row["Active"]),
                    BookId = row["BookId"] != DBNull.Value ? Convert.ToInt32(row["BookId"]) : 0,
                    IsRetencion = row["IsRetencion"] != DBNull.Value && Convert.ToBoolean(row["IsRetencion"]),
                    TimbraFactura = row["TimbraFactura"].ToString(),
                    OmitirFactura = row["OmitirFactura"] != DBNull.Value && Convert.ToBoolean(row["OmitirFactura"])
                });
            }
            return Series;
        }
    }
}
