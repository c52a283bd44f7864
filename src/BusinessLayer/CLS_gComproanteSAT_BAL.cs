/*
 * Holds the business rules of the gComprobanteSATENC voucher book. GetBookStructure defines its
 * header and concept-level columns, GetOrCreateDefaultFormatPrint returns the Id of a print format
 * bound to the book, and CreateIdgMaestraIndex adds a database index on the book's header table.
 * The two database methods share ConnectionString, which the constructor fills from global
 * configuration and which a caller may replace before calling them. CreateIdgMaestraIndex looks up
 * the header table through CLS_MAESTRA, so it depends on the book having been installed from this
 * structure first.
 */
using System;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio del comprobante SAT (book gComprobanteSATENC con su detalle)
    /// </summary>
    public class CLS_gComproanteSAT_BAL
    {
        /// <summary>
        /// Book name shared by the structure, the print format and the header-table lookup;
        /// changing it points all three at a different book.
        /// </summary>
        public const String BookName = "gComprobanteSATENC";
        /// <summary>
        /// Name under which GetOrCreateDefaultFormatPrint looks up or creates the print format.
        /// </summary>
        public const String FormatPrintName = "FormatoComprobanteSAT";
        /// <summary>
        /// Version sent with the structure to CLS_BookStructure_BAL.GetBookStructure.
        /// </summary>
        public const String TemplateVersion = "4.5.0.6";
        public String ConnectionString { get; set; }

        public CLS_gComproanteSAT_BAL()
        {
            // Default connection taken from global configuration; set the property afterwards to
            // work on another database.
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // Header columns come first. Each call without a trailing flag adds a field of the
            // voucher itself, giving the internal name, the caption and the type (NUMERO, TEXTO or
            // FECHA). IdgMaestraSAT is the column that CreateIdgMaestraIndex indexes.
            CLS_BookStructure_BAL.AddColumn(columns, "IdgMaestraSAT", "Id Maestra", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "UUIDSAT", "UUID", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SerieSAT", "Serie", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FolioSAT", "Folio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "FechaTimbradoSAT", "Fecha de Timbrado", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorRFCSAT", "RFC Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorRazonSocialSAT", "Razon Social Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorCalleSAT", "Calle Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorCodigoPostalSAT", "Codigo Postal Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorColoniaSAT", "Colonia Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorEstadoSAT", "Estado Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorMunicipioSAT", "Municipio Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorNoExteriorSAT", "No. Exterior Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "EmisorPaisSAT", "Pais Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorRFCSAT", "RFC Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorRazonSocialSAT", "Razon Social Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorCalleSAT", "Calle Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorCodigoPostalSAT", "Codigo Postal Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorColoniaSAT", "Colonia Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorEstadoSAT", "Estado Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorMunicipioSAT", "Municipio Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorNoExteriorSAT", "No. Exterior Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorPaisSAT", "Pais Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SubtotalSAT", "Subtotal", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "DescuentoSAT", "Descuento", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "IvaSAT", "IVA", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "TotalSAT", "Total", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, "FormaDePagoSAT", "Forma de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ConfirmacionSAT", "Confirmacion", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "TipoRelacionSAT", "Tipo de Relacion", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CfdiRelacionadoUUIDSAT", "UUID Relacionado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorResidenciafiscalSAT", "Residencia Fiscal Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorNumRegIdTribSAT", "Num. Reg. Id. Trib. Receptor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "ReceptorUsoCFDISAT", "Uso CFDI", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SelloCFDSAT", "Sello CFD", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SATSelloSAT", "Sello SAT", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "SATNoCertificadoSAT", "No. Certificado SAT", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CantidadConLetraSAT", "Cantidad con Letra", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, "CondicionesDePagoSAT", "Condiciones de Pago", "TEXTO");
            // From here on, each column is passed with 'D', the flag this code also uses for the
            // line-level columns of the BitacoraPaper book. These fields therefore belong to each
            // concept of the voucher: quantity, description, amounts, keys, and that concept's
            // transferred and withheld tax.
            CLS_BookStructure_BAL.AddColumn(columns, "Cantidad", "Cantidad", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "Descripcion", "Descripcion", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "Importe", "Importe", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "noIdentificacion", "No. Identificacion", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "unidad", "Unidad", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "valorUnitario", "Valor Unitario", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "ClaveProducto", "Clave de Producto", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "ClaveProdServ", "Clave Prod/Serv", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "ClaveUnidad", "Clave de Unidad", "TEXTO", 'D');
            // DescuentoConcepto and the header column DescuentoSAT share the caption Descuento, so
            // only the internal name tells them apart.
            CLS_BookStructure_BAL.AddColumn(columns, "DescuentoConcepto", "Descuento", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "TrasladoBase", "Base Traslado", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "TrasladoImpuesto", "Impuesto Traslado", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "TrasladoTipoFactor", "Tipo Factor Traslado", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "TrasladoTasaoCuota", "Tasa o Cuota Traslado", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "TrasladoImporte", "Importe Traslado", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "RetencionBase", "Base Retencion", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "RetencionImpuesto", "Impuesto Retencion", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "RetencionTipoFactor", "Tipo Factor Retencion", "TEXTO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "RetencionTasaoCuota", "Tasa o Cuota Retencion", "NUMERO", 'D');
            CLS_BookStructure_BAL.AddColumn(columns, "RetencionImporte", "Importe Retencion", "NUMERO", 'D');
            // Passes the book name, title, description and version with the collected columns, in
            // the order they were added, and returns the structure CLS_BookStructure_BAL builds
            // from them.
            return CLS_BookStructure_BAL.GetBookStructure(AssemblyName, BookName, "Comprobantes SAT", "Book para almacenar los comprobantes del SAT y sus conceptos.", TemplateVersion, columns);
        }

        /// <summary>
        /// Obtiene o crea el formato de impresion del comprobante con sus conceptos. Regresa su Id.
        /// </summary>
        public int GetOrCreateDefaultFormatPrint()
        {
            // Both the lookup and the creation are left to CLS_BookStructure_BAL. They are keyed
            // by FormatPrintName, bound to BookName and run on this instance's ConnectionString.
            return CLS_BookStructure_BAL.GetOrCreateFormatPrint(FormatPrintName, "Formato de impresion del comprobante SAT", BookName, ConnectionString);
        }

        /// <summary>
        /// Las columnas de CFDI 3.3 ya forman parte de la estructura del book, asi que un book
        /// instalado desde ella no tiene nada que agregar.
        /// </summary>
        public void AltergComprobanteENC()
        {
        }

        /// <summary>
        /// Indice del comprobante por su registro maestro.
        /// </summary>
        public void CreateIdgMaestraIndex()
        {
            // Physical name of the header table, resolved through CLS_MAESTRA on the same
            // connection; the index goes on that table, not on the book name.
            String table = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            // The IF NOT EXISTS check against sysindexes lets the method run on every install
            // without failing on an index that already exists. For a header table named T, it
            // creates idx_T_IdgMaestraSAT on column IdgMaestraSAT.
            SqlHelper.ExecuteNonQuery(String.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_IdgMaestraSAT') create index [idx_{0}_IdgMaestraSAT] ON [{0}] ([IdgMaestraSAT])", table), ConnectionString);
        }
    }
}
