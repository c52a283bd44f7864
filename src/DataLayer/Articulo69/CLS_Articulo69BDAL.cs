/*
 * Reads and writes the rows of one eBook header table and answers lookups about RFCs in it. Each
 * method first gets the physical table name by passing BookName to CLS_MAESTRA.GetHeaderTableName.
 * It then runs T-SQL built in the method through SqlHelper, or writes through the book
 * InsertinBook/UpdateinBook functions. A row is live while NUM_DOC is above zero: Delete negates
 * NUM_DOC, and every read of the header table filters num_doc>0. The list queries keep only the
 * newest row per RFC by FHA_ALTA. Caller strings spliced into SQL pass through EscapeSql,
 * CheckStringList, ToIdList or QuoteIdentifier, and errors are rethrown as plain Exception
 * carrying only the message.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using static LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// An instance keeps only a connection string and the last looked-up table name. It is ready
    /// once ConnectionString holds a value, either from the constructor or assigned by the caller,
    /// and it can then be reused for any number of calls.
    /// </summary>
    public class CLS_Articulo69BDAL
    {
        /// <summary>
        /// The book key that most methods hand to GetHeaderTableName, and that Insert and Update
        /// hand to InsertinBook and UpdateinBook. ValidarOrigenRFC instead looks up the eSupplier
        /// and eClient books, and GetRelatedInvoices reads gMaestraSAT directly, so changing this
        /// constant does not affect those two.
        /// </summary>
        public const string BookName = "RFCArticulo69B";

        private string connectionString;
        /// <summary>
        /// Used for the CLS_MAESTRA lookups and the SqlHelper calls in most methods.
        /// GetRelatedInvoices opens its own connection from CONFIG.SystemConnectionString, and
        /// GetListaRFCSucursales uses the connection passed to it, so a value assigned here does
        /// not reach either of them.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// Overwritten by most methods with the name they have just looked up, and read only later
        /// in that same call. GetEntityObject(int) and CambiarEstatusInvestigacion declare a local
        /// with the same name, so they leave this field as it was. Until the first lookup it holds
        /// an empty string.
        /// </summary>
        private string HeaderTableName = string.Empty;


        public CLS_Articulo69BDAL()
       {
            // When the configured string is null or empty, ConnectionString stays null. The caller
            // must then assign it before using any method that reads it, or the lookups and
            // queries have no connection to run on.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
	    }

        #region Common Methods

        /// <summary>
        /// Doubles every single quote so the value can sit between quotes in a T-SQL literal and
        /// still read back as one literal. For example, O'Neil becomes O''Neil, which SQL Server
        /// reads as O'Neil. A null stays null, and string.Format renders it as nothing, so the SQL
        /// gets an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Matches one or more quoted literals separated by commas, each with an optional N prefix,
        /// where an embedded quote must be doubled. For example, 'A', N'B''C' matches, while 'A'B'
        /// and 'A') or ('1' do not. At least one literal is required, so an empty string fails. \z
        /// also rejects a trailing newline, which $ would allow.
        /// </summary>
        private static readonly Regex SqlStringListPattern = new Regex(@"^\s*N?'(?:[^']|'')*'(?:\s*,\s*N?'(?:[^']|'')*')*\s*\z");

        /// <summary>
        /// Guards the RFC lists that callers send already quoted. A list that fails the pattern, or
        /// a null, raises ArgumentException with parameter name ListaRFC. The calling GetListaRFC
        /// overloads catch it and rethrow only its message.
        /// </summary>
        private static string CheckStringList(string list)
        {
            if (list == null || !SqlStringListPattern.IsMatch(list))
                throw new ArgumentException("Formato de lista no válido.", "ListaRFC");
            return list;
        }

        /// <summary>
        /// Rebuilds a comma-separated id list from parsed integers, so only digits and signs reach
        /// the IN clause. For example, " 4,15 , 007" becomes "4,15,7". An empty piece such as
        /// "4,,5" or a null or empty list throws FormatException. A value beyond the int range
        /// throws OverflowException.
        /// </summary>
        private static string ToIdList(string list)
        {
            string[] parts = (list ?? string.Empty).Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = int.Parse(parts[i].Trim()).ToString();
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// Wraps a column name in brackets and doubles any closing bracket, so the name stays one
        /// delimited identifier. For example, FechaSATPresunto becomes [FechaSATPresunto], and a]b
        /// becomes [a]]b].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Delegates to the supplier DAO from the default books without handing it this instance's
        /// ConnectionString. Any failure is rethrown with the method name prefixed to the message,
        /// and the original exception is not attached as inner exception.
        /// </summary>
        public List<CLS_SupplierInfo> GetSuppliers()
        {
            try
            {
                CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_SupplierDAO supplierDAO = new CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_SupplierDAO();
                return supplierDAO.GetEntityObjects();
            }
            catch (Exception exception)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetSuppliers: {0}", exception.Message));
            }
        }

        /// <summary>
        /// Returns the gMaestraSAT invoices tied to the RFC column of the given table. Supplier
        /// invoices are matched on the issuer RFC and client invoices on the receiver RFC, and the
        /// two sets are joined with UNION ALL, so duplicates are kept. A null or empty input
        /// returns null without touching the database.
        /// </summary>
        public DataTable GetRelatedInvoices(DataTable DtArticulo69)
        {
            string Condicion = string.Empty;
            string CondicionReceptor = string.Empty;
            DataTable DtInvoices = null;

            try
            {
                if (DtArticulo69 != null && DtArticulo69.Rows.Count > 0)
                { 

                    StringBuilder SQLCM = new StringBuilder();

                    // Builds one IN clause from every row's RFC. For example, RFCs X and Y give
                    // "and RFCEmisorSAT in ('X','Y',", and the Substring below replaces the
                    // trailing comma with the closing parenthesis.
                    Condicion = "and RFCEmisorSAT in (";
                    foreach (DataRow  row in DtArticulo69.Rows)
                    {
                       Condicion = Condicion + string.Format("'{0}',", EscapeSql(row["RFC"].ToString()));
                    }
                    Condicion = Condicion.Substring(0, Condicion.Length - 1) + ")";

                    // The receiver condition is the same list under the other column name, so both
                    // halves of the union filter on the same RFCs.
                    CondicionReceptor = Condicion.Replace("RFCEmisorSAT", "RFCReceptorSAT");

                    SQLCM.AppendLine("select NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, RFCEmisorSAT as RFC, RazonSocialEmisorSAT,UUIDSAT,");
                    SQLCM.AppendLine("DescuentoSAT,");
                    // Totals are expressed in signed local currency. An 'ingreso' keeps its sign
                    // and any other type is negated. Non-MXN amounts are multiplied by
                    // TipoCambioSAT unless the rate is null or 0, in which case the raw total is
                    // used. For example, USD 100 at 17.5 gives 1750 as ingreso and -1750
                    // otherwise, and MXN 100 as egreso gives -100.
                    SQLCM.AppendLine("case when TipoComprobanteSAT='ingreso' then case when MonedaSAT='MXN' or isnull(TipoCambioSAT,0)=0 then TotalSAT else TotalSAT * TipoCambioSAT end  else case when MonedaSAT='MXN'or isnull(TipoCambioSAT,0)=0 then TotalSAT * -1 else TotalSAT * TipoCambioSAT * -1 end end as TotalSAT,");
                    // Marcar is a constant false bit column added to every row of the result.
                    // Origen carries OrigenSAT, which the WHERE clauses fix to 'Proveedores' in
                    // the first half.
                    SQLCM.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen");
                    SQLCM.AppendLine("from gMaestraSAT ");
                    SQLCM.AppendLine(string.Format("where NUM_DOC > 0 and OrigenSAT = 'Proveedores' {0}",Condicion));
                    SQLCM.AppendLine("union all");
                    // Aliasing the receiver RFC as RFC lines the columns up with the first half. A
                    // UNION takes its column names from the first SELECT, so receiver names arrive
                    // under the RazonSocialEmisorSAT column.
                    SQLCM.AppendLine("select NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, RFCReceptorSAT as RFC, RazonSocialReceptorSAT,UUIDSAT, ");
                    SQLCM.AppendLine("DescuentoSAT,");
                    SQLCM.AppendLine("case when TipoComprobanteSAT='ingreso' then case when MonedaSAT='MXN' or isnull(TipoCambioSAT,0)=0 then TotalSAT else TotalSAT * TipoCambioSAT end  else case when MonedaSAT='MXN'or isnull(TipoCambioSAT,0)=0 then TotalSAT * -1 else TotalSAT * TipoCambioSAT * -1 end end as TotalSAT,");
                    SQLCM.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen");
                    SQLCM.AppendLine("from gMaestraSAT");
                    SQLCM.AppendLine(string.Format("where NUM_DOC > 0 and OrigenSAT = 'Clientes' {0}", CondicionReceptor));
                    
                    // The connection string comes from CONFIG on every call, not from the instance
                    // property, so a value assigned to ConnectionString has no effect here.
                    string connectionString = CONFIG.SystemConnectionString;
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        using (SqlCommand command = new SqlCommand(SQLCM.ToString(), connection))
                        {
                            using (SqlDataAdapter dataAdapter = new SqlDataAdapter (command))
                            {
                                DtInvoices = new DataTable();
                                connection.Open();
                                dataAdapter.Fill(DtInvoices);
                                connection.Close();
                            }
                        }
                    }
                }
                // Still null when the input had no rows. Otherwise it holds the filled table,
                // which may have zero rows if nothing matched.
                return DtInvoices;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoices: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Maps a header-table row to the entity. Every listed column must exist in the row's
        /// table, or the DataRow indexer throws ArgumentException. Rows from the GetListaRFC
        /// methods name their key ID rather than NUM_DOC, so they cannot be passed here as they
        /// are. DBNull columns leave the entity's defaults in place.
        /// </summary>
        public CLS_Articulo69BInfo GetEntityObject(DataRow row)
        {
            CLS_Articulo69BInfo Articulo69Info = new CLS_Articulo69BInfo();

            try
            {
                if (row["NUM_DOC"] != DBNull.Value) Articulo69Info.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["RFC"] != DBNull.Value) Articulo69Info.RFC = row["RFC"].ToString();
                if (row["RazonSocial"] != DBNull.Value) Articulo69Info.RazonSocial = row["RazonSocial"].ToString();
                // The direct cast requires a bit/bool column. Any other type, for example an int
                // 1, throws InvalidCastException, which is rethrown below as a plain Exception.
                if (row["IsArticulo69"] != DBNull.Value) Articulo69Info.IsArticulo69 = (bool)row["IsArticulo69"];                
                if (row["Tipo"] != DBNull.Value) Articulo69Info.Tipo = row["Tipo"].ToString();
                if (row["InfoSATPresunto"] != DBNull.Value) Articulo69Info.InfoSATPresunto = row["InfoSATPresunto"].ToString();
                if (row["InfoDOFPresunto"] != DBNull.Value) Articulo69Info.InfoDOFPresunto = row["InfoDOFPresunto"].ToString();
                if (row["InfoDesvirtuaron"] != DBNull.Value) Articulo69Info.InfoDesvirtuaron = row["InfoDesvirtuaron"].ToString();
                if (row["InfoDefinitivo"] != DBNull.Value) Articulo69Info.InfoDefinitivo = row["InfoDefinitivo"].ToString();
                // For each of the six date columns, a non-null value whose text is empty becomes
                // DateTime.MinValue, and any other value goes through Convert.ToDateTime. A null
                // column skips both branches. Text that does not parse as a date throws
                // FormatException.
                if (row["FechaSATPresunto"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaSATPresunto"].ToString())) { Articulo69Info.FechaSATPresunto = Convert.ToDateTime(row["FechaSATPresunto"]); } else { Articulo69Info.FechaSATPresunto = DateTime.MinValue; }
                if (row["FechaDOFPresunto"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaDOFPresunto"].ToString())) { Articulo69Info.FechaDOFPresunto = Convert.ToDateTime(row["FechaDOFPresunto"]); } else { Articulo69Info.FechaDOFPresunto = DateTime.MinValue; }
                if (row["FechaSATDesvirtuaron"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaSATDesvirtuaron"].ToString())) { Articulo69Info.FechaSATDesvirtuaron = Convert.ToDateTime(row["FechaSATDesvirtuaron"]); } else { Articulo69Info.FechaSATDesvirtuaron = DateTime.MinValue; }
                if (row["FechaDOFDesvirtuaron"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaDOFDesvirtuaron"].ToString())) { Articulo69Info.FechaDOFDesvirtuaron = Convert.ToDateTime(row["FechaDOFDesvirtuaron"]); } else { Articulo69Info.FechaDOFDesvirtuaron = DateTime.MinValue; }
                if (row["FechaSATDefinitivo"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaSATDefinitivo"].ToString())) { Articulo69Info.FechaSATDefinitivo = Convert.ToDateTime(row["FechaSATDefinitivo"]); } else { Articulo69Info.FechaSATDefinitivo = DateTime.MinValue; }
                if (row["FechaDOFDefinitivo"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaDOFDefinitivo"].ToString())) { Articulo69Info.FechaDOFDefinitivo = Convert.ToDateTime(row["FechaDOFDefinitivo"]); } else { Articulo69Info.FechaDOFDefinitivo = DateTime.MinValue; }
                if (row["EstatusInvestigacion"] != DBNull.Value) Articulo69Info.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
                if (row["Origen"] != DBNull.Value) Articulo69Info.Origen = row["Origen"].ToString();

                return Articulo69Info;
            }
            catch (Exception err)
            {
                 // Only the message survives; the exception type and stack of the original error
                 // are not carried into the new exception.
                 throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Loads one live row by document number. It returns null when the book has no table name,
        /// or when no row with that number is above zero. For example, id 0 or a negated id such as
        /// -42 always yields null.
        /// </summary>
        public CLS_Articulo69BInfo GetEntityObject(int id)
        {
            try
            {
                CLS_Articulo69BInfo Articulo69Info = new CLS_Articulo69BInfo();

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                // A local of this name shadows the field, so this lookup leaves the instance's
                // HeaderTableName untouched.
                string HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sSQL = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", HeaderTableName, id);
                    DataTable dataTable = SqlHelper.ExecuteDatatable(sSQL, ConnectionString);

                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // Only the first row is mapped. Because select * returns all the table's
                        // columns, the DataRow overload can find the fixed column names it reads.
                        return GetEntityObject(dataTable.Rows[0]);                  
                    }
                    else
                    {
                        return Articulo69Info = null; 
                    }
                }
                else
                {
                    return Articulo69Info = null; 
                }
            }
            catch (Exception err)
            {
              
                    throw new Exception(err.Message);                                
            }
        }

        /// <summary>
        /// Writes a new header row through InsertinBook using the 16 listed columns. It returns
        /// InsertinBook's result, or 0 when the argument is null or the book has no table name. Any
        /// error, including a NullReferenceException from a null RazonSocial, is rethrown with only
        /// its message.
        /// </summary>
        public int Insert(CLS_Articulo69BInfo Articulo69Info)
        {
            try
            {
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> ListFieldValuesHeader = new List<CLS_FieldValues>(); 
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), FieldType.varchar));
                    // Convert.ToInt32 turns the flag into "1" or "0", the text handed over with
                    // FieldType.bool.
                    ListFieldValuesHeader.Add(new CLS_FieldValues("IsArticulo69", Convert.ToInt32 (Articulo69Info.IsArticulo69).ToString(), FieldType.@bool));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoSATPresunto", Articulo69Info.InfoSATPresunto, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDOFPresunto", Articulo69Info.InfoDOFPresunto, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDesvirtuaron", Articulo69Info.InfoDesvirtuaron, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDefinitivo", Articulo69Info.InfoDefinitivo, FieldType.varchar));
                    // DateTime.ToString uses the current culture's format. A DateTime.MinValue set
                    // by GetEntityObject is also sent as text, like any other date.
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATPresunto", Articulo69Info.FechaSATPresunto.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFPresunto", Articulo69Info.FechaDOFPresunto.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDesvirtuaron", Articulo69Info.FechaSATDesvirtuaron.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDesvirtuaron", Articulo69Info.FechaDOFDesvirtuaron.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDefinitivo", Articulo69Info.FechaSATDefinitivo.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDefinitivo", Articulo69Info.FechaDOFDefinitivo.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, FieldType.varchar));                   

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    MAESTRA.ConnectionString = ConnectionString;
                    // The lookup only gates the write: InsertinBook receives BookName rather than
                    // this table name, so an empty result means nothing is inserted and the method
                    // falls through to return 0.
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, 
                            ListFieldValuesHeader, null, ConnectionString);
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            return 0;
        }

        /// <summary>
        /// Same write as the entity overload, but values come from a DataRow that must contain
        /// every listed column. A DBNull column turns into an empty string through ToString.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> ListFieldValuesHeader = new List<CLS_FieldValues>();
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), FieldType.varchar));
                    // Convert.ToBoolean accepts a bool, a number (where nonzero is true) or the
                    // text "True"/"False". DBNull throws InvalidCastException, and the text "1"
                    // throws FormatException.
                    ListFieldValuesHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), FieldType.@bool));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoSATPresunto", nRow["InfoSATPresunto"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDOFPresunto", nRow["InfoDOFPresunto"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDesvirtuaron", nRow["InfoDesvirtuaron"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDefinitivo", nRow["InfoDefinitivo"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATPresunto", nRow["FechaSATPresunto"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFPresunto", nRow["FechaDOFPresunto"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDesvirtuaron", nRow["FechaSATDesvirtuaron"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDesvirtuaron", nRow["FechaDOFDesvirtuaron"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDefinitivo", nRow["FechaSATDefinitivo"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDefinitivo", nRow["FechaDOFDefinitivo"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("EstatusInvestigacion", nRow["EstatusInvestigacion"].ToString().ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Origen", nRow["Origen"].ToString().ToString(), FieldType.varchar));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    MAESTRA.ConnectionString = ConnectionString;
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName,
                            ListFieldValuesHeader, null, ConnectionString);
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            return 0;
        }

        /// <summary>
        /// Rewrites all 16 columns of the row whose NUM_DOC is Articulo69Info.Id through
        /// UpdateinBook, so any property left unset overwrites the stored value with its default.
        /// </summary>
        public int Update(CLS_Articulo69BInfo Articulo69Info)
        {
            try
            {
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> ListFieldValuesHeader = new List<CLS_FieldValues>();
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, FieldType.varchar));
                    // RazonSocial must not be null here, since ToString is called on it. A null
                    // throws NullReferenceException, which the catch rethrows as a plain
                    // Exception.
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("IsArticulo69", Convert.ToInt32 (Articulo69Info.IsArticulo69).ToString(), FieldType.@bool));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoSATPresunto", Articulo69Info.InfoSATPresunto, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDOFPresunto", Articulo69Info.InfoDOFPresunto, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDesvirtuaron", Articulo69Info.InfoDesvirtuaron, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDefinitivo", Articulo69Info.InfoDefinitivo, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATPresunto", Articulo69Info.FechaSATPresunto.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFPresunto", Articulo69Info.FechaDOFPresunto.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDesvirtuaron", Articulo69Info.FechaSATDesvirtuaron.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDesvirtuaron", Articulo69Info.FechaDOFDesvirtuaron.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDefinitivo", Articulo69Info.FechaSATDefinitivo.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDefinitivo", Articulo69Info.FechaDOFDefinitivo.ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, FieldType.varchar));                   

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    MAESTRA.ConnectionString = ConnectionString;

                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The target row is chosen by the entity's Id, which GetEntityObject fills
                        // from NUM_DOC.
                        return CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName,
                            ListFieldValuesHeader, null, Articulo69Info.Id, ConnectionString);
                    }
                }
                // int.MinValue marks that no update was attempted, because the argument was null
                // or the book has no table name. This keeps it apart from any count UpdateinBook
                // returns.
                return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Same update fed from a DataRow. The key comes from a column named ID, which is the name
        /// the GetListaRFC result tables give to num_doc, so their rows can be passed back here
        /// after editing.
        /// </summary>
        public int Update(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> ListFieldValuesHeader = new List<CLS_FieldValues>();
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), FieldType.@bool));  
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoSATPresunto", nRow["InfoSATPresunto"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDOFPresunto", nRow["InfoDOFPresunto"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDesvirtuaron", nRow["InfoDesvirtuaron"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("InfoDefinitivo", nRow["InfoDefinitivo"].ToString(), FieldType.varchar));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATPresunto", nRow["FechaSATPresunto"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFPresunto", nRow["FechaDOFPresunto"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDesvirtuaron", nRow["FechaSATDesvirtuaron"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDesvirtuaron", nRow["FechaDOFDesvirtuaron"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaSATDefinitivo", nRow["FechaSATDefinitivo"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("FechaDOFDefinitivo", nRow["FechaDOFDefinitivo"].ToString(), FieldType.datetime));
                    ListFieldValuesHeader.Add(new CLS_FieldValues("EstatusInvestigacion", nRow["EstatusInvestigacion"].ToString().ToString(), FieldType.varchar));                   
                    ListFieldValuesHeader.Add(new CLS_FieldValues("Origen", nRow["Origen"].ToString().ToString(), FieldType.varchar));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    MAESTRA.ConnectionString = ConnectionString;

                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Convert.ToInt32 of the ID column throws InvalidCastException when it is
                        // DBNull, and FormatException when it holds non-numeric text.
                        return CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName,
                            ListFieldValuesHeader, null, Convert.ToInt32(nRow["ID"]), ConnectionString);
                    }
                }
                return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Soft-deletes by negating NUM_DOC instead of removing the row. Every read here filters
        /// num_doc&gt;0, so the row disappears from lookups and lists while its data stays in the
        /// table.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;

                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // SELECT @@RowCount makes ExecuteScalar return how many rows changed. For
                    // example, id 42 becomes -42 and the method returns 1, while an unknown id
                    // returns 0. A negative id matches an already negated row and flips it back to
                    // positive.
                    string sSQL = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount", HeaderTableName, id);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sSQL, ConnectionString));
                }
                // int.MinValue when the book has no table name, so no statement ran.
                return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        #region ListaRFC

        /// <summary>
        /// Returns one row per distinct live RFC: that RFC's newest row by FHA_ALTA. The date
        /// columns are cast to date and Marcar is set to 0. When the book has no table name, it
        /// returns an empty DataTable with no columns rather than null.
        /// </summary>
        public DataTable GetListaRFC()
        {
            DataTable Articulo69 = new DataTable();
            StringBuilder SQLCM = new StringBuilder();
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                { 
                    // The temp table stores the six date columns as nvarchar(100). Values from the
                    // header table are converted to text on insert and cast back to date in the
                    // final SELECT.
                    SQLCM.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit)");
                    SQLCM.AppendLine("declare @ID int");
                    SQLCM.AppendLine("declare @RFC nvarchar(30)");
                    SQLCM.AppendLine("set @ID =0");
                    SQLCM.AppendLine("set @RFC =''");
                    // The cursor walks the distinct live RFCs one at a time. For each one, the
                    // loop inserts only the top row of that RFC ordered by FHA_ALTA descending.
                    SQLCM.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    SQLCM.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 ", HeaderTableName));
                    SQLCM.AppendLine("OPEN #ListaNegra  ");
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    SQLCM.AppendLine("INTO @RFC");
                    SQLCM.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    SQLCM.AppendLine("BEGIN  ");
                    SQLCM.AppendLine("insert into #Articulo69B ");
                    // TOP 1 with ORDER BY FHA_ALTA desc keeps the latest entry. For example, an
                    // RFC entered twice, with the later entry marked Definitivo, appears once as
                    // Definitivo. The trailing 0 fills Marcar.
                    SQLCM.AppendLine("select top 1 num_doc,rfc,RazonSocial,Tipo,InfoSATpresunto, InfoDOFpresunto, InfoDesvirtuaron, InfoDefinitivo, FechaSATpresunto, FechaDOFpresunto,");
                    SQLCM.AppendLine("FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,0");
                    SQLCM.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    SQLCM.AppendLine("END");
                    SQLCM.AppendLine("CLOSE #ListaNegra");
                    SQLCM.AppendLine("DEALLOCATE #ListaNegra ");
                    // The cast to date drops the time part from each date column. Sorting by ID
                    // then Origen returns the rows in num_doc order.
                    SQLCM.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    SQLCM.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar  from #Articulo69B ");
                    SQLCM.AppendLine("order by ID,Origen");
                    // The temp table is dropped inside the same batch, so a repeated call on the
                    // same connection can create it again. The final SELECT before it is what
                    // ExecuteDatatable receives.
                    SQLCM.AppendLine("drop table #Articulo69B");
                    return Articulo69 = SqlHelper.ExecuteDatatable(SQLCM.ToString(), ConnectionString);
                }
                else
                {
                    return Articulo69;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public DataTable GetListaRFC(string FHAINI, string FHAFIN,string Campo,string Origen)
        {
            DataTable Articulo69 = new DataTable();
            StringBuilder SQLCM = new StringBuilder();
            string Busqueda = string.Empty;
            string BusquedaOrigen = string.Empty;

            try
            {
                if(Campo=="Todos")
                {
                    Busqueda = " ";

                    if (Origen == "Todos")
                    {
                        BusquedaOrigen = " ";
                    }
                    else
                    {
                        BusquedaOrigen = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }
                else
                {
                    // dateadd(dd, datediff(dd, 0, x), 0) truncates a value to midnight, so both
                    // ends of the BETWEEN compare whole days and are inclusive. For example, a
                    // value at 15:30 on the FHAFIN day still matches. Campo is spliced in as a
                    // bracketed column name, so it must name an existing column.
                    Busqueda = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", QuoteIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));

                    if (Origen == "Todos")
                    {
                        BusquedaOrigen = " ";
                    }
                    else
                    {
                        BusquedaOrigen = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    SQLCM.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit)");
                    SQLCM.AppendLine("declare @ID int");
                    SQLCM.AppendLine("declare @RFC nvarchar(30)");
                    SQLCM.AppendLine("set @ID =0");
                    SQLCM.AppendLine("set @RFC =''");
                    SQLCM.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The filters narrow only which RFCs the cursor visits. The per-RFC query
                    // below does not repeat them, so the row returned for a selected RFC is its
                    // newest live row overall, which may fall outside the date range or have
                    // another origin.
                    SQLCM.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 {1} {2}", HeaderTableName,Busqueda,BusquedaOrigen));
                    SQLCM.AppendLine("OPEN #ListaNegra  ");
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    SQLCM.AppendLine("INTO @RFC");
                    SQLCM.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    SQLCM.AppendLine("BEGIN  ");
                    SQLCM.AppendLine("insert into #Articulo69B ");
                    SQLCM.AppendLine("select top 1 num_doc,rfc,RazonSocial, Tipo,InfoSATpresunto, InfoDOFpresunto, InfoDesvirtuaron, InfoDefinitivo, FechaSATpresunto, FechaDOFpresunto,");
                    SQLCM.AppendLine("FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,0");
                    SQLCM.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    SQLCM.AppendLine("END");
                    SQLCM.AppendLine("CLOSE #ListaNegra");
                    SQLCM.AppendLine("DEALLOCATE #ListaNegra ");
                    SQLCM.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    SQLCM.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar  from #Articulo69B ");
                    SQLCM.AppendLine("order by ID,Origen");
                    SQLCM.AppendLine("drop table #Articulo69B");
                    return Articulo69 = SqlHelper.ExecuteDatatable(SQLCM.ToString(), ConnectionString);
                }
                else
                {
                    return Articulo69;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Validar RFC


        /// <summary>
        /// Checks the newest live row for RFC against the requested Tipo. It returns that row's
        /// num_doc on a match, or when the stored Tipo is empty. It returns 0 when the RFC has no
        /// live row, or when the stored Tipo outranks a requested Presunto. It returns -1 in the
        /// remaining cases and when the book has no table name.
        /// </summary>
        public int ValidarRFC(string RFC,string Tipo)
        {
            DataTable ListaRFC9 = new DataTable();

            try
            {
                string Presunto = "Presunto";
                string Definitivo = "Definitivo";
                string Desvirtuado = "Desvirtuado";

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // TOP 1 ordered by FHA_ALTA desc means the loop below sees at most one row,
                    // the RFC's latest.
                    string sSQL = string.Format("select top 1 num_doc,RFC,RazonSocial,Tipo,InfoSATPresunto,InfoDOFPresunto,InfoDesvirtuaron,InfoDefinitivo,EstatusInvestigacion,FechaSATPresunto,FechaDOFPresunto,FechaSATDesvirtuaron,FechaDOFDesvirtuaron,FechaSATDefinitivo,FechaDOFDefinitivo,IsArticulo69,EstatusInvestigacion,Origen from {0} where num_doc>0  and rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, EscapeSql(RFC));
                    ListaRFC9 = SqlHelper.ExecuteDatatable(sSQL, ConnectionString);
                
                    if (ListaRFC9 != null && ListaRFC9.Rows.Count > 0)
                    {
                        foreach (DataRow row in ListaRFC9.Rows)
                        {
                            // A stored Presunto answers only a Presunto request with num_doc.
                            // Every other requested Tipo gets 0.
                            if (row["Tipo"].ToString() == Presunto.ToString())
                            {
                                if (Tipo == Presunto.ToString()) return Convert.ToInt32(row["num_doc"].ToString());
                                else return 0;
                            }
                            else if (row["Tipo"].ToString() == Definitivo.ToString())
                            {
                                // A stored Definitivo returns num_doc for Definitivo and 0 for
                                // Presunto. For any other request, such as Desvirtuado, no branch
                                // returns, so the loop ends and the method reaches return -1.
                                if (Tipo == Definitivo.ToString())
                                {
                                    return Convert.ToInt32(row["num_doc"].ToString());
                                }
                                else if (Tipo == Presunto.ToString())
                                {
                                    return 0;
                                }
                            }
                            else if (row["Tipo"].ToString() == Desvirtuado.ToString())
                            {
                                // Same shape for Desvirtuado: a match returns num_doc and Presunto
                                // returns 0. For example, a Definitivo request falls through to
                                // -1.
                                if (Tipo == Desvirtuado.ToString())
                                {
                                    return Convert.ToInt32(row["num_doc"].ToString());
                                }
                                else if (Tipo == Presunto.ToString())
                                {
                                    return 0;
                                }
                            }
                            else if (row["Tipo"].ToString() == "") {
                                return Convert.ToInt32(row["num_doc"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // No live row for the RFC gives 0, the same value as a refused Presunto
                        // request.
                        return 0;
                    }               
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Cambiar EstatusInvestigacion

        /// <summary>
        /// Sets the same EstatusInvestigacion on every document number in ListaID and returns the
        /// count of rows changed. The list is rebuilt by ToIdList, so for example "3, 8" becomes IN
        /// (3,8) and returns 2 when both exist. A malformed list throws before any SQL runs.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID,string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo InvestigacionInfo = new CLS_EstatusInvestigacionInfo();

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                // A local of this name shadows the field, so the instance's HeaderTableName keeps
                // its previous value.
                string HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                List<CLS_EstatusInvestigacionInfo> listaInvestigacionInfo = new List<CLS_EstatusInvestigacionInfo>();
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Unlike the reads, this UPDATE has no num_doc>0 filter, so negated numbers in
                    // the list also match soft-deleted rows.
                    string sSQL = string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}' WHERE NUM_DOC in ({2}); SELECT @@RowCount", HeaderTableName, EscapeSql(Estatus), ToIdList(ListaID));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sSQL, ConnectionString));
               }
                // -1 means the book has no table name and nothing was updated.
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Validar Estatus Investigacion RFC


        /// <summary>
        /// Returns every column of the RFC's newest live row, as a table of at most one row. It
        /// returns null only when the book has no table name.
        /// </summary>
        public DataTable ValidarEstatusRFC(string RFC)
        {
            DataTable ListaRFC = new DataTable();

            try
            {             

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sSQL = string.Format("select top 1 * from {0} where num_doc>0 and rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, EscapeSql(RFC));
                    return ListaRFC = SqlHelper.ExecuteDatatable(sSQL, ConnectionString);                  
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #endregion

        /// <summary>
        /// Latest-row-per-RFC list limited to the RFCs in ListaRFC. The list must already be quoted
        /// SQL literals, such as 'X','Y', because it is checked by CheckStringList and spliced in
        /// as given.
        /// </summary>
        public DataTable GetListaRFC(string ListaRFC) {
            DataTable Articulo69 = new DataTable();
            StringBuilder SQLCM = new StringBuilder();
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                // A null or empty list becomes one empty literal, which passes CheckStringList and
                // gives a valid IN clause instead of "in ()".
                if (string.IsNullOrEmpty(ListaRFC)) ListaRFC = "''";
                

                if (!string.IsNullOrEmpty(HeaderTableName))
                {                    
                    SQLCM.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit)");
                    SQLCM.AppendLine("declare @ID int");
                    SQLCM.AppendLine("declare @RFC nvarchar(30)");
                    SQLCM.AppendLine("set @ID =0");
                    SQLCM.AppendLine("set @RFC =''");
                    SQLCM.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The list is validated only here, inside the table-name branch. When the book
                    // has no table name, a malformed list returns an empty DataTable instead of
                    // throwing.
                    SQLCM.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and  rfc in ({1})", HeaderTableName, CheckStringList(ListaRFC)));
                    SQLCM.AppendLine("OPEN #ListaNegra  ");
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    SQLCM.AppendLine("INTO @RFC");
                    SQLCM.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    SQLCM.AppendLine("BEGIN  ");
                    SQLCM.AppendLine("insert into #Articulo69B ");
                    SQLCM.AppendLine("select top 1 num_doc,rfc,RazonSocial,Tipo,InfoSATpresunto, InfoDOFpresunto, InfoDesvirtuaron, InfoDefinitivo, FechaSATpresunto, FechaDOFpresunto,");
                    SQLCM.AppendLine("FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,0");
                    SQLCM.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    SQLCM.AppendLine("END");
                    SQLCM.AppendLine("CLOSE #ListaNegra");
                    SQLCM.AppendLine("DEALLOCATE #ListaNegra ");
                    SQLCM.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    SQLCM.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar  from #Articulo69B ");
                    SQLCM.AppendLine("order by ID,Origen");
                    SQLCM.AppendLine("drop table #Articulo69B");
                    return Articulo69 = SqlHelper.ExecuteDatatable(SQLCM.ToString(), ConnectionString);
                }
                else
                {
                    return Articulo69;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region SucursalesRFC

        /// <summary>
        /// Builds the RFC list from another database given by ConexionSucursales. Both the
        /// table-name lookup and the query run there, while this instance's ConnectionString is not
        /// used. The lookup still overwrites the HeaderTableName field.
        /// </summary>
        public DataTable GetListaRFCSucursales(string ConexionSucursales,string Empresa,string Division)
        {
            DataTable Articulo69 = new DataTable();
            StringBuilder SQLCM = new StringBuilder();
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConexionSucursales;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // This temp table has its own column set. Empresa and Division hold the
                    // caller's text, and Usuario and FechaCambio hold the last change, so its rows
                    // do not fit GetEntityObject or Update(DataRow).
                    SQLCM.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),Origen nvarchar(50),Empresa nvarchar(2000),EstatusInvestigacion nvarchar(150),Usuario nvarchar(100),FechaCambio datetime, Division nvarchar(500))");
                    SQLCM.AppendLine("declare @ID int");
                    SQLCM.AppendLine("declare @RFC nvarchar(30)");
                    SQLCM.AppendLine("set @ID =0");
                    SQLCM.AppendLine("set @RFC =''");
                    SQLCM.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    SQLCM.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    SQLCM.AppendLine("OPEN #ListaNegra  ");
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    SQLCM.AppendLine("INTO @RFC");
                    SQLCM.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    SQLCM.AppendLine("BEGIN  ");
                    SQLCM.AppendLine("insert into #Articulo69 ");
                    // Empresa is repeated as a constant in every inserted row, escaped so a quote
                    // in the name cannot end the literal.
                    SQLCM.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',",EscapeSql(Empresa)));
                    // Usuario takes ULTIMOUSR unless it is null or empty, and otherwise USUARIO.
                    // FechaCambio takes FHA_CAMBIO unless the isnull test matches, and otherwise
                    // FHA_ALTA. Comparing a datetime with '' converts the '' to SQL Server's zero
                    // datetime, so a FHA_CAMBIO holding that value also falls back.
                    SQLCM.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,'{0}' ",EscapeSql(Division)));
                    SQLCM.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    SQLCM.AppendLine("END");
                    SQLCM.AppendLine("CLOSE #ListaNegra");
                    SQLCM.AppendLine("DEALLOCATE #ListaNegra ");
                    SQLCM.AppendLine("select *  from #Articulo69 order by ID");
                    SQLCM.AppendLine("drop table #Articulo69");
                    // The batch runs on ConexionSucursales, the same connection the table name
                    // came from, so the name resolves in that database.
                    return Articulo69 = SqlHelper.ExecuteDatatable(SQLCM.ToString(), ConexionSucursales);
                }
                else
                {
                    return Articulo69;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Delegates to the client DAL from the default books without passing this instance's
        /// ConnectionString. Failures are rethrown with the method name prefixed to the message.
        /// </summary>
        public List<CLS_ClientInfo> GetClients()
        {
            try
            {
                CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_ClientDAL supplierDAL = new CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_ClientDAL();
                return supplierDAL.GetClients();
            }
            catch (Exception exception)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetClients: {0}", exception.Message));
            }
        }

        #region ValidarOrigenRFC

        /// <summary>
        /// Suppliers are checked first, so an RFC present in both books reports "Proveedores". The
        /// method returns an empty string when the RFC is in neither book; an error is thrown.
        /// </summary>
        public string ValidarOrigenRFC(string RFC)
        {
            string Origen = string.Empty;
            DataTable ListaRFC9 = new DataTable();
            string HeaderTableNameEmpresa = string.Empty;
            string HeaderTableNameCliente = string.Empty;

            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                // The supplier and client tables are looked up under the eSupplier and eClient
                // books rather than BookName. This method uses its own locals and never touches
                // the HeaderTableName field.
                HeaderTableNameEmpresa = MAESTRA.GetHeaderTableName("eSupplier");
                HeaderTableNameCliente = MAESTRA.GetHeaderTableName("eClient");

                // When a book has no table name, its check is skipped instead of failing. With
                // both names empty, the method returns an empty string.
                if (!string.IsNullOrEmpty(HeaderTableNameEmpresa))
                {
                    string sSQL = string.Format("select * from {0} where num_doc>0 and  rfc='{1}'", HeaderTableNameEmpresa, EscapeSql(RFC));
                    ListaRFC9 = SqlHelper.ExecuteDatatable(sSQL, ConnectionString);

                    // Any live row for the RFC counts. Every column is fetched even though only
                    // the row count is used.
                    if (ListaRFC9 != null && ListaRFC9.Rows.Count > 0)
                    {
                        return Origen = "Proveedores";
                    }
                }

                if (!string.IsNullOrEmpty(HeaderTableNameCliente))
                {
                    string sSQL = string.Format("select * from {0} where num_doc>0 and rfc='{1}';", HeaderTableNameCliente, EscapeSql(RFC));
                    ListaRFC9 = SqlHelper.ExecuteDatatable(sSQL, ConnectionString);

                    if (ListaRFC9 != null && ListaRFC9.Rows.Count > 0)
                    {
                        return Origen = "Clientes";
                    }
                }

                return string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("CLS_Articulo69BDAL.ValidarOrigenRFC: {0}", e.Message));
            }
        }

        #endregion
        #region ListaConRFC

        /// <summary>
        /// Combines the quoted RFC list of GetListaRFC(string) with the day-range and origin
        /// filters of the four-argument overload. All of them narrow only the cursor's RFC
        /// selection, and each chosen RFC still yields its newest live row.
        /// </summary>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen,string ListaRFC)
        {
            DataTable Articulo69 = new DataTable();
            StringBuilder SQLCM = new StringBuilder();
            string Busqueda = string.Empty;
            string BusquedaOrigen = string.Empty;
            string CadenaBusqueda = string.Empty;

            try
            {
                if (Campo == "Todos")
                {
                    Busqueda = " ";

                    if (Origen == "Todos")
                    {
                        BusquedaOrigen = " ";
                    }
                    else
                    {
                        BusquedaOrigen = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }
                else
                {
                    Busqueda = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", QuoteIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));

                    if (Origen == "Todos")
                    {
                        BusquedaOrigen = " ";
                    }
                    else
                    {
                        BusquedaOrigen = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }

                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MAESTRA = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MAESTRA.ConnectionString = ConnectionString;
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                // A null or empty list becomes a single empty literal, so the IN clause stays
                // valid and CheckStringList accepts it.
                if (string.IsNullOrEmpty(ListaRFC)) ListaRFC = "''";

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    SQLCM.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit)");
                    SQLCM.AppendLine("declare @ID int");
                    SQLCM.AppendLine("declare @RFC nvarchar(30)");
                    SQLCM.AppendLine("set @ID =0");
                    SQLCM.AppendLine("set @RFC =''");
                    SQLCM.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The filter strings are appended after the IN list. Each non-empty filter
                    // starts with " and", so any combination joins into one valid WHERE clause.
                    SQLCM.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in({1}) {2} {3}", HeaderTableName,CheckStringList(ListaRFC), Busqueda, BusquedaOrigen));
                    SQLCM.AppendLine("OPEN #ListaNegra  ");
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    SQLCM.AppendLine("INTO @RFC");
                    SQLCM.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    SQLCM.AppendLine("BEGIN  ");
                    SQLCM.AppendLine("insert into #Articulo69B ");
                    SQLCM.AppendLine("select top 1 num_doc,rfc,RazonSocial, Tipo,InfoSATpresunto, InfoDOFpresunto, InfoDesvirtuaron, InfoDefinitivo, FechaSATpresunto, FechaDOFpresunto,");
                    SQLCM.AppendLine("FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,0");
                    SQLCM.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    SQLCM.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    SQLCM.AppendLine("END");
                    SQLCM.AppendLine("CLOSE #ListaNegra");
                    SQLCM.AppendLine("DEALLOCATE #ListaNegra ");
                    SQLCM.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    SQLCM.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar  from #Articulo69B ");
                    SQLCM.AppendLine("order by ID,Origen");
                    SQLCM.AppendLine("drop table #Articulo69B");
                    return Articulo69 = SqlHelper.ExecuteDatatable(SQLCM.ToString(), ConnectionString);
                }
                else
                {
                    return Articulo69;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #endregion
    }
}
