/*
 * Reads and writes an import log made of a header book, one row per imported file, and a detail
 * book with one row per processed line. Each method first asks CLS_MAESTRA for the physical table
 * name behind the book, then builds SQL text and runs it through SqlHelper, or, for inserts and
 * updates, hands lists of field/value pairs to Functions. The shared HeaderTableName field is
 * overwritten by every call, so it only ever holds the name looked up by the last method. Deleting
 * negates NUM_DOC instead of removing the row, and lookups by id filter on NUM_DOC > 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

	using LORVAVEX.PROCNASA.DataAccess;
	using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
	using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
	using LORVAVEX.PROCNASA.GLOBAL;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
	public class CLS_BitacoraPaper_DAL
	{	
		#region Miembros DataBase
		 public const string BookName = "BitacoraPaper";
		 public const string BookDetailName = "BitacoraPaperDET";
		 /// <summary>
		 /// Stays null when the global configuration has no connection string, so the caller must
		 /// set ConnectionString before any query method is used.
		 /// </summary>
		 private string _connectionstring;
		 public string ConnectionString 
		 {
			 get { return _connectionstring;}
			 set { _connectionstring = value;}
		 }
		
		/// <summary>
		/// Reloaded at the start of each method, and GetDetalle stores the detail table name here,
		/// so no method can rely on a value left by an earlier call.
		/// </summary>
		string HeaderTableName = string.Empty;

		#endregion

		
		#region Miembros	de la clase
		 public CLS_BitacoraPaper_Info.FielNames m_FielBitacoraPaper = new CLS_BitacoraPaper_Info.FielNames();
		 #region subentidad
		 public CLS_BitacoraPaperDet_Info.FielNames m_FielBitacoraPaperDET = new CLS_BitacoraPaperDet_Info.FielNames();
		 #endregion subentidad
		#endregion
		
		#region Constructor
        public CLS_BitacoraPaper_DAL()
	    {
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
	    }
        #endregion
		
		#region Metodos Protegidos

		
		//Convierte un DataRow a Entity
		public CLS_BitacoraPaper_Info GetEntityObject(DataRow row) 
		{
			// Properties whose column is DBNull are skipped and keep whatever value the new object
			// starts with.
			CLS_BitacoraPaper_Info item = new CLS_BitacoraPaper_Info();
			
			try
			{
				if (row["NUM_DOC"] != DBNull.Value) item.Id = Convert.ToInt32(row["NUM_DOC"]);
				if (row["FileName"] != DBNull.Value) item.FileName = row["FileName"].ToString();
				// The else belongs to the inner if: a non-null but empty value sets
				// DateTime.MinValue, while DBNull leaves the property untouched.
				if (row["FechaImportacion"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaImportacion"].ToString())) item.FechaImportacion = Convert.ToDateTime(row["FechaImportacion"]); else item.FechaImportacion = DateTime.MinValue;
				if (row["UsuarioPaper"] != DBNull.Value) item.UsuarioPaper = row["UsuarioPaper"].ToString();
				if (row["Procesado"] != DBNull.Value) item.Procesado = Convert.ToBoolean(row["Procesado"].ToString());
				if (row["ErrorImportacion"] != DBNull.Value) item.ErrorImportacion = row["ErrorImportacion"].ToString();
				#region subrelacion
				if (row["NUM_DOC"] != DBNull.Value)
				{
					// Each mapped header row triggers a separate detail query, so mapping a table
					// of n headers runs n extra queries.
					item.Detalles= GetDetalle(item.Id);
				}
				#endregion subentidad
				return item;
			}
			catch (Exception ex) 
			{
				// Only the message survives; the original exception type and stack trace are
				// dropped.
				throw new Exception(ex.Message);
			}
		}
		

		#endregion
		
		#region Métodos Públicos

		/// <summary>
		/// Busca y devuelve un objeto tipo CLS_BitacoraPaper_Info.
		/// </summary>
		/// <param name="Id"></param>
		public CLS_BitacoraPaper_Info GetEntityObject(int Id)
		{
			
			try
			{
				CLS_BitacoraPaper_Info item = new CLS_BitacoraPaper_Info();
				CLS_MAESTRA maestraDao = new CLS_MAESTRA();
				maestraDao.ConnectionString = ConnectionString;
				HeaderTableName = maestraDao.GetHeaderTableName(BookName);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// NUM_DOC > 0 excludes rows soft-deleted by Delete, whose NUM_DOC has been
					// made negative; Id is an int, so formatting it straight into the SQL needs no
					// escaping.
					string sqlquery = string.Format("SELECT * FROM {0} WHERE (NUM_DOC > 0) AND (NUM_DOC = {1})", HeaderTableName, Id);
					DataTable dt = SqlHelper.ExecuteDatatable(sqlquery, ConnectionString);
					if (dt != null && dt.Rows.Count > 0)
					{
						// Only the first row is mapped, which is enough because NUM_DOC is matched
						// exactly.
						return GetEntityObject(dt.Rows[0]);
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			// Returns null when nothing matches; a failure is thrown.
			return null;
		}
		
		public int Insert(CLS_BitacoraPaper_Info EntityObject)
		{
			try
			{
				if (EntityObject != null)
				{
					List<CLS_FieldValues> headerFields = new List<CLS_FieldValues>();
					headerFields.Add(new CLS_FieldValues("FileName", EntityObject.FileName));
					// Dates are sent as DateTime.ToString() text tagged as Date, and the boolean
					// Procesado is sent as "1" or "0" tagged as Integer.
					headerFields.Add(new CLS_FieldValues("FechaImportacion", EntityObject.FechaImportacion.ToString(), ModEnums.FieldType.Date));
					headerFields.Add(new CLS_FieldValues("UsuarioPaper", EntityObject.UsuarioPaper));
					headerFields.Add(new CLS_FieldValues("Procesado", (EntityObject.Procesado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
					headerFields.Add(new CLS_FieldValues("ErrorImportacion", EntityObject.ErrorImportacion));
				
				// A null Detalles list is passed on as null, while an empty list is passed as an
				// empty list, so these two cases reach Functions differently.
				List<List<CLS_FieldValues>> detailFields = new List<List<CLS_FieldValues>>();
				List<CLS_FieldValues> fields;
				if (EntityObject.Detalles != null)
				{
					foreach (CLS_BitacoraPaperDet_Info item in EntityObject.Detalles) 
					{
						fields = new List<CLS_FieldValues>();
						fields.Add(new CLS_FieldValues("Linea", item.Linea.ToString(), ModEnums.FieldType.Integer));
						fields.Add(new CLS_FieldValues("Origen", item.Origen));
						fields.Add(new CLS_FieldValues("CfdiUUID", item.CfdiUUID));
						fields.Add(new CLS_FieldValues("Importado", (item.Importado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
						fields.Add(new CLS_FieldValues("ErrorPaper", item.ErrorPaper));
						fields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", item.PaymentNumRegistroSAP));
						fields.Add(new CLS_FieldValues("CFDINumRegistroSAP", item.CFDINumRegistroSAP));
					
						detailFields.Add(fields);
					}
				}
				else
					detailFields = null;
				
					CLS_MAESTRA maestraDao = 	new CLS_MAESTRA();
					maestraDao.ConnectionString = ConnectionString;
					HeaderTableName = maestraDao.GetHeaderTableName(BookName);
					if (!string.IsNullOrEmpty(HeaderTableName))
					{
						// The result of InsertinBook is returned as is; 0 comes back only when the
						// entity is null or no header table is found.
						return Functions.InsertinBook(BookName, headerFields, detailFields, ConnectionString);
					}
				}
			}
			catch (Exception ex) 
			{
				throw new Exception(ex.Message);
			}
			return 0;
		}
		
		public int Update(CLS_BitacoraPaper_Info EntityObject)
		{
			try
			{
				if (EntityObject != null)
				{
					List<CLS_FieldValues> headerFields = new List<CLS_FieldValues>();
					headerFields.Add(new CLS_FieldValues("FileName", EntityObject.FileName));
					// Builds the same header and detail field lists as Insert, so a column added
					// to one method has to be added to the other.
					headerFields.Add(new CLS_FieldValues("FechaImportacion", EntityObject.FechaImportacion.ToString(), ModEnums.FieldType.Date));
					headerFields.Add(new CLS_FieldValues("UsuarioPaper", EntityObject.UsuarioPaper));
					headerFields.Add(new CLS_FieldValues("Procesado", (EntityObject.Procesado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
					headerFields.Add(new CLS_FieldValues("ErrorImportacion", EntityObject.ErrorImportacion));
				
				List<List<CLS_FieldValues>> detailFields = new List<List<CLS_FieldValues>>();
				List<CLS_FieldValues> fields;
				if (EntityObject.Detalles != null)
				{
					foreach (CLS_BitacoraPaperDet_Info item in EntityObject.Detalles) 
					{
						fields = new List<CLS_FieldValues>();
						fields.Add(new CLS_FieldValues("Linea", item.Linea.ToString(), ModEnums.FieldType.Integer));
						fields.Add(new CLS_FieldValues("Origen", item.Origen));
						fields.Add(new CLS_FieldValues("CfdiUUID", item.CfdiUUID));
						fields.Add(new CLS_FieldValues("Importado", (item.Importado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
						fields.Add(new CLS_FieldValues("ErrorPaper", item.ErrorPaper));
						fields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", item.PaymentNumRegistroSAP));
						fields.Add(new CLS_FieldValues("CFDINumRegistroSAP", item.CFDINumRegistroSAP));
					
						detailFields.Add(fields);
					}
				}
				else
					detailFields = null;
				
					CLS_MAESTRA maestraDao = 	new CLS_MAESTRA();
					maestraDao.ConnectionString = ConnectionString;
					HeaderTableName = maestraDao.GetHeaderTableName(BookName);
					if (!string.IsNullOrEmpty(HeaderTableName))
					{
						// EntityObject.Id selects the header row to update, together with the
						// details built above.
						return Functions.UpdateinBook(BookName, headerFields, detailFields, EntityObject.Id, ConnectionString);
					}
				}
			}
			catch (Exception ex) 
			{
				throw new Exception(ex.Message);
			}
			return 0;
		}
		
		public int Delete(int Id) 
		{
			try 
			{
				CLS_MAESTRA maestraDao = new CLS_MAESTRA();
				maestraDao.ConnectionString = ConnectionString;
				HeaderTableName = maestraDao.GetHeaderTableName(BookName);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// Soft delete: NUM_DOC 15 becomes -15, and SELECT @@RowCount returns 1 for a
					// hit or 0 for no match; calling it again on -15 matches nothing and returns
					// 0.
					string sqlquery = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
					return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlquery, ConnectionString));
				}
			}
			catch {}
			// Any exception is swallowed here, so 0 means either no row matched or the call
			// failed.
			return 0;
		}
		
		public int ValidarArchivo(string FileName)
		{
			try 
			{
				CLS_MAESTRA maestraDao = new CLS_MAESTRA();
				maestraDao.ConnectionString = ConnectionString;
				HeaderTableName = maestraDao.GetHeaderTableName(BookName);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// ExecuteScalar keeps only the first column of the first processed row with
					// that file name; when the scalar is null, Convert.ToInt32 yields 0.
					string sqlquery = string.Format("SELECT * FROM {0} WHERE FileName='{1}' and Procesado=1", HeaderTableName, EscapeSql(FileName));
					return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlquery, ConnectionString));
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return 0;
		}
		public System.Data.DataTable CargarBitacora(string FileName)
		{
			try
			{
				string detail = string.Empty;
				DataTable table;
				int bookid = 0;
				CLS_MAESTRA header = new CLS_MAESTRA();
				header.ConnectionString = ConnectionString;
				HeaderTableName = header.GetHeaderTableName(BookName);
				bookid = header.GetBookIdbyTableName(BookName);
				detail = header.GetDetailTableName(bookid);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// The left outer join keeps a processed header with no detail rows as one row
					// whose detail columns are null; the aliases DocumentCode, UUID and Error
					// rename the columns for whoever reads this table.
					string sqlquery = string.Format("select BD.Linea,BD.Origen as DocumentCode,BD.CFDIUUID as UUID,BD.Importado,BD.ErrorPaper as Error,BD.PaymentNumRegistroSAP,BD.CfdiNumRegistroSAP from {0} BP left outer join {1} BD on BP.NUM_DOC=BD.NUM_DOC where filename='{2}' and procesado=1", HeaderTableName, detail, EscapeSql(FileName));
					return table = SqlHelper.ExecuteDatatable(sqlquery, ConnectionString);
				}
			}
			catch { }
			// Both a failure and a missing header table give null rather than an empty table.
			return null;
		}
		public System.Data.DataTable CargarBitacora()
		{
			try
			{
				DataTable table;
				CLS_MAESTRA header = new CLS_MAESTRA();
				header.ConnectionString = ConnectionString;
				HeaderTableName = header.GetHeaderTableName(BookName);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// No NUM_DOC filter, so soft-deleted rows with negative NUM_DOC are returned
					// too.
					string sqlquery = string.Format("select * from {0}", HeaderTableName);
					return table = SqlHelper.ExecuteDatatable(sqlquery, ConnectionString);
				}
			}
			catch { }
			return null;
		}

		private static string EscapeSql(string value)
		{
			// Doubles single quotes so a value stays inside its SQL string literal, for example
			// a'b.xml becomes a''b.xml; null becomes an empty string.
			return (value ?? string.Empty).Replace("'", "''");
		}

			#region Funciones Detalle

		public List<CLS_BitacoraPaperDet_Info> GetDetalle(int Id)
		{
			DataTable dt;
			string strQuery = string.Empty;
			try
			{
				CLS_MAESTRA maestraDao = new CLS_MAESTRA();
				maestraDao.ConnectionString = ConnectionString;
				// The detail table is found in two steps: the book id is looked up from the book
				// name, then the detail table name from that id.
				HeaderTableName = maestraDao.GetDetailTableName(maestraDao.GetBookIdbyTableName(BookName));

				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					strQuery = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", HeaderTableName, Id);
				}
				dt = SqlHelper.ExecuteDatatable(strQuery, ConnectionString);

				if (dt != null && dt.Rows.Count > 0)
				{
					List<CLS_BitacoraPaperDet_Info> lstDetail = new List<CLS_BitacoraPaperDet_Info>();
					foreach (DataRow row in dt.Rows)
					{
						lstDetail.Add(GetDetalEntityObject(row));
					}
					return lstDetail;
				}
			}
			catch
			{
				// Failures and a query with no rows both return null, never an empty list, so
				// callers must check Detalles for null.
				return null;
			}
			return null;
		}
		public CLS_BitacoraPaperDet_Info GetDetalEntityObject(DataRow Row)
		{
			try
			{
				CLS_BitacoraPaperDet_Info item = new CLS_BitacoraPaperDet_Info();

				// Id is the parent header's NUM_DOC, not a key of the detail row itself; Linea is
				// what tells lines of the same header apart.
				if (Row["NUM_DOC"] != DBNull.Value) item.Id = Convert.ToInt32(Row["NUM_DOC"]);
				if (Row["Linea"] != DBNull.Value) item.Linea = Convert.ToInt32(Row["Linea"]);
				if (Row["Origen"] != DBNull.Value) item.Origen = Row["Origen"].ToString();
				if (Row["CfdiUUID"] != DBNull.Value) item.CfdiUUID = Row["CfdiUUID"].ToString();
				if (Row["Importado"] != DBNull.Value) item.Importado = Convert.ToBoolean(Row["Importado"].ToString());
				if (Row["ErrorPaper"] != DBNull.Value) item.ErrorPaper = Row["ErrorPaper"].ToString();
				if (Row["CFDINumRegistroSAP"] != DBNull.Value) item.CFDINumRegistroSAP = Row["CFDINumRegistroSAP"].ToString();
				if (Row["PaymentNumRegistroSAP"] != DBNull.Value) item.PaymentNumRegistroSAP = Row["PaymentNumRegistroSAP"].ToString();

				return item;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		public System.Data.DataTable CargarDetallesBitacora(int id)
		{
			try
			{
				string detail = string.Empty;
				DataTable detailTable = new DataTable();
				int bookid = 0;
				CLS_MAESTRA header = new CLS_MAESTRA();
				header.ConnectionString = ConnectionString;
				HeaderTableName = header.GetHeaderTableName(BookName);
				bookid = header.GetBookIdbyTableName(BookName);
				detail = header.GetDetailTableName(bookid);
				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// The check above tests the header table name, but the query only uses the
					// detail table name fetched through the book id.
					string sqlquery = string.Format("select BD.Linea,BD.Origen,BD.CFDIUUID,BD.Importado,BD.ErrorPaper,BD.PaymentNumRegistroSAP,BD.CFDINumRegistroSAP from {0} BD where BD.NUM_DOC={1}", detail, id);
					return detailTable = SqlHelper.ExecuteDatatable(sqlquery, ConnectionString);
				}
			}
			catch
			{
				// Errors give null here as well, the same result as a missing header table.
				return null;
			}
			return null;
		}
		#endregion
		
		#endregion

    }
}
