/*
 * Reads and writes one book of records keyed by RFC, and builds T-SQL text for listing, validating
 * and updating those records. Each book method first resolves a physical header table through
 * CLS_MAESTRA.GetHeaderTableName(BookName) and returns a fallback value (0, int.MinValue, -1, null
 * or an empty table) when no name comes back. Inserts and updates go through
 * Functions.InsertinBook and UpdateinBook as lists of CLS_FieldValues; reads and bulk changes
 * build SQL strings and run them with SqlHelper. Delete negates NUM_DOC, and the queries here that
 * read the book filter on num_doc>0, so those rows stop showing up. The private helpers turn
 * caller text into quoted literals, bracketed identifiers or integer lists before it is pasted
 * into the SQL.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.EVRERA.DataAccess;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{

    /// <summary>
    /// Data-access class for the RFCArticulo69 book; every method opens its own connection through
    /// its helpers, and the only state between calls is ConnectionString and the cached
    /// HeaderTableName.
    /// </summary>
    public class CLS_Articulo69DAL
    {
        #region Propieties
        /// <summary>
        /// Book key passed to GetHeaderTableName, InsertinBook and UpdateinBook; changing it points
        /// every method at another book.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        /// <summary>
        /// Connection used by most methods; GetRelatedInvoices reads the global
        /// SystemConnectionString instead and GetListaRFCSucursales takes its own.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Overwritten by most methods before use, so it only holds the table name resolved by the
        /// latest call; GetEntityObject(int) and CambiarEstatusInvestigacion use a local instead.
        /// </summary>
        string HeaderTableName = String.Empty;
        #endregion
        #region Constructor
        /// <summary>
        /// Copies the global system connection string when one is set; otherwise ConnectionString
        /// stays null until a caller assigns it.
        /// </summary>
        public CLS_Articulo69DAL()
        {
            if (!string.IsNullOrEmpty(EVRERA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = EVRERA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Doubles each single quote so the text stays inside one T-SQL string literal: O'Neil
        /// becomes O''Neil; null stays null, which string.Format later renders as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns one item into a quoted literal: null gives NULL, surrounding spaces are trimmed,
        /// and an item already wrapped in quotes is unwrapped (with '' collapsed to ') before being
        /// re-escaped and re-wrapped, so 'AB''C' and AB'C both end up as 'AB''C'.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            if (value == null) return "NULL";
            string text = value.Trim();
            // The length check keeps a lone quote from being treated as both opening and closing;
            // the input '' unwraps to an empty string and comes back as ''.
            if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'"))
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            return "'" + EscapeSql(text) + "'";
        }

        /// <summary>
        /// Splits a comma list and quotes each item with ToSqlLiteral: " A, 'B' " becomes 'A','B'.
        /// A null argument throws on Split; an empty string gives a single '' item.
        /// </summary>
        private static string ToSqlLiteralList(string values)
        {
            List<string> items = new List<string>();
            foreach (string item in values.Split(','))
                items.Add(ToSqlLiteral(item));
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// Rebuilds a comma list as plain integers so only digits reach the IN clause: "4, 9"
        /// becomes 4,9. Null or empty input and any non-numeric item make Convert.ToInt32 throw a
        /// FormatException.
        /// </summary>
        private static string ToSqlIntegerList(string values)
        {
            List<string> items = new List<string>();
            foreach (string item in (values ?? string.Empty).Split(','))
                items.Add(Convert.ToInt32(item.Trim()).ToString());
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// Wraps a column name in brackets, doubling any inner ]: FechaAlta becomes [FechaAlta],
        /// [FechaAlta] stays as is, a]b becomes [a]]b]; null or blank gives [].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            string text = (name ?? string.Empty).Trim();
            if (text.Length >= 2 && text.StartsWith("[") && text.EndsWith("]"))
                text = text.Substring(1, text.Length - 2).Replace("]]", "]");
            return "[" + text.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Delegates to CLS_SupplierDAO and returns its list unchanged; any failure is rethrown as
        /// a plain Exception whose message starts with this method's name.
        /// </summary>
        public List<CLS_SupplierInfo> GetSuppliers()
        {
            try
            {
                var supplierDao = new CLS_SupplierDAO { };

                return supplierDao.GetEntityObjects();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetSuppliers: {0}", e.Message));
            }
        }

        /// <summary>
        /// Returns, for the RFCs in the given table, the gMaestraSAT rows where the RFC is the
        /// issuer of a supplier document or the receiver of a client document, as one result set
        /// with a common RFC column and an unchecked Marcar flag.
        /// </summary>
        public DataTable GetRelatedInvoices(DataTable DtArticulo69)
        {
            string ListaRFC = string.Empty;
            string ListaRFCReceptor = string.Empty;
            DataTable dt = null;

          
   

                try
                {
                    // A null or empty input skips the query entirely and the method returns null
                    // rather than an empty table.
                    if (DtArticulo69 != null && DtArticulo69.Rows.Count > 0)
                    {
                        System.Text.StringBuilder sbQry = new System.Text.StringBuilder();

                        ListaRFC = "and RFCEmisorSAT in (";

                        foreach (DataRow dr in DtArticulo69.Rows)
                        {
                            // Each value of the RFC column becomes a quoted, escaped item followed
                            // by a comma, so the table must have an RFC column.
                            ListaRFC += string.Format("'{0}',", EscapeSql(dr["RFC"].ToString()));

                        }
                        // Drops the trailing comma and closes the list: two rows AAA and BBB give
                        // "and RFCEmisorSAT in ('AAA','BBB')".
                        ListaRFC = ListaRFC.Substring(0,ListaRFC.Length -1) + ")";
                        // The client half of the union filters on the receiver column, so the same
                        // list is reused with only the column name swapped.
                        ListaRFCReceptor = ListaRFC.Replace("RFCEmisorSAT", "RFCReceptorSAT");

                        sbQry.AppendLine("select NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, RFCEmisorSAT as RFC, RazonSocialEmisorSAT,UUIDSAT,");
                        sbQry.AppendLine("DescuentoSAT,");
                        // Converts totals to pesos and signs them by type: for TotalSAT 100 with
                        // MonedaSAT USD and TipoCambioSAT 17, an ingreso row yields 1700 and any
                        // other type yields -1700; MXN rows or a null or zero rate keep 100 (or
                        // -100).
                        sbQry.AppendLine("case when TipoComprobanteSAT='ingreso' then case when MonedaSAT='MXN' or isnull(TipoCambioSAT,0)=0 then TotalSAT else TotalSAT * TipoCambioSAT end  else case when MonedaSAT='MXN'or isnull(TipoCambioSAT,0)=0 then TotalSAT * -1 else TotalSAT * TipoCambioSAT * -1 end end as TotalSAT,");
                        sbQry.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen");
                        sbQry.AppendLine("from gMaestraSAT ");
                        sbQry.AppendLine(string.Format("where NUM_DOC > 0 and OrigenSAT = 'Proveedores' {0}",ListaRFC));
                        // union all keeps duplicates, so a document matching both halves appears
                        // twice; both selects must keep the same column count and order.
                        sbQry.AppendLine("union all");
                        sbQry.AppendLine("select NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, RFCReceptorSAT as RFC, RazonSocialReceptorSAT,UUIDSAT, ");
                        sbQry.AppendLine("DescuentoSAT,");
                        sbQry.AppendLine("case when TipoComprobanteSAT='ingreso' then case when MonedaSAT='MXN' or isnull(TipoCambioSAT,0)=0 then TotalSAT else TotalSAT * TipoCambioSAT end  else case when MonedaSAT='MXN'or isnull(TipoCambioSAT,0)=0 then TotalSAT * -1 else TotalSAT * TipoCambioSAT * -1 end end as TotalSAT,");
                        sbQry.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen");
                        sbQry.AppendLine("from gMaestraSAT");
                        sbQry.AppendLine(string.Format("where NUM_DOC > 0 and OrigenSAT = 'Clientes' {0}", ListaRFCReceptor));

                        // Runs on the global SystemConnectionString rather than on the
                        // ConnectionString property.
                        using (SqlConnection cn = new SqlConnection(EVRERA.GLOBAL.CONFIG.SystemConnectionString))
                        using(SqlCommand cmd = new SqlCommand(sbQry.ToString(), cn))
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            dt = new DataTable();
                            cn.Open();
                            da.Fill(dt);
                            cn.Close();
                        }


                    }

                    return dt;

                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoices: {0}", e.Message));
                }
        }

        /// <summary>
        /// Maps one row onto a CLS_Articulo69Info; every column named below must exist in the row's
        /// table or the indexer throws, while DBNull values simply leave the property at its
        /// default.
        /// </summary>
        public CLS_Articulo69Info GetEntityObject(DataRow row)
        {

            CLS_Articulo69Info entity = new CLS_Articulo69Info();

            try
            {

                // Id comes from NUM_DOC, which matches the select * in GetEntityObject(int);
                // GetListaRFC results name that column ID instead.
                if (row["NUM_DOC"] != DBNull.Value) entity.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["RFC"] != DBNull.Value) entity.RFC = row["RFC"].ToString();
                if (row["RazonSocial"] != DBNull.Value) entity.RazonSocial = row["RazonSocial"].ToString();
                // A direct cast, so the column must hold a bool, as a SQL bit column does.
                if (row["IsArticulo69"] != DBNull.Value) entity.IsArticulo69 = (bool)row["IsArticulo69"];
                if (row["Tipo"] != DBNull.Value) entity.Tipo = row["Tipo"].ToString();                
                if (row["EstatusInvestigacion"] != DBNull.Value) entity.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
                if (row["Message"] != DBNull.Value) entity.Message = row["Message"].ToString();
                if (row["Persona"] != DBNull.Value) entity.Persona = row["Persona"].ToString();
                // A non-null but empty value sets DateTime.MinValue; a non-empty string that does
                // not parse as a date makes Convert.ToDateTime throw.
                if (row["FechaInicial"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaInicial"].ToString()))  { entity.FechaInicial = Convert.ToDateTime((row["FechaInicial"])); } else { entity.FechaInicial = DateTime.MinValue; }
                if (row["FechaPublicacion"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaPublicacion"].ToString())) { entity.FechaPublicacion = Convert.ToDateTime((row["FechaPublicacion"])); } else { entity.FechaPublicacion = DateTime.MinValue; }
                if (row["Origen"] != DBNull.Value) entity.Origen = row["Origen"].ToString();
                return entity;
            }
            catch (Exception ex)
            {
                // Rethrows with only the original message, so the caller sees a plain Exception.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Loads one record by its positive NUM_DOC; returns null when the header table cannot be
        /// resolved or no matching row exists, including after Delete has negated that NUM_DOC.
        /// </summary>
        public CLS_Articulo69Info GetEntityObject(int id)
        {
            try
            {
                CLS_Articulo69Info entity = new CLS_Articulo69Info();
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string stHeaderTableName = maestroDAL.GetHeaderTableName(BookName);
                
                if (!string.IsNullOrEmpty(stHeaderTableName))
                {
                    string stQRY = string.Format(
                      "select * from {0} where (num_doc >0) and (num_doc ={1})"
                        , stHeaderTableName
                        , id);

                    DataTable dt = SqlHelper.ExecuteDatatable(stQRY, ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is mapped; NUM_DOC is expected to identify one row.
                        return GetEntityObject(dt.Rows[0]);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Adds a new book record from the entity; returns InsertinBook's result, or 0 when the
        /// entity is null or the header table name is empty.
        /// </summary>
        public int Insert(CLS_Articulo69Info Articulo69Info)
        {
            try
            {

                if (Articulo69Info != null)
                {
                    #region Insert Header
                    List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                    lstHeader.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, ModEnums.FieldType.Character));
                    // RazonSocial must not be null because ToString is called on it; the other
                    // text fields are passed as they are.
                    lstHeader.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.Character));
                    // Booleans are sent as the text 1 or 0 with FieldType.Boolean.
                    lstHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(Articulo69Info.IsArticulo69) ? 1 : 0).ToString(), ModEnums.FieldType.Boolean));
                    lstHeader.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Message", Articulo69Info.Message, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Persona", Articulo69Info.Persona, ModEnums.FieldType.Character));
                    // Dates are sent as DateTime.ToString() in the current culture, so an unset
                    // date goes through as DateTime.MinValue's text.
                    lstHeader.Add(new CLS_FieldValues("FechaInicial", Articulo69Info.FechaInicial.ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("FechaPublicacion", Articulo69Info.FechaPublicacion.ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, ModEnums.FieldType.Character));
                    
                    
                    

                    CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                    HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                    // The header table name is only checked here; InsertinBook receives the book
                    // name, not the table name.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
                    #endregion
                }
                return 0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same insert as the entity overload but read from a row; each listed column must exist,
        /// and DBNull values become empty strings through ToString.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    #region Insert Header
                    List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                    lstHeader.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), ModEnums.FieldType.Character));
                    // Convert.ToBoolean throws on DBNull or on text other than True/False, so
                    // IsArticulo69 must hold a value.
                    lstHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), ModEnums.FieldType.Boolean));
                    lstHeader.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("EstatusInvestigacion", (nRow["EstatusInvestigacion"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Message", (nRow["Message"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Persona", (nRow["Persona"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("FechaInicial", (nRow["FechaInicial"].ToString()).ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("FechaPublicacion", (nRow["FechaPublicacion"].ToString()).ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("Origen", (nRow["Origen"].ToString()).ToString(), ModEnums.FieldType.Character));
               

                    CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                    HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
                    #endregion
                }
                return 0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Rewrites the record whose NUM_DOC equals Articulo69Info.Id with all ten fields; returns
        /// UpdateinBook's result, or int.MinValue when nothing was attempted, unlike Insert's 0.
        /// </summary>
        public int Update(CLS_Articulo69Info Articulo69Info)
        {
            try
            {

                if (Articulo69Info != null)
                {
                    #region Insert Header
                    List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                    lstHeader.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(Articulo69Info.IsArticulo69) ? 1 : 0).ToString(), ModEnums.FieldType.Boolean));
                    lstHeader.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Message", Articulo69Info.Message, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Persona", Articulo69Info.Persona, ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("FechaInicial", Articulo69Info.FechaInicial.ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("FechaPublicacion", Articulo69Info.FechaPublicacion.ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, ModEnums.FieldType.Character));


                    CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                    HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The same entity rules as Insert apply: RazonSocial must be non-null and
                        // dates go through in current-culture text.
                        return Functions.UpdateinBook(BookName, lstHeader, null, Articulo69Info.Id, ConnectionString);
                    }
                    #endregion
                }
                return int.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Row-based update; the target id is read from an ID column, the name GetListaRFC gives to
        /// NUM_DOC, and DBNull text columns are written as empty strings.
        /// </summary>
        public int Update(DataRow nRow)
        {
            try
            {
             
                if (nRow != null)
                {
                    #region Insert Header
                    List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                    lstHeader.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), ModEnums.FieldType.Boolean));
                    lstHeader.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("EstatusInvestigacion", (nRow["EstatusInvestigacion"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Message", (nRow["Message"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("Persona", (nRow["Persona"].ToString()).ToString(), ModEnums.FieldType.Character));
                    lstHeader.Add(new CLS_FieldValues("FechaInicial", (nRow["FechaInicial"].ToString()).ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("FechaPublicacion", (nRow["FechaPublicacion"].ToString()).ToString(), ModEnums.FieldType.DateTime));
                    lstHeader.Add(new CLS_FieldValues("Origen", (nRow["Origen"].ToString()).ToString(), ModEnums.FieldType.Character));

                    CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                    HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Convert.ToInt32 throws if ID is DBNull or not numeric.
                        return Functions.UpdateinBook(BookName, lstHeader, null, Convert.ToInt32(nRow["ID"]), ConnectionString);
                    }
                    #endregion
                }
                return int.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Marks one record deleted by negating its NUM_DOC and returns the number of rows changed,
        /// or int.MinValue if the header table is not resolved.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // For id 15 the row's NUM_DOC becomes -15 and the call returns 1; a second
                    // call with 15 finds no row and returns 0. The num_doc>0 filters elsewhere
                    // then hide the row.
                    string stSQLQry = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount", 
                    HeaderTableName,
                    id);
                   // SELECT @@RowCount runs in the same batch right after the UPDATE, so
                   // ExecuteScalar reads the UPDATE's count.
                   return Convert.ToInt32(SqlHelper.ExecuteScalar(stSQLQry, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns one row per distinct active RFC, holding that RFC's newest record by FHA_ALTA,
        /// with dates reduced to date and Marcar set to 0; an unresolved header table gives an
        /// empty DataTable.
        /// </summary>
        public DataTable GetListaRFC()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbQry = new System.Text.StringBuilder();
            try
            {
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The temporary table fixes the result's column set, so the insert inside the
                    // loop must supply exactly these twelve values in this order.
                    sbQry.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit)");
                    sbQry.AppendLine("declare @ID int");
                    sbQry.AppendLine("declare @RFC nvarchar(30)");
                    sbQry.AppendLine("set @ID =0");
                    sbQry.AppendLine("set @RFC =''");
                    sbQry.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The cursor walks each distinct RFC once; an RFC with three active rows still
                    // yields a single result row.
                    sbQry.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 ", HeaderTableName));
                    sbQry.AppendLine("OPEN #ListaNegra  ");
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQry.AppendLine("INTO @RFC");
                    sbQry.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQry.AppendLine("BEGIN  ");
                    sbQry.AppendLine("insert into #Articulo69 ");
                    // top 1 with order by FHA_ALTA desc keeps only the most recent active row for
                    // the current RFC.
                    sbQry.AppendLine("select top 1 num_doc,rfc,RazonSocial,Tipo,IsArticulo69,");
                    sbQry.AppendLine("EstatusInvestigacion,[Message],Persona,FechaInicial,FechaPublicacion,Origen,0");
                    sbQry.AppendLine(string.Format("from {0} where num_doc >0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQry.AppendLine("END");
                    sbQry.AppendLine("CLOSE #ListaNegra");
                    sbQry.AppendLine("DEALLOCATE #ListaNegra ");
                    // Dates were staged as nvarchar(100) and are cast to date here, so a stored
                    // value that cannot convert to a date makes the whole batch fail.
                    sbQry.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion)as date) as FechaPublicacion,Origen,Marcar  from #Articulo69 ");
                    sbQry.AppendLine("order by ID,Origen");
                    // The temporary table is dropped in the same batch so a reused connection does
                    // not already have one.
                    sbQry.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sbQry.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbQry = new System.Text.StringBuilder();

            string Parte1 = string.Empty;
            string Parte2 = string.Empty;
            try
            {

                // Parte1 holds the date condition and Parte2 the origin condition; each is a blank
                // when its filter is off, so the cursor query stays valid.
                if (Campo == "Todos")
                {
                    Parte1 = " ";

                    if (Origen == "Todos")
                    {
                        Parte2 = " ";
                    }
                    else
                    {
                        Parte2 = string.Format(" and origen ='{0}' ", EscapeSql(Origen));
                    }
                }
                else
                {
                    // Both sides are truncated to midnight by dateadd(dd, datediff(dd, 0, x), 0),
                    // so a value at 15:30 on the end day still counts; Campo is bracketed as a
                    // column name and the two bounds are escaped literals.
                    Parte1 = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", QuoteIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));
                    if (Origen == "Todos")
                    {
                        Parte2 = " ";
                    }
                    else
                    {
                        Parte2 = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }

                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sbQry.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit)");
                    sbQry.AppendLine("declare @ID int");
                    sbQry.AppendLine("declare @RFC nvarchar(30)");
                    sbQry.AppendLine("set @ID =0");
                    sbQry.AppendLine("set @RFC =''");
                    sbQry.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The filters apply only to choosing RFCs; the per-RFC top 1 below is not
                    // filtered, so the returned row is the RFC's newest active record even if that
                    // record lies outside the range.
                    sbQry.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 {1} {2}", HeaderTableName,Parte1,Parte2));
                    sbQry.AppendLine("OPEN #ListaNegra  ");
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQry.AppendLine("INTO @RFC");
                    sbQry.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQry.AppendLine("BEGIN  ");
                    sbQry.AppendLine("insert into #Articulo69 ");
                    sbQry.AppendLine("select top 1 num_doc,rfc,RazonSocial, Tipo,IsArticulo69,");
                    sbQry.AppendLine("EstatusInvestigacion,[Message],Persona,FechaInicial,FechaPublicacion,Origen,0");
                    sbQry.AppendLine(string.Format("from {0} where num_doc>0 and  RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQry.AppendLine("END");
                    sbQry.AppendLine("CLOSE #ListaNegra");
                    sbQry.AppendLine("DEALLOCATE #ListaNegra ");
                    sbQry.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion) as date) as FechaPublicacion,Origen,Marcar  from #Articulo69 ");
                    sbQry.AppendLine("order by ID,Origen");
                    sbQry.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sbQry.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Returns the NUM_DOC of the RFC's newest active record when its Tipo equals the given
        /// Tipo, 0 when it differs or the RFC has no active record, and -1 when the header table is
        /// not resolved.
        /// </summary>
        public int ValidarRFC(string RFC,string Tipo)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
            
                string[] ListaTipos = { "CANCELADOS", "CONDONADOS", "EXIGIBLES", "FIRMES", "NO LOCALIZADOS", "RETORNO INVERSIONES", "SENTENCIAS" };
                
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
               
                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);
               
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // top 1 with FHA_ALTA desc means only the latest record is compared; an older
                    // record with a matching Tipo is ignored.
                    string stSQLQry = string.Format("select top 1 num_doc,RFC,RazonSocial,Tipo,Message,Persona,FechaInicial,FechaPublicacion,EstatusInvestigacion,Origen from {0} where num_doc>0 and  rfc='{1}' order by FHA_ALTA desc;"
                        , HeaderTableName
                        , EscapeSql(RFC));

                    dt = SqlHelper.ExecuteDatatable(stSQLQry, ConnectionString);

                    if (dt != null && dt.Rows.Count> 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The comparison is exact and case-sensitive: stored FIRMES against
                            // the argument firmes returns 0.
                            if(dr["Tipo"].ToString() == Tipo)
                            return Convert.ToInt32(dr["num_doc"].ToString());
                            else
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }

                }
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Sets EstatusInvestigacion on every record whose NUM_DOC is in the comma list and returns
        /// the count of rows changed, or -1 when the header table is not resolved.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
              CLS_EstatusInvestigacionInfo EstatusInvestigacion = new CLS_EstatusInvestigacionInfo();
              

                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                string stHeaderTableName = maestroDAL.GetHeaderTableName(BookName);
                
                if (!string.IsNullOrEmpty(stHeaderTableName))
                {
                    // For ListaID "4, 9" and Estatus Cerrado the statement updates NUM_DOC in
                    // (4,9); a null, empty or non-numeric ListaID throws before any SQL runs.
                    string stSQLQry = string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}' WHERE NUM_DOC in ({2}); SELECT @@RowCount",
                    stHeaderTableName,
                    EscapeSql(Estatus),
                    ToSqlIntegerList(ListaID));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(stSQLQry, ConnectionString));
                   
                }
                return - 1;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns every column of the RFC's newest active record as a one-row table, an empty
        /// table if the RFC has no active record, or null when the header table is not resolved.
        /// </summary>
        public DataTable ValidarEstatusRFC(string RFC)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {

                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string stSQLQry = string.Format("select top 1 * from {0} where num_doc>0 and rfc='{1}' order by FHA_ALTA desc;"
                        , HeaderTableName
                        , EscapeSql(RFC));
                    return dt = SqlHelper.ExecuteDatatable(stSQLQry, ConnectionString);
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Per-RFC newest-record list limited to the RFCs in a comma list; items may be bare or
        /// already single-quoted.
        /// </summary>
        public DataTable GetListaRFC(string ListaRFC)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbQry = new System.Text.StringBuilder();
            try
            {
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                // An empty or null list becomes a single empty literal, so the IN clause is still
                // valid and only an empty RFC can match.
                if (string.IsNullOrEmpty(ListaRFC))
                    ListaRFC = "''";

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sbQry.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit)");
                    sbQry.AppendLine("declare @ID int");
                    sbQry.AppendLine("declare @RFC nvarchar(30)");
                    sbQry.AppendLine("set @ID =0");
                    sbQry.AppendLine("set @RFC =''");
                    sbQry.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // For ListaRFC "AAA,'BBB'" the cursor filter becomes rfc in ('AAA','BBB').
                    sbQry.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in ({1})", HeaderTableName, ToSqlLiteralList(ListaRFC)));
                    sbQry.AppendLine("OPEN #ListaNegra  ");
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQry.AppendLine("INTO @RFC");
                    sbQry.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQry.AppendLine("BEGIN  ");
                    sbQry.AppendLine("insert into #Articulo69 ");
                    sbQry.AppendLine("select top 1 num_doc,rfc,RazonSocial,Tipo,IsArticulo69,");
                    sbQry.AppendLine("EstatusInvestigacion,[Message],Persona,FechaInicial,FechaPublicacion,Origen,0");
                    sbQry.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQry.AppendLine("END");
                    sbQry.AppendLine("CLOSE #ListaNegra");
                    sbQry.AppendLine("DEALLOCATE #ListaNegra ");
                    sbQry.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion)as date) as FechaPublicacion,Origen,Marcar from #Articulo69 ");
                    sbQry.AppendLine("order by ID,Origen");
                    sbQry.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sbQry.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Builds the per-RFC newest-record list from another database, given by
        /// ConexionSucursales, and tags every row with the given Empresa and Division plus the last
        /// user and change time.
        /// </summary>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa , string Division)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbQry = new System.Text.StringBuilder();

           

            try
            {

                // The table name is resolved on ConexionSucursales and also stored in
                // HeaderTableName, replacing any value resolved on ConnectionString.
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConexionSucursales };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sbQry.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),Origen nvarchar(50),Empresa nvarchar(2000),EstatusInvestigacion nvarchar(150),Usuario nvarchar(100),FechaCambio datetime,Division nvarchar(500))");
                    sbQry.AppendLine("declare @ID int");
                    sbQry.AppendLine("declare @RFC nvarchar(30)");
                    sbQry.AppendLine("set @ID =0");
                    sbQry.AppendLine("set @RFC =''");
                    sbQry.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sbQry.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    sbQry.AppendLine("OPEN #ListaNegra  ");
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQry.AppendLine("INTO @RFC");
                    sbQry.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQry.AppendLine("BEGIN  ");
                    sbQry.AppendLine("insert into #Articulo69 ");
                    // Empresa goes in as an escaped quoted literal; a null Empresa becomes an
                    // empty string because EscapeSql returns null and string.Format renders it as
                    // nothing.
                    sbQry.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',",EscapeSql(Empresa)));
                    // Usuario takes ULTIMOUSR unless it is null or empty, otherwise USUARIO;
                    // FechaCambio takes FHA_CAMBIO unless it is null or equal to '', otherwise
                    // FHA_ALTA. Division goes through ToSqlLiteral, so a null Division becomes SQL
                    // NULL.
                    sbQry.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end, {0} ", ToSqlLiteral(Division)));
                    sbQry.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQry.AppendLine("END");
                    sbQry.AppendLine("CLOSE #ListaNegra");
                    sbQry.AppendLine("DEALLOCATE #ListaNegra ");

                    // This variant returns every staged column as is, with no date casting and no
                    // Marcar column.
                    sbQry.AppendLine("select *  from #Articulo69 order by ID");
                    sbQry.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sbQry.ToString(), ConexionSucursales);
                }
                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Delegates to CLS_ClientDAL and rethrows any failure with this method's name in the
        /// message.
        /// </summary>
        public List<CLS_ClientInfo> GetClients()
        {
            try
            {
                var clientDAL = new CLS_ClientDAL { };

                return clientDAL.GetClients();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetClients: {0}", e.Message));
            }
        }
        /// <summary>
        /// Reports where an RFC is registered: "Proveedores" if it has an active row in the
        /// eSupplier book, else "Clientes" if it has one in eClient, else an empty string; these
        /// are the same values GetRelatedInvoices matches on OrigenSAT.
        /// </summary>
        public string ValidarOrigenRFC(string RFC)
        {
            string Origen = string.Empty;

            System.Data.DataTable dtSupplier = new System.Data.DataTable();
            string HeaderTableNameSupplier =string.Empty;
            string HeaderTableNameClient = string.Empty;
            try
            {
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
          

                // Both table names are resolved up front; an RFC present in both books is reported
                // as "Proveedores" because the supplier check runs first.
                HeaderTableNameSupplier = maestroDAL.GetHeaderTableName("eSupplier");
                HeaderTableNameClient = maestroDAL.GetHeaderTableName("eClient");
                if (!string.IsNullOrEmpty(HeaderTableNameSupplier))
                {
                    string stSQLQry = string.Format("select * from {0} where num_doc>0 and  rfc='{1}'"
                        , HeaderTableNameSupplier
                        , EscapeSql(RFC));

                    dtSupplier = SqlHelper.ExecuteDatatable(stSQLQry, ConnectionString);

                    if (dtSupplier != null && dtSupplier.Rows.Count > 0)
                    {

                        return Origen = "Proveedores"; 
                    }
                }
                if (!string.IsNullOrEmpty(HeaderTableNameClient))
                {
                    string stSQLQry = string.Format("select * from {0} where num_doc>0 and rfc='{1}';"
                        , HeaderTableNameClient
                        , EscapeSql(RFC));

                    dtSupplier = SqlHelper.ExecuteDatatable(stSQLQry, ConnectionString);

                    if (dtSupplier != null && dtSupplier.Rows.Count > 0)
                    {

                        return Origen = "Clientes";
                    }
                }

                // Also returned when neither table name resolves.
                return string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.ValidarOrigenRFC: {0}", e.Message));
            }
        }
        /// <summary>
        /// Combines the RFC list with the date and origin filters; all conditions narrow the
        /// cursor's RFC set, while the row returned per RFC is still its newest active record.
        /// </summary>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen, string ListaRFC)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbQry = new System.Text.StringBuilder();

            string Parte1 = string.Empty;
            string Parte2 = string.Empty;
            string Parte3 = string.Empty;
            try
            {

                if (Campo == "Todos")
                {
                    Parte1 = " ";

                    if (Origen == "Todos")
                    {
                        Parte2 = " ";
                    }
                    else
                    {
                        Parte2 = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }
                else
                {
                    Parte1 = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", QuoteIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));
                    if (Origen == "Todos")
                    {
                        Parte2 = " ";
                    }
                    else
                    {
                        Parte2 = string.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }

                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = maestroDAL.GetHeaderTableName(BookName);
                // An empty list becomes '' so the rfc in () clause stays valid and matches only an
                // empty RFC.
                if (string.IsNullOrEmpty(ListaRFC))
                    ListaRFC = "''";

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sbQry.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit)");
                    sbQry.AppendLine("declare @ID int");
                    sbQry.AppendLine("declare @RFC nvarchar(30)");
                    sbQry.AppendLine("set @ID =0");
                    sbQry.AppendLine("set @RFC =''");
                    sbQry.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sbQry.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in({1}) {2} {3}", HeaderTableName,ToSqlLiteralList(ListaRFC), Parte1, Parte2));
                    sbQry.AppendLine("OPEN #ListaNegra  ");
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQry.AppendLine("INTO @RFC");
                    sbQry.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQry.AppendLine("BEGIN  ");
                    sbQry.AppendLine("insert into #Articulo69 ");
                    sbQry.AppendLine("select top 1 num_doc,rfc,RazonSocial, Tipo,IsArticulo69,");
                    sbQry.AppendLine("EstatusInvestigacion,[Message],Persona,FechaInicial,FechaPublicacion,Origen,0");
                    sbQry.AppendLine(string.Format("from {0} where num_doc> 0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sbQry.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQry.AppendLine("END");
                    sbQry.AppendLine("CLOSE #ListaNegra");
                    sbQry.AppendLine("DEALLOCATE #ListaNegra ");
                    sbQry.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion) as date) as FechaPublicacion,Origen,Marcar  from #Articulo69 ");
                    sbQry.AppendLine("order by ID,Origen");
                    sbQry.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sbQry.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
