namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the SAT master book gMaestraSAT.
    /// </summary>
    public class CLS_gMaestraSAT_DAL
    {
        public string BookName
        {
            get { return "gMaestraSAT"; }
        }
    }
}
