/*
 * Maps each entity field to the column name used in the SAT-variant data, by overriding the base
 * class's field-name properties so that code resolving names through that base gets these columns.
 * The nested class repeats the same names as compile-time constants, which can be used where a
 * constant expression is required.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_AgrupacionesSATFieldNames : LORVAVEX.MINETRA.Satelites.Facturak.Entity.CLS_AgrupacionesInfo.FieldNames
    {
        public override string Descripcion
        {
            get { return "DescripcionSAT"; }
        }

        public override string Id
        {
            // Unlike the other fields, the key does not take the SAT suffix and maps to Num_Doc.
            get { return "Num_Doc"; }
        }

        public override string IsDefault
        {
            get { return "IsDefaultSAT"; }
        }

        public override string Nombre
        {
            get { return "NombreSAT"; }
        }

        public override string Origen
        {
            get { return "OrigenSAT"; }
        }

        public override string ParentId
        {
            get { return "ParentIdSAT"; }
        }

        public override string PrintFormaName
        {
            get { return "PrintFormaNameSAT"; }
        }

        public override string TipoComprobante
        {
            get { return "TipoComprobanteSAT"; }
        }

        /// <summary>
        /// Nothing links these constants to the overrides above, so any renamed column must be
        /// changed in both places.
        /// </summary>
        public class DataBaseFieldName
        {
            public const string Id = "Num_Doc";
            public const string Nombre = "NombreSAT";
            public const string Descripcion = "DescripcionSAT";
            public const string PrintFormaName = "PrintFormaNameSAT";
            public const string ParentId = "ParentIdSAT";
            public const string Origen = "OrigenSAT";
            public const string TipoComprobante = "TipoComprobanteSAT";
            public const string IsDefault = "IsDefaultSAT";
        }
    }
}
