// Stand-in for the sister satellite Facturak: its groupings, voucher groups, group names and related
// CFDI. The entities' nested FieldNames give the columns (the project's SAT subclasses override
// them), the DALs name the books (the SAT DALs point them at their own), and the BALs give the books
// that the install asks for and fill the default groupings, over the SQLite database.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.Stubs;
using Mono.Data.Sqlite;

namespace LORVAVEX.MINETRA.Satelites.Facturak.Entity
{
    /// <summary>A grouping of vouchers of one origin and voucher type; the default one takes the unclassified vouchers.</summary>
    public class CLS_AgrupacionesInfo
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Origen { get; set; }
        public string TipoComprobante { get; set; }

        public class FieldNames
        {
            public virtual string Id { get { return "Num_Doc"; } }
            public virtual string Nombre { get { return "Nombre"; } }
            public virtual string Descripcion { get { return "Descripcion"; } }
            public virtual string PrintFormaName { get { return "PrintFormaName"; } }
            public virtual string ParentId { get { return "ParentId"; } }
            public virtual string Origen { get { return "Origen"; } }
            public virtual string TipoComprobante { get { return "TipoComprobante"; } }
            public virtual string IsDefault { get { return "IsDefault"; } }
        }
    }

    /// <summary>A voucher's membership of a named group.</summary>
    public class CLS_GruposComprobantesInfo
    {
        public class FieldNames
        {
            public virtual string IdGrupoNombre { get { return "IdGrupoNombre"; } }
            public virtual string IdgMaestra { get { return "IdgMaestra"; } }
        }
    }

    /// <summary>The name of a group of vouchers.</summary>
    public class CLS_GruposNombresInfo
    {
        public class FieldNames
        {
            public virtual string Nombre { get { return "Nombre"; } }
        }
    }

    /// <summary>A CFDI related to a voucher; the project reads none of its columns.</summary>
    public class CLS_gCFDIRelacionadoInfo
    {
        public class FieldNames { }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.Data
{
    public class CLS_GruposComprobantesDAL
    {
        readonly CLS_GruposComprobantesInfo.FieldNames fields = new CLS_GruposComprobantesInfo.FieldNames();
        public virtual string BookName { get { return "gGruposComprobantes"; } }
        public virtual CLS_GruposComprobantesInfo.FieldNames FieldName { get { return fields; } }
    }

    public class CLS_GruposNombresDAL
    {
        readonly CLS_GruposNombresInfo.FieldNames fields = new CLS_GruposNombresInfo.FieldNames();
        public virtual string BookName { get { return "gGruposNombre"; } }
        public virtual CLS_GruposNombresInfo.FieldNames FieldName { get { return fields; } }
    }

    public class CLS_gCFDIRelacionadoDAL
    {
        readonly CLS_gCFDIRelacionadoInfo.FieldNames fields = new CLS_gCFDIRelacionadoInfo.FieldNames();
        public virtual string BookName { get { return "gCFDIRelacionado"; } }
        public virtual CLS_gCFDIRelacionadoInfo.FieldNames FieldName { get { return fields; } }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.Business
{
    static class Book
    {
        /// <summary>A book of header fields, given as pairs of column and type ("TEXTO", "NUMERO", "SINO").</summary>
        internal static CLS_BookStructure Structure(string assemblyName, string name, params string[] fields)
        {
            CLS_Template template = new CLS_Template { Description = name, Version = "1.0" };
            for (int i = 0; i < fields.Length; i += 2)
                template.Fields.Add(new CLS_Template_Fields { FieldName = fields[i], Description = fields[i], FieldType = fields[i + 1], SectionType = 'E' });
            CLS_BookInfo book = new CLS_BookInfo { Name = name, Description = name, HeaderTableName = name, ActualFolio = 1, InitialFolio = 1, Status = CLS_BookInfo.eStatus.Activo };
            return new CLS_BookStructure(assemblyName, book, name, template);
        }
    }

    public class CLS_AgrupacionesBAL
    {
        const string BookName = "gAgrupaciones";
        readonly CLS_AgrupacionesInfo.FieldNames f = new CLS_AgrupacionesInfo.FieldNames();

        public CLS_BookStructure GetBookStructure(string assemblyName)
        {
            return Book.Structure(assemblyName, BookName, f.Nombre, "TEXTO", f.ParentId, "NUMERO", f.Origen, "TEXTO", f.TipoComprobante, "TEXTO", f.IsDefault, "SINO");
        }

        /// <summary>Adds the default (unclassified) grouping of each origin and voucher type that the book lacks.</summary>
        public void FillDefaulDataBase()
        {
            string connection = CONFIG.SystemConnectionString;
            string table = new CLS_MAESTRA { ConnectionString = connection }.GetHeaderTableName(BookName);
            foreach (string origen in new[] { "Clientes", "Proveedores", "Recibos de Nómina" })
                foreach (string tipo in new[] { "ingreso", "egreso", "traslado", "pago" })
                {
                    long found;
                    using (SqliteConnection c = SqliteDb.Open(connection))
                        found = Books.Scalar(c, "select count(*) from [" + table + "] where NUM_DOC > 0 and [" + f.Origen + "] = @p0 and [" + f.TipoComprobante + "] = @p1 and [" + f.IsDefault + "] = 1", origen, tipo);
                    if (found == 0)
                        Functions.InsertinBook(BookName, new List<CLS_FieldValues> {
                            new CLS_FieldValues(f.Nombre, "Sin Clasificar"), new CLS_FieldValues(f.ParentId, "0", ModEnums.FieldType.FftNumeric),
                            new CLS_FieldValues(f.Origen, origen), new CLS_FieldValues(f.TipoComprobante, tipo),
                            new CLS_FieldValues(f.IsDefault, "1", ModEnums.FieldType.FftNumeric) }, null, connection);
                }
        }
    }

    public class CLS_GruposComprobantesBAL
    {
        public CLS_BookStructure GetBookStructure(string assemblyName)
        {
            CLS_GruposComprobantesDAL dal = new CLS_GruposComprobantesDAL();
            return Book.Structure(assemblyName, dal.BookName, dal.FieldName.IdGrupoNombre, "NUMERO", dal.FieldName.IdgMaestra, "NUMERO");
        }
    }

    public class CLS_GruposNombresBAL
    {
        public CLS_BookStructure GetBookStructure(string assemblyName)
        {
            CLS_GruposNombresDAL dal = new CLS_GruposNombresDAL();
            return Book.Structure(assemblyName, dal.BookName, dal.FieldName.Nombre, "TEXTO");
        }
    }
}
