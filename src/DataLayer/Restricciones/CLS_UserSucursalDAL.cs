/*
 * Manages records that assign a user to a branch (Sucursal) in the "Aud_UserSucursal" book.
 * GetUserSucursal and DeleteByUser take a caller-built SQL condition and splice it unchanged into
 * their statements, so the caller must pass a complete, valid boolean expression. Reads resolve
 * the header table through CLS_MAESTRA with this object's connection string, while DeleteByUser
 * uses Functions.GetHeaderTableName. Insert and Update go through the shared Functions book
 * helpers. Delete, Insert and Update write any error to the console and rethrow it with a label
 * prefixed to the message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.Logger.Class;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Restricciones
{
    internal class CLS_UserSucursalDAL
    {

        #region "Declaraciones"

        /// <summary>
        /// Book key passed to the header table lookups and to the Functions insert and update
        /// calls.
        /// </summary>
        public const string m_BookNamePrefix = "Aud_UserSucursal";

        /// <summary>
        /// Filled by the constructor only when the global connection string is non-empty.
        /// </summary>
        private string _ConnectionString;

        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }

        private string TableName = string.Empty;

        #endregion

        #region "Constructor"

        public CLS_UserSucursalDAL()
        {
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region "Obtiene"
        /// <summary>
        /// Resolves the header table, then appends Filtro after a num_doc&gt;0 guard. For example,
        /// Filtro "AsignadoAUsuario = 'ana'" gives "select * from T where (num_doc&gt;0) and
        /// AsignadoAUsuario = 'ana';". An empty Filtro leaves nothing after "and", so the query
        /// fails and the exception propagates.
        /// </summary>
        public List<CLS_UserSucursalInfo> GetUserSucursal(string Filtro)
        {
            List<CLS_UserSucursalInfo> colUserSucursal = new List<CLS_UserSucursalInfo>();
            try
            {
                CLS_MAESTRA oEBookMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string tblNameEBook = oEBookMaestra.GetHeaderTableName(m_BookNamePrefix);

                // Stops before querying when the book has no header table in the master.
                if (string.IsNullOrEmpty(tblNameEBook))
                {
					
                    throw new Exception("No existe book Aud_UserSucursal...");
                }


                string SQLQueryUser = string.Format("select * from {0} where (num_doc>0) and {1};",
                                                    tblNameEBook, Filtro);

                DataTable dtUserSucursal = SqlHelper.ExecuteDatatable(SQLQueryUser, ConnectionString);
                CLS_UserSucursalInfo oUserSucursal;

                // With no rows, the empty list is returned rather than null.
                if (dtUserSucursal != null && dtUserSucursal.Rows.Count > 0)
                {
                    foreach (DataRow oUserRow in dtUserSucursal.Rows)
                    {
                        oUserSucursal = new CLS_UserSucursalInfo();
                        oUserSucursal.Id = Convert.ToInt32(oUserRow["num_doc"]);
                        // DBNull columns leave Usuario and Sucursal at their defaults instead of
                        // becoming empty strings.
                        if (oUserRow["AsignadoAUsuario"] != System.DBNull.Value) oUserSucursal.Usuario = oUserRow["AsignadoAUsuario"].ToString();
                        if (oUserRow["Sucursal"] != System.DBNull.Value) oUserSucursal.Sucursal = oUserRow["Sucursal"].ToString();
                        
                        colUserSucursal.Add(oUserSucursal);
                    }
                }
                return colUserSucursal;
            }

            catch (Exception ex)
            {
                throw ex;
            }           
        }
        #endregion

        #region "Delete"
        /// <summary>
        /// Returns the affected row count from ExecuteNonQuery. A null or empty Filtro throws
        /// inside the try, so the caller also receives it with the label prefixed.
        /// </summary>
        public int DeleteByUser(string Filtro)
        {
            try
            {
                if (!string.IsNullOrEmpty(Filtro))
                {
                    // Resolves the table without passing a connection string, unlike
                    // GetUserSucursal, which passes this object's connection string to
                    // CLS_MAESTRA.
                    String tableName = Functions.GetHeaderTableName(m_BookNamePrefix);
                    string strQuery = string.Format("DELETE FROM {0} WHERE {1};", tableName, Filtro);
                    return SqlHelper.ExecuteNonQuery(strQuery, ConnectionString);
                }
                else
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta funcion.");
            }
            catch (Exception ex)
            {
                string sError = string.Format("CLS_UserSerieInfoDAL.DeleteByUser: {0}", ex.Message);
                Console.WriteLine(sError);
                throw new Exception(sError);
            }
        }
        #endregion

        #region "Inserta"
        /// <summary>
        /// Sends the user and branch as text fields and returns InsertinBook's result; null input
        /// is rejected and reaches the caller as a labelled exception.
        /// </summary>
        public int Insert(CLS_UserSucursalInfo UserSucursalInfo)
        {
            try
            {
                if (UserSucursalInfo != null)
                {
                    List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>();                    

                    oFieldValues.Add(new CLS_FieldValues("AsignadoAUsuario", UserSucursalInfo.Usuario, ModEnums.FieldType.cText));
                    oFieldValues.Add(new CLS_FieldValues("Sucursal", UserSucursalInfo.Sucursal, ModEnums.FieldType.cText));
                    return Functions.InsertinBook(m_BookNamePrefix, oFieldValues, null, ConnectionString);
                }
                else
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta función.");
            }
            catch (Exception ex)
            {
                string sError = string.Format("CLS_UserInfoDAL.Insert: {0}", ex.Message);
                Console.WriteLine(sError);
                throw new Exception(sError);
            }            
        }
        #endregion

        #region "Update"
        /// <summary>
        /// Adds num_doc as an integer field alongside the user and branch, and passes Id again as
        /// the record key. No connection string is given to UpdateinBook here, unlike Insert.
        /// </summary>
        public int Update(CLS_UserSucursalInfo UserSucursalInfo)
        {
            try
            {
                if (UserSucursalInfo != null)
                {
                    List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>();
                    oFieldValues.Add(new CLS_FieldValues("num_doc".ToString(), UserSucursalInfo.Id.ToString(), ModEnums.FieldType.cInteger));
                    oFieldValues.Add(new CLS_FieldValues("AsignadoAUsuario", UserSucursalInfo.Usuario, ModEnums.FieldType.cText));
                    oFieldValues.Add(new CLS_FieldValues("Sucursal", UserSucursalInfo.Sucursal, ModEnums.FieldType.cText));
                    
                    return Functions.UpdateinBook(m_BookNamePrefix, oFieldValues, null, UserSucursalInfo.Id);
                }
                else
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta funcion.");
            }
            catch (Exception ex)
            {
                string sError = string.Format("CLS_UserSucursalInfoDAL.Update: {0}", ex.Message);
                Console.WriteLine(sError);
                throw new Exception(sError);
            }
        }
        #endregion
    }
}
