/*
 * Reads and writes the single-table "Aud_FielTemporal" book, whose records hold a certificate
 * path, key path, RFC and private key. GetFIEL runs a raw query with the book name as the table
 * and hands the row with the highest positive Num_Doc to GetFIELInfo for mapping. Insert and
 * Update build the same four-field list and resolve the header table through CLS_MAESTRA. They
 * call the shared Functions helpers only when that name is non-empty, and return 0 otherwise. The
 * connection string comes from the global configuration when the object is built.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Collections.Generic;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.Security.Functions;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.Logger.Class;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
 public class CLS_FielTemporal_DAL
  {

   #region "Declaraciones"

   /// <summary>
   /// Used in GetFIEL directly as the table name in the query, and in Insert and Update as the key
   /// for the header table lookup and the Functions calls.
   /// </summary>
   public const string BookName = "Aud_FielTemporal";
   /// <summary>
   /// Stays null when the global connection string is empty at construction, unless a caller sets
   /// ConnectionString afterwards.
   /// </summary>
   private string _ConnectionString;

	public string ConnectionString {
	   get { return _ConnectionString; }
	   set { _ConnectionString = value; }
	}

   /// <summary>
   /// Written as a side effect of Insert and Update and only read right after, to decide whether to
   /// call Functions.
   /// </summary>
   private string TableName = string.Empty;
   #endregion


   #region "Constructor"

   public CLS_FielTemporal_DAL()   
   {
	    if ( !string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString) )
	    {
		  ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
	    }
   }

   #endregion


   #region "Obtiene"


   /// <summary>
   /// With {0} = "Num_Doc" and {1} = BookName the query is "select top 1 * from Aud_FielTemporal
   /// where Num_Doc &gt; 0 order by Num_Doc desc;", so only the newest positive record is returned.
   /// It uses the global connection string rather than the ConnectionString property, and returns
   /// null when no row matches.
   /// </summary>
   public CLS_FielTemporalInfo GetFIEL()
   {
      string Query = string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;",
                                      "Num_Doc", BookName);

      DataTable Stables = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(Query, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

      if (Stables != null && Stables.Rows.Count > 0)
        return GetFIELInfo(Stables.Rows[0]);
      else
        return null;
   }


   /// <summary>
   /// Text columns go through ToString, so a DBNull value becomes an empty string; Num_Doc is
   /// converted to int and is non-null because of the query's Num_Doc &gt; 0 filter.
   /// </summary>
   private CLS_FielTemporalInfo GetFIELInfo(DataRow row)
   {
	    if( row != null )    
	    {
	        return new CLS_FielTemporalInfo()
			       {
				  Id = Convert.ToInt32(row["Num_Doc"]),               
				  RutaCertificado = row["RutaCertificado"].ToString(),
				  RutaKey = row["RutaKey"].ToString(),
          ClavePrivada = row["ClavePrivada"].ToString(),
          RFC = row["RFC"].ToString()
			       };
	    }
	    else
	    {
		  throw new ArgumentNullException("El Valor del registro especificado está vacio.");
	    }
   }
   #endregion



   #region "Inserta"
   /// <summary>
   /// Returns the value from Functions.InsertinBook, or 0 when FielInfo is null or the header table
   /// name cannot be resolved. Any exception is rethrown as a plain Exception that carries only the
   /// original message.
   /// </summary>
   public int Insert(CLS_FielTemporalInfo FielInfo)
   {
       try
       {
           if (FielInfo != null)
           {
               List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>();
               oFieldValues.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, ModEnums.FieldType.cText));
               oFieldValues.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, ModEnums.FieldType.cText));
               oFieldValues.Add(new CLS_FieldValues("RFC", FielInfo.RFC, ModEnums.FieldType.cText));
               // ClavePrivada is the only field tagged cTextCypher; the other three go as cText,
               // and the field type travels with the value to Functions.
               oFieldValues.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, ModEnums.FieldType.cTextCypher));

               CLS_MAESTRA oEBookMaestra = new CLS_MAESTRA()
               {
                   ConnectionString = this.ConnectionString
               };
               TableName = oEBookMaestra.GetHeaderTableName(BookName);

               if (!string.IsNullOrEmpty(TableName))
                   return Functions.InsertinBook(BookName, oFieldValues, null, ConnectionString);
           }
       }
       catch (Exception ex)
       {
           throw new Exception(ex.Message);
       }
       return 0;
  }
  #endregion



  #region "Update"
  /// <summary>
  /// Mirrors Insert but passes FielInfo.Id to Functions.UpdateinBook to select the record. It
  /// returns 0 on null input or an unresolved table, and rewraps errors the same way.
  /// </summary>
  public int Update(CLS_FielTemporalInfo FielInfo)
  {
      try
      {
          if (FielInfo != null)
          {
              List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>();
              oFieldValues.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, ModEnums.FieldType.cText));
              oFieldValues.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, ModEnums.FieldType.cText));
              oFieldValues.Add(new CLS_FieldValues("RFC", FielInfo.RFC, ModEnums.FieldType.cText));
              oFieldValues.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, ModEnums.FieldType.cTextCypher));

              CLS_MAESTRA oEBookMaestra = new CLS_MAESTRA()
              {
                  ConnectionString = this.ConnectionString
              };
              TableName = oEBookMaestra.GetHeaderTableName(BookName);

              if (!string.IsNullOrEmpty(TableName))
                  return Functions.UpdateinBook(BookName, oFieldValues, null, FielInfo.Id, ConnectionString);
          }
      }
      catch (Exception ex)
      {
          throw new Exception(ex.Message);
      }

      return 0;
  }
  #endregion

 }
}
