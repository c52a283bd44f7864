using System;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// Business layer of the SAT search, download and import runs.
    /// </summary>
    public class CLS_SATProcess_BAL
    {
        /// <summary>
        /// Creates the tables SATProcess, SATProcessCFDI and SATProcessCANC that CLS_SATProcess_DAL
        /// works on. The script creates each table only when it is missing, so the install can run
        /// it every time.
        /// </summary>
        public void CreateTablesSATProcess()
        {
            try
            {
                SqlHelper.ExecuteNonQuery(Properties.Resources.script_SATProcessTABLES, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CreateTablesSATProcess: {0}", ex.Message));
            }
        }
    }
}
