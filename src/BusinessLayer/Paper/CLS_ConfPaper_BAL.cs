using System;
using System.Collections.Generic;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Clase de logica de negocio de la configuracion de Paper (book Config_Paper)
    /// </summary>
    public class CLS_ConfPaper_BAL
    {
        public const String BookName = "Config_Paper";
        public String ConnectionString { get; set; }

        public CLS_ConfPaper_BAL()
        {
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Guarda el registro de configuracion por omision cuando el book existe y no tiene uno.
        /// </summary>
        public void FillDefaultDAtabase()
        {
            String HeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (!String.IsNullOrEmpty(HeaderTableName)
                && SqlHelper.ExecuteDatatable(String.Format("SELECT NUM_DOC FROM {0} WHERE NUM_DOC > 0", HeaderTableName), ConnectionString).Rows.Count == 0)
                Functions.InsertinBook(BookName, new List<CLS_FieldValues>(), null, ConnectionString);
        }

        /// <summary>
        /// Obtiene la estructura del book Config_Paper; ningun codigo lee ni escribe un campo suyo,
        /// asi que no tiene campos.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, BookName, "Configuracion Paper",
                "Book para almacenar la configuracion de Paper.", "4.2.2.0", new CLS_Template_Field_Collection());
        }
    }
}
