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
            if (string.IsNullOrEmpty(HeaderTableName))
                return Series;

            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC", HeaderTableName), ConnectionString);
            foreach (DataRow row in dt.Rows)
            {
                Series.Add(new CLS_SerieInfo()
                {
                    Id = Convert.ToInt32(row["NUM_DOC"]),
                    RFC = row["RFC"].ToString(),
                    OperationType = row["OperationType"] != DBNull.Value ? Convert.ToInt32(row["OperationType"]) : 0,
                    Serie = row["Series"].ToString(),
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
