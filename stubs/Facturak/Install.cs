// Stand-in for the parts of the platform and of Facturak that the plug-in's install calls and that
// no job of the plug-in uses otherwise: their books (structures), default catalogue rows, print
// formats, generic reports, subsets, integradores, buttons and permissions. Each does its work
// through the platform stand-in (books and catalogue rows in the same SQLite database).
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.Stubs
{
    /// <summary>What the install stand-ins have in common.</summary>
    public static class Install
    {
        static string Connection { get { return LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString; } }

        /// <summary>A book with header fields "Name" (text) or "Name:TYPE", and detail fields "D:Name[:TYPE]".</summary>
        public static CLS_BookStructure Book(string assembly, string name, string description, params string[] fields)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            foreach (string field in fields)
            {
                string[] parts = field.Split(':');
                bool detail = parts[0] == "D";
                if (detail) parts = parts.Skip(1).ToArray();
                columns.Add(new CLS_Template_Fields { FieldName = parts[0], Description = parts[0], FieldType = parts.Length > 1 ? parts[1] : "TEXTO", SectionType = detail ? 'D' : 'E' });
            }
            return new CLS_BookStructure(assembly, new CLS_BookInfo { Name = name, HeaderTableName = name, Description = description, Status = CLS_BookInfo.eStatus.Activo, ActualFolio = 1, InitialFolio = 1 },
                description, new CLS_Template { Description = name, Version = "1.0", Fields = columns });
        }

        /// <summary>The report with the name, saved with the SQL when missing; its id.</summary>
        public static int Report(string name, string description, string sql)
        {
            CLS_ReportBAL reports = new CLS_ReportBAL();
            CLS_ReportInfo report = reports.GetReport(name);
            return report != null ? report.Id : reports.Save(new CLS_ReportInfo { Name = name, Description = description, ReportType = CLS_ReportInfo.eReportType.Query, SQLStatement = sql });
        }

        /// <summary>The subset with the code, saved as a read-only list of the book when missing.</summary>
        public static CLS_SubsetInfo Subset(string code, string title, string book)
        {
            CLS_SubSet subsets = new CLS_SubSet();
            CLS_SubsetInfo subset = subsets.GetSubSetConfiguration(code);
            if (subset != null) return subset;
            subset = new CLS_SubsetInfo { Code = code, Title = title, SourceId = new CLS_Book().GetId(book), SourceType = CLS_SubsetInfo.eSubSetSourceType.Query, ReadOnly = true, DisplayExcelButton = true, Processes = new List<CLS_SubsetProcessInfo>() };
            subset.Id = subsets.Save(subset);
            return subset;
        }

        /// <summary>The integrador with the key, saved over the book when missing.</summary>
        public static CLS_IntegradorConfigInfo Integrador(string clave, string nombre, string book)
        {
            CLS_IntegradorConfigBAL integradores = new CLS_IntegradorConfigBAL();
            CLS_IntegradorConfigInfo integrador = integradores.GetEntityObject(clave);
            if (integrador != null) return integrador;
            integrador = new CLS_IntegradorConfigInfo { Clave = clave, Nombre = nombre, Descripcion = nombre, BookId = new CLS_Book().GetId(book) };
            integrador.Id = integradores.Save(integrador);
            return integrador;
        }

        /// <summary>Adds the rows of a catalogue book whose key column lacks them.</summary>
        public static void Rows(string book, string key, params string[][] rows)
        {
            string table = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(book);
            if (string.IsNullOrEmpty(table)) return;
            HashSet<string> existing = new HashSet<string>(SqlHelper.ExecuteDatatable("select [" + key + "] from [" + table + "] where NUM_DOC > 0", Connection).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
            foreach (string[] row in rows.Where(r => !existing.Contains(r[0])))
                Functions.InsertinBook(book, new List<CLS_FieldValues> { new CLS_FieldValues(key, row[0]), new CLS_FieldValues("Descripcion", row[1]) }, null, Connection);
        }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    using LORVAVEX.Stubs;

    public class CLS_CompaniaBAL
    {
        public CLS_BookStructure GetCompanyInfoBookStructure(string assembly) { return Install.Book(assembly, "CompanyInfo", "Datos de la empresa", "RFC", "RazonSocial", "RegimenFiscal", "CodigoPostal"); }
    }

    public class Client
    {
        public CLS_BookStructure GetClientsBookStructure(string assembly) { return Install.Book(assembly, "eClient", "Clientes", "RFC", "RazonSocial", "Email"); }
    }

    public class CLS_SupplierBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "eSupplier", "Proveedores", "RFC", "RazonSocial", "Email"); }
    }

    public class CLS_ProductBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "eProduct", "Productos", "Clave", "Descripcion", "Unidad", "Precio:NUMERO"); }
    }

    public class CLS_ProductSupplier
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "eProductSupplier", "Productos de proveedores", "RFC", "Clave", "Descripcion", "Precio:NUMERO"); }
    }

    public class CLS_EmployeeBAL
    {
        public CLS_BookStructure GetEmployeeBookStructure(string assembly) { return Install.Book(assembly, "eTrabajador", "Trabajadores", "RFC", "Nombre", "CURP", "NumEmpleado"); }
        public CLS_SubsetInfo GetOrCreateDefaultSubset() { return Install.Subset("eEmployee", "Trabajadores", "eTrabajador"); }
    }

    public class CLS_ProductTrabajadorBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "eProductTrabajador", "Conceptos de trabajadores", "RFC", "Clave", "Descripcion", "Importe:NUMERO"); }
    }

    public class CLS_SucursalBAL
    {
        public CLS_BookStructure GetSucursalesBookStructure(string assembly) { return Install.Book(assembly, "Sucursales", "Sucursales", "Sucursal", "Descripcion"); }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.Business
{
    using LORVAVEX.Stubs;

    public class CLS_ComprobanteBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly)
        {
            return Install.Book(assembly, "gComprobanteENC", "Comprobantes", "IdgMaestra:NUMERO", "UUID", "Serie", "Folio", "EmisorRFC", "ReceptorRFC", "Total:NUMERO",
                "D:Cantidad:NUMERO", "D:Descripcion", "D:Importe:NUMERO");
        }

        public int GetOrCreateDefaultFormatPrint() { return Install.Report("FormatoComprobante", "Formato de impresion del comprobante", "SELECT E.*, D.* FROM gComprobanteENC E LEFT JOIN gComprobanteDET D ON D.NUM_DOC = E.NUM_DOC WHERE E.NUM_DOC = @NUM_DOC"); }
    }

    public class CLS_BitacoraBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "gBitacora", "Bitacora", "FileName", "FullFileName", "XML", "Origen", "Usuario", "Evento", "Message", "FechaImportacion:FECHA", "FechaDeEvento:FECHA"); }
        public void AltergBitacora() { }
        public CLS_SubsetInfo GetOrCreateBitacoraSubset() { return Install.Subset("gBitacora", "Bitacora de Importacion", "gBitacora"); }
    }

    public class CLS_ReciboBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "gRecibos", "Recibos de nomina", "ClaveNomina", "RFC", "NumEmpleado", "FechaPago:FECHA", "Total:NUMERO", "ComprobanteId:NUMERO"); }
        public int GetOrCreateDefaultFormatPrint() { return Install.Report("FormatoRecibo", "Formato de impresion del recibo de nomina", "SELECT * FROM gRecibos WHERE NUM_DOC = @NUM_DOC"); }
        public void VerifyDefaultStored() { }
        public void VerifyDefaultFunctions() { }
    }

    public class CLS_gTipoComprobante
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "gTipoComprobante", "Tipos de comprobante", "Nombre", "Descripcion"); }
        public void FillDefaulDataBase() { Install.Rows("gTipoComprobante", "Nombre", new[] { "ingreso", "Ingreso" }, new[] { "egreso", "Egreso" }, new[] { "traslado", "Traslado" }, new[] { "pago", "Pago" }); }
    }

    public class CLS_gOrigen
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "gOrigen", "Origenes de comprobante", "Nombre", "Descripcion"); }
        public void FillDefaulDataBase() { Install.Rows("gOrigen", "Nombre", new[] { "Clientes", "Comprobantes emitidos" }, new[] { "Proveedores", "Comprobantes recibidos" }, new[] { "Recibos de Nómina", "Recibos de nomina emitidos" }); }
    }

    public class CLS_AdditionalComponentsBAL
    {
        public class eProductSupplier { public CLS_SubsetInfo GetOrCreateDefaultSubset() { return Install.Subset("eProductSupplierList", "Productos de proveedores", "eProductSupplier"); } }
        public class eProduct { public CLS_SubsetInfo GetOrCreateDefaultSubset() { return Install.Subset("eProductList", "Productos", "eProduct"); } }
        public class eProductTrabajador { public CLS_SubsetInfo GetOrCreateDefaultSubset() { return Install.Subset("eProductTrabajadorList", "Conceptos de trabajadores", "eProductTrabajador"); } }
        public class eTrabajador { public CLS_SubsetInfo GetOrCreateDefaultSubset() { return Install.Subset("eTrabajadorList", "Trabajadores", "eTrabajador"); } }
        public class eSupplier { public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador() { return Install.Integrador("eIntegradorSupplier", "Proveedores", "eSupplier"); } }
        public class eClient { public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador() { return Install.Integrador("eIntegradorClient", "Clientes", "eClient"); } }
    }

    public partial class CLS_gMaestraBAL
    {
        /// <summary>A generic report over the master book, built from the field names given; its id.</summary>
        int Generic(string name, string select, string where)
        {
            return Install.Report(name, name, "SELECT " + select + " FROM " + gMaestraDAL.BookName + " WHERE NUM_DOC > 0" + where);
        }

        public int GetOrCreateGetGenericPayments(int type) { CLS_gMaestraInfo.FieldNames f = gMaestraDAL.FieldName; return Generic("GetGenericPayments" + type, f.uuid + ", " + f.FechaPago + ", " + f.MontoPago, " AND " + f.TipoComprobante + " = 'pago'"); }

        public int GetOrCreateGetGenericRecibosDuplicados(int type, CLS_gMaestraInfo.FieldNames f, CLS_gComprobanteInfo.FieldNames c, CLS_ReciboInfo.FieldNames r)
        {
            return Generic("GetGenericRecibosDuplicados" + type, f.ClaveNomina + ", COUNT(*) AS Recibos", " GROUP BY " + f.ClaveNomina + " HAVING COUNT(*) > 1");
        }

        public int GetOrCreateGetGenericGetNominaExcel(int type, CLS_gMaestraInfo.FieldNames f, CLS_gComprobanteInfo.FieldNames c, CLS_ReciboInfo.FieldNames r)
        {
            return Generic("GetGenericGetNominaExcel" + type, f.uuid + ", " + f.RFCReceptor + ", " + f.ClaveNomina + ", " + f.TipoNomina + ", " + f.FechaPago + ", " + f.Total, " AND " + f.Origen + " = 'Recibos de Nómina'");
        }

        public int GetOrCreateGenericPagosProveedoresClientes(int type, string origen, CLS_gMaestraInfo.FieldNames f, CLS_Pago.FieldNames p, CLS_DoctoRelacionado.FieldNames d)
        {
            return Generic("GetGenericPagos" + origen + type, f.uuid + ", " + f.RFCEmisor + ", " + f.RFCReceptor + ", " + f.FechaPago + ", " + f.MontoPago, " AND " + f.TipoComprobante + " = 'pago' AND " + f.Origen + " = '" + origen + "'");
        }

        public int GerCreateGenericComprobantes(int type) { return Generic("GetGenericComprobantes" + type, "*", ""); }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.BusinessLayer
{
    using LORVAVEX.Stubs;

    public class CLS_QRCodeBAL
    {
        public CLS_BookStructure GetBookStructure(string assembly) { return Install.Book(assembly, "eFact_QRCode", "Codigos QR de los comprobantes", "UUID", "QRCode"); }

        /// <summary>The QR-code book is installed with its QR column, so there is nothing to alter.</summary>
        public static void AlterTableFieldQRCode() { }
    }

    public class CLS_PermissionBAL
    {
        /// <summary>Grants the plug-in's menu options to the administrator profile.</summary>
        public void VerifyAuditaNetPermissions()
        {
            foreach (LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_MenuInfo option in Catalogue.FindAll<LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_MenuInfo>("ProgramCode", "AuditaNET").Where(m => m.OptionType != null))
                Catalogue.Save(new Permission { Option = option.Id.ToString(), Profile = "ADMINISTRADOR" }, "Option");
        }

        class Permission
        {
            public string Option { get; set; }
            public string Profile { get; set; }
        }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.BusinessLayer.Complementos
{
    using LORVAVEX.Stubs;

    public class CLS_RecepcionPagosBAL
    {
        public CLS_SubsetInfo GetOrCreateSubsetGenericPagosProveedoresClientes(int type, string origen)
        {
            return Install.Subset("GenericPagos" + origen, "Complementos de pagos " + origen, "ComplementosPagosPagoSAT");
        }

        /// <summary>Adds the subset's button that shows a payment's XML, once.</summary>
        public void AddBotonesVisualesToSubsetPagosProveedoresClientes(int subsetId, int type)
        {
            CLS_ButtonInfo button = new CLS_ButtonInfo { IdConfiguracion = subsetId, ProgramName = "AuditaNET", ProgramSectionName = "Pagos", Prompt = "Ver XML", Description = "Ver XML del pago", ExeFullPath = "AuditaNET.exe", ExeParameters = "&USR &PASS VERXMLPAGOS &ID", ProcessType = CLS_ButtonInfo.eType.Exe, Order = 1 };
            CLS_Button buttons = new CLS_Button();
            if (buttons.FindBy(button).Count == 0) buttons.Save(button);
        }
    }
}
