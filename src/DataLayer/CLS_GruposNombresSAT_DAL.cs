/*
 * Points the inherited names-group data access logic at the gGruposNombreSAT book, and makes it
 * report field names from a CLS_GruposNombresSATFieldNames instance instead of the base ones.
 */
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_GruposNombresSAT_DAL :CLS_GruposNombresDAL
    {
        public CLS_GruposNombresSAT_DAL()
            : base()
        { 
        }

        public override string BookName
        {
            get
            {
                return "gGruposNombreSAT";
            }
        }

        public override CLS_GruposNombresInfo.FieldNames FieldName
        {
            get 
            {
                return fields;
            }
        }

        /// <summary>
        /// Created by its initializer before the constructor runs and never reassigned here, so
        /// FieldName returns the same object for the life of this instance.
        /// </summary>
        private AuditaNET.Core.EntityObjects.CLS_GruposNombresSATFieldNames fields = new AuditaNET.Core.EntityObjects.CLS_GruposNombresSATFieldNames();
    }
}
