/*
 * Reads and writes a voucher's transferred-tax rows in the Aud_ImpuestosTraslados book, one header
 * row per tax, linked by IdComprobante. Each public method first resolves the header table through
 * CLS_MAESTRA. If the book is not installed, it returns null or 0 without touching the database.
 * Inserts and updates go through Functions with the field list from GetFields, while reads and
 * deletes run SQL directly against the header table. Deletion is soft: the row stays and its
 * NUM_DOC is negated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the transferred taxes of a voucher, stored in the Aud_ImpuestosTraslados book.
    /// </summary>
    public class CLS_ImpuestosTrasladosDAL
    {
        public const string BookName = "Aud_ImpuestosTraslados";
        public string ConnectionString { get; set; }

        public CLS_ImpuestosTrasladosDAL()
        {
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Resolved anew on every call with a fresh CLS_MAESTRA, so a changed ConnectionString
        /// takes effect on the next operation.
        /// </summary>
        private string GetHeaderTableName()
        {
            CLS_MAESTRA clsMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            return clsMaestra.GetHeaderTableName(BookName);
        }

        /// <summary>
        /// Lee el impuesto por su NUM_DOC; null cuando no existe.
        /// </summary>
        public CLS_ImpuestosTrasladosInfo GetEntityObject(int num_doc)
        {
            string HeaderTableName = GetHeaderTableName();
            if (string.IsNullOrEmpty(HeaderTableName))
                return null;

            // There is no NUM_DOC > 0 filter here, so a soft-deleted row is read only when its
            // negated number is passed, for example -15.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = @NUM_DOC", HeaderTableName),
                ConnectionString, new Hashtable() { { "@NUM_DOC", num_doc } });
            if (dt == null || dt.Rows.Count == 0)
                return null;

            DataRow row = dt.Rows[0];
            // Null numeric columns become 0, and null text columns come back as empty strings
            // through DBNull.ToString.
            return new CLS_ImpuestosTrasladosInfo()
            {
                Id = Convert.ToInt32(row["NUM_DOC"]),
                IdComprobante = row["IdComprobante"] != DBNull.Value ? Convert.ToInt32(row["IdComprobante"]) : 0,
                impuesto = row["impuesto"].ToString(),
                tasa = row["tasa"] != DBNull.Value ? Convert.ToSingle(row["tasa"]) : 0,
                importe = row["importe"] != DBNull.Value ? Convert.ToSingle(row["importe"]) : 0,
                tipoFactor = row["tipoFactor"].ToString()
            };
        }

        private List<CLS_FieldValues> GetFields(CLS_ImpuestosTrasladosInfo info)
        {
            List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();
            // NUM_DOC is not in the list: Update passes info.Id separately as the key, and Insert
            // sends no key at all.
            Fields.Add(new CLS_FieldValues("IdComprobante", info.IdComprobante.ToString(), ModEnums.FieldType.FftNumeric));
            Fields.Add(new CLS_FieldValues("impuesto", info.impuesto, ModEnums.FieldType.FftString));
            Fields.Add(new CLS_FieldValues("tasa", info.tasa.ToString(), ModEnums.FieldType.FftNumeric));
            Fields.Add(new CLS_FieldValues("importe", info.importe.ToString(), ModEnums.FieldType.FftNumeric));
            Fields.Add(new CLS_FieldValues("tipoFactor", info.tipoFactor, ModEnums.FieldType.FftString));
            return Fields;
        }

        public int Insert(CLS_ImpuestosTrasladosInfo info)
        {
            if (string.IsNullOrEmpty(GetHeaderTableName()))
                return 0;
            return Functions.InsertinBook(BookName, GetFields(info), null, ConnectionString);
        }

        public int Update(CLS_ImpuestosTrasladosInfo info)
        {
            if (string.IsNullOrEmpty(GetHeaderTableName()))
                return 0;
            return Functions.UpdateinBook(BookName, GetFields(info), null, info.Id, ConnectionString);
        }

        /// <summary>
        /// Soft delete, as the other books: NUM_DOC is negated. Returns the rows changed.
        /// </summary>
        public int Delete(int id)
        {
            return SoftDelete("NUM_DOC", id);
        }

        /// <summary>
        /// Soft-deletes every live tax row of the voucher. Returns the rows changed.
        /// </summary>
        public int DeleteAllFromComprobante(int idComprobante)
        {
            return SoftDelete("IdComprobante", idComprobante);
        }

        private int SoftDelete(string column, int value)
        {
            string HeaderTableName = GetHeaderTableName();
            if (string.IsNullOrEmpty(HeaderTableName))
                return 0;
            // A row with NUM_DOC 15 becomes -15. The NUM_DOC > 0 condition skips rows already
            // deleted, so a second Delete(15) changes nothing and returns 0. The column name is
            // written into the SQL text rather than passed as a parameter, and only Delete and
            // DeleteAllFromComprobante supply it, with fixed names.
            return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC > 0 AND {1} = @Value", HeaderTableName, column),
                ConnectionString, new Hashtable() { { "@Value", value } });
        }
    }
}
