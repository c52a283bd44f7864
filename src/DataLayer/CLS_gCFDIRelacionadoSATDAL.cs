/*
 * Overrides the book name and field-name set of the inherited gCFDIRelacionado data access, so its
 * shared logic works against the gCFDIRelacionadoSAT book.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    using LORVAVEX.MINETRA.Satelites.Facturak.Data;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

    public class CLS_gCFDIRelacionadoSATDAL: CLS_gCFDIRelacionadoDAL
    {
        /// <summary>
        /// Created once per DAL object, and FieldName hands back this same instance on every call
        /// rather than a new one.
        /// </summary>
        CLS_gCFDIRelacionadoFieldsName fieldNames = new CLS_gCFDIRelacionadoFieldsName();

        public override string BookName
        {
            get { return "gCFDIRelacionadoSAT"; }
        }

        public override LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_gCFDIRelacionadoInfo.FieldNames FieldName
        {
            get
            {
                return fieldNames;
            }
        }
    }
}
