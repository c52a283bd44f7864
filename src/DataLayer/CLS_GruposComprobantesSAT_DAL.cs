/*
 * A variant of the comprobante-groups data layer that changes only two things in
 * CLS_GruposComprobantesDAL: its book name, which gets a "_SAT" suffix, and its field-name set.
 * Everything else is inherited unchanged from the base class.
 */
using LORVAVEX.PROCNASA.Logger.Class;
using LORVAVEX.MINETRA.Satelites.EasyDocument;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Peoplesoft.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

using LORVAVEX.MINETRA.Satelites.Facturak;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;



namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
  public class CLS_GruposComprobantesSAT_DAL : CLS_GruposComprobantesDAL
  {
    public override string BookName
    {
      get
      {
        // Derives the name from the base one, so a base BookName of "X" yields "X_SAT".
        return string.Format("{0}_SAT", base.BookName);
      }
    }

    /// <summary>
    /// One field-name instance per DAL object, returned as is by the FieldName override.
    /// </summary>
    LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_GruposComprobantesSATFieldNames m_field = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_GruposComprobantesSATFieldNames();

    public override CLS_GruposComprobantesInfo.FieldNames FieldName
    {
      get
      {
        return m_field;
      }
    }
  }

}
