/*
 * Reads and writes one record per day and voucher type in the RegistroDescargadosSAT book, and
 * also runs report queries over the SAT process tables. Each lookup first gets the book's header
 * table through a CLS_MAESTRA set to this instance's ConnectionString. It then builds a SQL
 * string, runs it through SqlHelper and maps each returned DataRow with GetEntityObject(DataRow).
 * Rows whose NUM_DOC is zero or below count as deleted: the entity queries filter on NUM_DOC > 0,
 * and Delete negates NUM_DOC. Insert and Update pass a CLS_FieldValues list to Functions. Most
 * methods catch errors and throw a new Exception that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_RegistroComprobantesDescargados_DAL
    {
        /// <summary>
        /// Book name given to CLS_MAESTRA.GetHeaderTableName and to Functions.InsertinBook and
        /// UpdateinBook; the real table name is resolved from it on every call.
        /// </summary>
        public const string BookName = "RegistroDescargadosSAT";
        /// <summary>
        /// Used only by GetCancelledResults, which needs its BookName to find the header table that
        /// holds the SAT master rows.
        /// </summary>
        CLS_gMaestraSAT_DAL m_gMaestraSAT_DAL;
        /// <summary>
        /// Kept for the instance and used only by GetCancelledResults; every other method creates
        /// its own CLS_MAESTRA per call.
        /// </summary>
        CLS_MAESTRA m_dbMaestra_DAL;

        /// <summary>
        /// If the global system connection string is null or empty, ConnectionString stays null,
        /// and callers must assign it before running any query.
        /// </summary>
        public CLS_RegistroComprobantesDescargados_DAL()
        {
            //Seteamos la cadena de conexión que uiliza por defalt el SDK.
            if (!String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }

            // Both fields are still null at this point, so each new instance creates its own pair
            // of helper objects.
            if (m_gMaestraSAT_DAL == null)
                m_gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();

            if (m_dbMaestra_DAL == null)
                m_dbMaestra_DAL = new CLS_MAESTRA();
        }

        private string m_ConnectionString;

        /// <summary>
        /// Read by every query and copied into each CLS_MAESTRA before the table lookup, so a value
        /// assigned after construction applies to all later calls.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }


        /// <summary>
        /// Convierte el registro pasado a una Entityobject
        /// </summary>
        /// <param name="row">Registro a convertir</param>
        /// <returns></returns>
        public CLS_RegistroComprobantesDescargados GetEntityObject(DataRow row)
        {
            // A DBNull column leaves the entity's default value in place. Each column must still
            // exist in the row, or the DataRow indexer throws and the catch below wraps that
            // error.
            CLS_RegistroComprobantesDescargados info = new CLS_RegistroComprobantesDescargados();

            try
            {
                if (row["NUM_DOC"] != DBNull.Value)
                    info.Id = Convert.ToInt32(row["NUM_DOC"]);

                if (row["ANIO"] != DBNull.Value)
                    info.Año = Convert.ToInt32(row["ANIO"]);

                if (row["MES"] != DBNull.Value)
                    info.Mes = Convert.ToInt32(row["MES"]);

                if (row["DIA"] != DBNull.Value)
                    info.Dia = Convert.ToInt32(row["DIA"]);

                if (row["TOTAL"] != DBNull.Value)
                    info.TotalComprobantes = Convert.ToInt32(row["TOTAL"]);

                // Only the integer 1 maps to true; 0, 2 or any other number gives false.
                if (row["DOWNLOADED"] != DBNull.Value)
                    info.Descargado = Convert.ToInt32(row["DOWNLOADED"]) == 1 ? true : false;

                // A DBNull LASTDATE keeps the default value, while empty text is set to
                // DateTime.MinValue. Insert and Update write MinValue back as an empty string, so
                // the value survives a round trip.
                if (row["LASTDATE"] != DBNull.Value)
                {
                    if (!String.IsNullOrEmpty(row["LASTDATE"].ToString()))
                    {
                        info.FechaUltimoComprobante = Convert.ToDateTime(row["LASTDATE"]);
                    }
                    else
                    {
                        info.FechaUltimoComprobante = DateTime.MinValue;
                    }

                }
                if (row["SERIEFOLIO"] != DBNull.Value)
                    info.SerieFolio = row["SERIEFOLIO"].ToString();

                if (row["TipoComprobante"] != DBNull.Value)
                    info.TipoComprobante = row["TipoComprobante"].ToString();

                return info;

            }
            catch (Exception err)
            {
                // Callers get a plain Exception with the same message, and the original exception
                // is not attached as an inner exception.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Obtenemos la información de la tabla correspondiente. 
        /// </summary>
        /// <param name="id">Id de la registro</param>
        /// <returns></returns>
        public CLS_RegistroComprobantesDescargados GetEntityObject(int id)
        {
            // Returns null when the header table can't be resolved or no live row has this id. A
            // deleted row, whose id was negated to -7, fails the num_doc > 0 filter and is never
            // returned.
            try
            {
                CLS_RegistroComprobantesDescargados info = new CLS_RegistroComprobantesDescargados();
                CLS_MAESTRA maestra = new CLS_MAESTRA();

                maestra.ConnectionString = this.ConnectionString;


                string headerTable = maestra.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(headerTable))
                {
                    string sql = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})",
                                                    headerTable,        //0
                                                    id);                //1
                    // If several rows share the id, only the first one is mapped.
                    DataTable reader = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                    if (reader != null && reader.Rows.Count > 0)
                    {
                        return GetEntityObject(reader.Rows[0]);
                    }

                    return null;
                }
                else
                    return null;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        ///Obtiene la lista de registros de acuerdo con el mes y año seleccionado
        /// </summary>
        /// <param name="Mes"></param>
        /// <param name="Año"></param>
        /// <returns></returns>
        public List<CLS_RegistroComprobantesDescargados> GetEntityObjectsByMesAño(int mes, int año)
        {
            // Returns null rather than an empty list when no row matches, so callers must check
            // for null before iterating.
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();

                maestra.ConnectionString = this.ConnectionString;


                string headerTable = maestra.GetHeaderTableName(BookName);

                // Year and month are put into the SQL as quoted text: año 2023 and mes 4 give
                // (ANIO = '2023') and (MES = '4'), which are compared against the ANIO and MES
                // columns.
                string sql = string.Format("select * from {0} where ({1} > 0) and ({2} = '{3}') and ({4} = '{5}')",
                                               headerTable,     //0
                                               "NUM_DOC",       //1
                                               "ANIO",          //2
                                               año,             //3
                                               "MES",           //4
                                               mes);            //5

                DataTable reader = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                if (reader != null && reader.Rows.Count > 0)
                {
                    List<CLS_RegistroComprobantesDescargados> lstInfo = new List<CLS_RegistroComprobantesDescargados>();

                    foreach (DataRow obj in reader.Rows)
                    {
                        lstInfo.Add(GetEntityObject(obj));
                    }

                    return lstInfo;
                }
                else
                    return null;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }


        /// <summary>
        /// Obtiene la lista de facturas de acuerdo con la fecha de inicio y fin, por tipo de comprobante
        /// </summary>
        /// <param name="fhaInicio"></param>
        /// <param name="fhaFin"></param>
        /// <param name="emitidos"></param>
        /// <param name="recibidos"></param>
        /// <returns></returns>
        public List<CLS_RegistroComprobantesDescargados> GetEntityObjectsByFechaInicioYFin(DateTime fhaInicio, DateTime fhaFin, string emitidos, string recibidos)
        {
            // A null emitidos or recibidos becomes an empty string, and single quotes are doubled.
            // The two types are joined with OR, so passing the same value twice matches just that
            // one type.
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();

                maestra.ConnectionString = this.ConnectionString;


                string headerTable = maestra.GetHeaderTableName(BookName);

                // The dateadd rebuilds a date from the stored parts. For anio 2024, mes 3, dia 15,
                // the integer dia - 1 = 14 is read as 1900-01-15, and adding (2024 - 1900) * 12 +
                // 3 - 1 = 1490 months gives 2024-03-15. BETWEEN includes both ends, and the
                // yyyy-MM-dd format drops the time of fhaInicio and fhaFin. Results sort by
                // TipoComprobante descending, then by date.
                string sql = string.Format("select * from {0} where "
                                               + "({1} > 0) and "
                                               + "dateadd(mm, (anio - 1900) * 12 + mes - 1 , dia - 1) "
                                               + "between '{2}' and '{3}' and "
                                               + "(TipoComprobante = '{4}' or TipoComprobante='{5}') order by "
                                               + "TipoComprobante desc, anio asc, mes asc, dia asc",
                                               headerTable,             //0
                                               "NUM_DOC",               //1
                                               fhaInicio.ToString("yyyy-MM-dd"), //2
                                               fhaFin.ToString("yyyy-MM-dd"),    //3
                                               (emitidos ?? string.Empty).Replace("'", "''"),   //4
                                               (recibidos ?? string.Empty).Replace("'", "''")); //5

                DataTable reader = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                // Has the same contract as GetEntityObjectsByMesAño: null when nothing matches,
                // otherwise one entity per row in query order.
                if (reader != null && reader.Rows.Count > 0)
                {
                    List<CLS_RegistroComprobantesDescargados> lstInfo = new List<CLS_RegistroComprobantesDescargados>();

                    foreach (DataRow obj in reader.Rows)
                    {
                        lstInfo.Add(GetEntityObject(obj));
                    }

                    return lstInfo;
                }
                else
                    return null;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }


        /// <summary>
        /// Obtiene un registro de acuerdo con el día mes y año pasados 
        /// como parámetro.
        /// </summary>
        /// <param name="Dia"></param>
        /// <param name="mes"></param>
        /// <param name="año"></param>
        /// <param name="tipoComprobante"></param>
        /// <returns></returns>
        public CLS_RegistroComprobantesDescargados GetEntityObjectByFecha(int dia, int mes, int año, string tipoComprobante)
        {
            // Expects at most one live row per day and voucher type; if there are several, the
            // first row returned is used. tipoComprobante must not be null, because Trim is called
            // on it, and the resulting exception is wrapped by the catch.
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();

                maestra.ConnectionString = this.ConnectionString;

                string headerTable = maestra.GetHeaderTableName(BookName);

                // Day, month and year go in unquoted as integers. The type is trimmed and has its
                // quotes doubled, so "ABC " becomes 'ABC'.
                string sql = string.Format("select * from {0} where " +
                                                        "({1} > 0) and ({2} = {3}) and ({4} = {5}) and ({6} = {7})and ({8} = '{9}')",
                                               headerTable,     //0
                                               "NUM_DOC",       //1
                                               "ANIO",          //2
                                               año,             //3
                                               "MES",           //4
                                               mes,             //5
                                               "DIA",           //6
                                               dia,             //7
                                               "TipoComprobante",//8
                                               tipoComprobante.Trim().Replace("'", "''")); //9

                DataTable reader = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                if (reader != null && reader.Rows.Count > 0)
                {
                    return GetEntityObject(reader.Rows[0]);
                }

                return null;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }


        /// <summary>
        /// Valida si un registro existe en la tabla de registros.
        /// </summary>
        /// <param name="Dia"></param>
        /// <param name="Mes"></param>
        /// <param name="Año"></param>
        /// <param name="tipoComprobante"></param>
        /// <returns></returns>
        public bool FechaExists(int dia, int mes, int año, string tipoComprobante)
        {
            // Any exception from the lookup, including one caused by a null tipoComprobante,
            // reaches the caller.
            CLS_RegistroComprobantesDescargados info = GetEntityObjectByFecha(dia, mes, año, tipoComprobante);

            // True only when a row was found and its mapped Id is above zero.
            return info != null && info.Id > 0;
        }


        /// <summary>
        /// Returns the result of Functions.InsertinBook, or int.MinValue when info is null or the
        /// book's header table can't be resolved, so callers can tell that no insert was attempted.
        /// </summary>
        public int Insert(CLS_RegistroComprobantesDescargados info)
        {
            try
            {
                if (info != null)
                {
                    List<CLS_FieldValues> lstFV = new List<CLS_FieldValues>();

                    lstFV.Add(new CLS_FieldValues("ANIO", info.Año.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    // Descargado is stored as 1 or 0, which matches how GetEntityObject reads
                    // DOWNLOADED back.
                    lstFV.Add(new CLS_FieldValues("DOWNLOADED", (info.Descargado == true ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("DIA", info.Dia.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    // DateTime.MinValue, the unset value, is written as an empty string. Any other
                    // date uses DateTime.ToString(), so its text follows the current culture.
                    lstFV.Add(new CLS_FieldValues("LASTDATE", ((info.FechaUltimoComprobante > DateTime.MinValue) ? info.FechaUltimoComprobante.ToString() : ""), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stDatetime));
                    lstFV.Add(new CLS_FieldValues("MES", info.Mes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("SERIEFOLIO", info.SerieFolio, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stVarchar));
                    lstFV.Add(new CLS_FieldValues("TOTAL", info.TotalComprobantes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("TipoComprobante", info.TipoComprobante, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stVarchar));

                    // The header table is looked up only to confirm the book exists; InsertinBook
                    // receives the book name, not the table name.
                    CLS_MAESTRA maestra = new CLS_MAESTRA();

                    maestra.ConnectionString = this.ConnectionString;

                    string headerTable = maestra.GetHeaderTableName(BookName);

                    if (!String.IsNullOrEmpty(headerTable))
                    {
                        return Functions.InsertinBook(BookName, lstFV, null, this.ConnectionString);
                    }
                    else
                        return int.MinValue;
                }

                return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Uses the same eight field values and the same int.MinValue results as Insert, and
        /// info.Id selects the record passed to UpdateinBook.
        /// </summary>
        public int Update(CLS_RegistroComprobantesDescargados info)
        {
            try
            {
                if (info != null)
                {
                    List<CLS_FieldValues> lstFV = new List<CLS_FieldValues>();

                    lstFV.Add(new CLS_FieldValues("ANIO", info.Año.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("DOWNLOADED", (info.Descargado == true ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("DIA", info.Dia.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("LASTDATE", ((info.FechaUltimoComprobante > DateTime.MinValue) ? info.FechaUltimoComprobante.ToString() : ""), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stDatetime));
                    lstFV.Add(new CLS_FieldValues("MES", info.Mes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("SERIEFOLIO", info.SerieFolio, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stVarchar));
                    lstFV.Add(new CLS_FieldValues("TOTAL", info.TotalComprobantes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stInteger));
                    lstFV.Add(new CLS_FieldValues("TipoComprobante", info.TipoComprobante, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.stVarchar));

                    CLS_MAESTRA maestra = new CLS_MAESTRA();

                    maestra.ConnectionString = this.ConnectionString;

                    string headerTable = maestra.GetHeaderTableName(BookName);

                    if (!String.IsNullOrEmpty(headerTable))
                    {
                        return Functions.UpdateinBook(BookName, lstFV, null,info.Id, this.ConnectionString);
                    }
                    else
                        return int.MinValue;
                }

                return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }


        /// <summary>
        /// Does a soft delete by negating NUM_DOC, so id 7 becomes -7 and the lookups that filter
        /// on NUM_DOC &gt; 0 no longer find it. Returns int.MinValue when the header table can't be
        /// resolved.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();

                maestra.ConnectionString = this.ConnectionString;

                string headerTable = maestra.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(headerTable))
                {
                    // @@RowCount returns how many rows the UPDATE changed: 1 for a live id and 0
                    // when none matches. Calling Delete(7) a second time finds no NUM_DOC of 7 and
                    // returns 0, while Delete(-7) negates the row back to 7.
                    string sql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount",
                                         headerTable,   //0
                                         id);           //1

                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, ConnectionString));
                }
                else
                    return int.MinValue;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// The table name is fixed to gMaestra, so the emptiness check always passes. Left outer
        /// joins link SATProcess to SATProcessCFDI by session and to gMaestraSAT by UUID, so CFDI
        /// rows with no master row still appear, with empty master columns.
        /// </summary>
        public DataTable GetImportedResults(int SessionId)
        {
            string sql = string.Empty;
            string headerTable = "gMaestra";
            DataTable m_table = new DataTable();
            try
            {

                if (!string.IsNullOrEmpty(headerTable))
                {

                    
                    // A Cancelled value of 0 shows as 'Vigente'. A value of 1, any other value, or
                    // NULL from an unmatched join shows as 'Cancelado'.
                    sql = string.Format("Select SATpcfdi.UUID As [UUID],gmS.RFCEmisorSAT As [RFC Emisor], gmS.RazonSocialEmisorSAT As [Razón Social Emisor], gmS.RFCReceptorSAT As [RFC Receptor], gmS.RazonSocialReceptorSAT As [Razón Social Receptor], gmS.FechaFacturacionSAT As [Fecha de Emisión],gmS.FechaTimbradoSAT As [Fecha de Timbrado], gmS.TotalSAT As [Total], gmS.OrigenSAT As [Origen], gmS.TipoComprobanteSAT As [Tipo Comprobante], Case When (SATpcfdi.Cancelled = 0) Then 'Vigente' else 'Cancelado' End As [Estado],SATpcfdi.Downloaded As [Descargado], SATpcfdi.Imported As [Importado], SATpcfdi.URL As [Resultado] from SATProcess SATp left outer join SATProcessCFDI SATpcfdi on SATp.ProcessId = SATpcfdi.SessionId left outer join gMaestraSAT gmS on SATpcfdi.UUID = gmS.UUIDSAT Where SATp.ProcessId = {0}-- And (Format(gmS.FechaTimbradoSAT,'yyyy-MM-dd') Between Format(SATp.InitialDate,'yyyy-MM-dd') And Format(SATp.FinalDate,'yyyy-MM-dd') Or gmS.FechaTimbradoSAT is Null) Order by FinalDate;",
                    SessionId);

                    m_table = SqlHelper.ExecuteDatatable(sql, ConnectionString,900);

                    return m_table;
                }
                else
                    return null;
            }
            catch(Exception Err)
            {
                // Throws the caught exception object again as is, rather than wrapping its message
                // the way the entity methods do.
                throw Err;
                
            }
        }

        /// <summary>
        /// Resolves the header table of the book named by m_gMaestraSAT_DAL, not this class's book,
        /// using the shared m_dbMaestra_DAL after giving it this ConnectionString.
        /// </summary>
        public DataTable GetCancelledResults(DateTime StartDate, DateTime EndDate, string UUIDs)
        {
            

            try
            {
                string sql = string.Empty;
                m_dbMaestra_DAL.ConnectionString = this.ConnectionString;
                string HeaderTable = m_dbMaestra_DAL.GetHeaderTableName(m_gMaestraSAT_DAL.BookName);
                // UUIDs is placed verbatim inside IN (...), so it must already be written as an
                // SQL value list. A null or empty value drops the UUID filter entirely.
                string requestUUIds = String.IsNullOrEmpty(UUIDs) ? string.Empty : string.Format("and UUIDSAT in ({0})", UUIDs);

                // The date text is built without zero padding, so March 5, 2024 becomes 2024-3-5,
                // and the time of day is left out.
                string sqlStartDate = string.Format("{0}-{1}-{2}",StartDate.Year,StartDate.Month,StartDate.Day);
                string sqlEndDate = string.Format("{0}-{1}-{2}",EndDate.Year,EndDate.Month,EndDate.Day);

                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) removes the time of day, so an invoice at
                // 2024-03-05 18:30 is compared as 2024-03-05 and the inclusive BETWEEN covers the
                // whole end day. Only live rows with CanceladoSAT = 1 are returned, each labelled
                // 'Cancelado'.
                sql = string.Format("Select UUIDSAT As [UUID], RFCEmisorSAT As [RFC Emisor], RazonSocialEmisorSAT As [Razón Social Emisor], RFCReceptorSAT As [RFC Receptor], RazonSocialReceptorSAT As [Razón Social Receptor], FechaFacturacionSAT As [Fecha de Emisión], FechaTimbradoSAT As [Fecha de Timbrado], TotalSAT As [Total], TipoComprobanteSAT As [Tipo Comprobante], 'Cancelado' As [Estado] from {0} Where NUM_DOC>0 and CanceladoSAT = 1 and (dateadd(DD,DATEDIFF(DD,0,FechaFacturacionSAT),0) between '{1}' and '{2}') {3}",
                    HeaderTable, sqlStartDate, sqlEndDate, requestUUIds);

                return SqlHelper.ExecuteDatatable(sql, ConnectionString, 900);

            }
            catch (Exception ex)
            {
                // The method name is added before the message so the wrapped error shows where it
                // came from.
                throw new Exception(string.Format("GetCancelledResults: {0}", ex.Message));
            }
        }

        /// <summary>
        /// The statement deletes only the SATProcess row for the session; it does not touch the
        /// SATProcessCFDI rows with that SessionId.
        /// </summary>
        public void DisposeTables(int SessionId)
        {
            string sql = string.Empty;
            try
            {
                sql = string.Format("Delete from SATProcess Where ProcessId = {0};",
                    SessionId);
                SqlHelper.ExecuteNonQuery(sql, ConnectionString, 900);
            }
            catch (Exception Err)
            {
                throw Err;
            }
        }

        /// <summary>
        /// Joins the session's SATProcess row to its SATProcessCFDI rows and aggregates them. The
        /// left join keeps a session that has no CFDI rows, and IsNull turns the resulting NULL
        /// sums into 0.
        /// </summary>
        public DataTable GetReportResults(int SessionId)
        {
            string sql = string.Empty;
            DataTable m_table = new DataTable();
            try
            {
                // Every selected column that is not aggregated must also appear in the GROUP BY,
                // so a new output column has to be added in both places. The CASE expressions
                // without ELSE yield NULL for rows that don't match, and SUM ignores those. Three
                // cancelled rows with CFDIType 1 therefore give CanceledReceived 3, and a session
                // with none gives 0.
                sql = string.Format("Select ProcessUser,Comments, InitialDate As FhaIni, FinalDate As FhaFin, " +
                    "StartOn As FhaIniP, EndOn As FhaFinP, AmountFind, AmountDownload, AmountImport, SaveInvoice, SaveReceived, " +
                    "Complement, SearchFinished, DownloadFinished, ImportFinished, Overwrite, ImportClients, ImportSuppliers, " +
                    "ImportProducts, ImportEmployes, ImportSuplierProduct, ImportEmployesProduct, ImportFinished2, " +
                    "IsNull(Sum(CASE WHEN (spc.Downloaded = 1)  THEN 1 ELSE 0 END),0) As RealDownloads, " +
                    "IsNull(Sum(Case When (Cancelled = 1 and CFDIType = 0) Then 1 End),0) As CanceledIssued, " +
                    "IsNull(Sum(Case When (Cancelled = 1 and CFDIType = 1) Then 1 End),0) As CanceledReceived, " +
                    "KeepFiles, RetryImport, RetryImportReceived From SATProcess sp left outer join SATProcessCFDI spc On sp.ProcessId = spc.SessionId " +
                    "Where sp.ProcessId = {0} " +
                    "group by ProcessUser, Comments, InitialDate, FinalDate, StartOn, EndOn ," +
                    "AmountFind, AmountDownload, AmountImport, SaveInvoice, SaveReceived, " +
                    "Complement, SearchFinished, DownloadFinished, ImportFinished, Overwrite, ImportClients, ImportSuppliers, " +
                    "ImportProducts, ImportEmployes, ImportSuplierProduct, ImportEmployesProduct, ImportFinished2, " +
                    "KeepFiles, RetryImport, RetryImportReceived ",
                    SessionId);

                m_table = SqlHelper.ExecuteDatatable(sql, ConnectionString, 900);

                return m_table;
            }
            catch (Exception Err)
            {
                // Throws the caught exception object again unchanged, as GetImportedResults and
                // DisposeTables do.
                throw Err;
            }
        }

    }
}
