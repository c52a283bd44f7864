/*
 * Maps rows of the OutBoxIPaper book to CLS_OutBoxPaper_Info objects and back, resolving the
 * book's physical table through CLS_MAESTRA before each raw query. The id lookup and the inbox
 * listing see only rows with a positive NUM_DOC, and Delete hides a row by negating that key, so
 * soft deletion and these filters work as a pair. Inserts and updates go through the book
 * functions with the column list built by Fields, while the key travels separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Data access for the e-mail outbox of Paper (book OutBoxIPaper).
    /// </summary>
    public class CLS_OutBoxPaper_DAL
    {
        public const string BookName = "OutBoxIPaper";
        public string ConnectionString { get; set; }

        public CLS_OutBoxPaper_DAL()
        {
            // Defaults to the global system connection; callers may replace it before any call,
            // since every method reads it at call time.
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        private string HeaderTableName()
        {
            // Resolved again on each call and not cached, so it follows the current
            // ConnectionString.
            return new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
        }

        public CLS_OutBoxPaper_Info GetEntityObject(DataRow row)
        {
            CLS_OutBoxPaper_Info item = new CLS_OutBoxPaper_Info();
            // A null NUM_DOC leaves Id at its default, as a null leaves FechaEnvio and
            // EstatusEnvio below, while the text columns turn DBNull into an empty string through
            // ToString. Every named column must exist in the row, or the indexer throws.
            if (row["NUM_DOC"] != DBNull.Value) item.Id = Convert.ToInt32(row["NUM_DOC"]);
            item.Remitente = row["Remitente"].ToString();
            item.Destinatario = row["Destinatario"].ToString();
            item.DestinatarioCC = row["DestinatarioCC"].ToString();
            item.Asunto = row["Asunto"].ToString();
            item.ContenidoMensaje = row["ContenidoMensaje"].ToString();
            if (row["FechaEnvio"] != DBNull.Value) item.FechaEnvio = Convert.ToDateTime(row["FechaEnvio"]);
            if (row["EstatusEnvio"] != DBNull.Value) item.EstatusEnvio = Convert.ToBoolean(row["EstatusEnvio"]);
            item.ErrorEnvio = row["ErrorEnvio"].ToString();
            item.RFCProveedorPaper = row["RFCProveedorPaper"].ToString();
            item.Proveedor = row["Proveedor"].ToString();
            return item;
        }

        public CLS_OutBoxPaper_Info GetEntityObject(int id)
        {
            // NUM_DOC > 0 skips soft-deleted rows, so a deleted id returns null just like a
            // missing one.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND NUM_DOC = @Id", HeaderTableName()),
                ConnectionString, new Hashtable() { { "@Id", id } });
            return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
        }

        /// <summary>
        /// Inserta el mensaje de un renglon con las columnas del book; regresa su NUM_DOC.
        /// </summary>
        public int Insert(DataRow row)
        {
            // Any NUM_DOC in the row is dropped, because Fields never includes Id.
            return Insert(GetEntityObject(row));
        }

        public int Insert(CLS_OutBoxPaper_Info item)
        {
            return Functions.InsertinBook(BookName, Fields(item), null, ConnectionString);
        }

        public int Update(CLS_OutBoxPaper_Info item)
        {
            // item.Id selects the record; it is passed apart from the column list, which never
            // includes it.
            return Functions.UpdateinBook(BookName, Fields(item), null, item.Id, ConnectionString);
        }

        /// <summary>
        /// Los mensajes vigentes de la bandeja.
        /// </summary>
        public DataTable CargarBandeja()
        {
            return SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0", HeaderTableName()), ConnectionString);
        }

        /// <summary>
        /// Borrado logico (NUM_DOC negativo); regresa los renglones afectados.
        /// </summary>
        public int Delete(int id)
        {
            // Negating NUM_DOC hides the row from the id lookup and CargarBandeja: Delete(7) turns
            // 7 into -7, a second Delete(7) then matches nothing and returns 0, and Delete(-7)
            // matches the hidden row and turns it back into 7.
            return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = @Id", HeaderTableName()),
                ConnectionString, new Hashtable() { { "@Id", id } });
        }

        private static List<CLS_FieldValues> Fields(CLS_OutBoxPaper_Info item)
        {
            // FechaEnvio is sent through ToString() in the current culture, and EstatusEnvio as 1
            // or 0 with the Integer type; the other columns use the two-argument constructor.
            return new List<CLS_FieldValues>()
            {
                new CLS_FieldValues("Remitente", item.Remitente),
                new CLS_FieldValues("Destinatario", item.Destinatario),
                new CLS_FieldValues("DestinatarioCC", item.DestinatarioCC),
                new CLS_FieldValues("Asunto", item.Asunto),
                new CLS_FieldValues("ContenidoMensaje", item.ContenidoMensaje),
                new CLS_FieldValues("FechaEnvio", item.FechaEnvio.ToString(), ModEnums.FieldType.Fecha),
                new CLS_FieldValues("EstatusEnvio", (item.EstatusEnvio ? 1 : 0).ToString(), ModEnums.FieldType.Integer),
                new CLS_FieldValues("ErrorEnvio", item.ErrorEnvio),
                new CLS_FieldValues("RFCProveedorPaper", item.RFCProveedorPaper),
                new CLS_FieldValues("Proveedor", item.Proveedor)
            };
        }
    }
}
