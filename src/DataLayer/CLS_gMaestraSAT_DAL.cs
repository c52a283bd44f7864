/*
 * Stores imported CFDI vouchers in the gMaestraSAT book and its related books, and builds
 * summaries over them. Save inserts the master row first through the inherited Insert. Its
 * returned NUM_DOC then links the voucher header with its concepts, the transferred and withheld
 * taxes and the payment tree, whose children link to their parent's id in turn. Save3 hands the
 * same data to CLS_SATProcess_DAL, which appends rows to the caller's in-memory tables for a batch
 * load; GetFolio, GetTableSchema, BulkIns and Updbloq serve that path. The report methods build
 * SQL from the column names in FieldName and the table that GetTableName resolves for BookName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the SAT master book gMaestraSAT: the imported CFDI with its voucher
    /// (gComprobanteSATENC), taxes and payments, and the summaries over it.
    /// </summary>
    public class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        /// <summary>
        /// Month names as stored in the master's month column, in calendar order. GetResumenMensual
        /// sends Meses[Mes - 1], so Mes 3 queries "Marzo", and OrdenarPorMes maps a name back to
        /// its 1-based position; reordering this array breaks both.
        /// </summary>
        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        /// <summary>
        /// Book key this class's own queries resolve through GetTableName.
        /// </summary>
        public override string BookName
        {
            get { return "gMaestraSAT"; }
        }

        /// <summary>
        /// Each read creates a new CLS_gMaestraSATFieldNames, so the query builders copy it once
        /// into a local Names before formatting their SQL.
        /// </summary>
        public override CLS_gMaestraInfo.FieldNames FieldName
        {
            get { return new CLS_gMaestraSATFieldNames(); }
        }

        /// <summary>
        /// Resolves the header table of any book per call, with a fresh CLS_MAESTRA carrying this
        /// instance's connection string.
        /// </summary>
        private string GetTableName(string Book)
        {
            CLS_MAESTRA clsMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            return clsMaestra.GetHeaderTableName(Book);
        }

        /// <summary>
        /// Guarda el CFDI: el registro maestro, su comprobante con el detalle, sus impuestos y sus
        /// pagos, ligados al NUM_DOC del maestro. Regresa el NUM_DOC del maestro.
        /// </summary>
        public int Save(CLS_gMaestraInfo gMaestraInfo, CLS_gComprobanteInfo gComprobanteInfo, List<CLS_ImpuestosTrasladosInfo> Traslados,
            List<CLS_ImpuestosRetencionesInfo> Retenciones, List<CLS_PagoSATInfo> Pagos)
        {
            // Como en la importacion masiva, la fecha y el monto del pago son los del primer pago.
            if (Pagos != null && Pagos.Count > 0)
            {
                // Convert.ToDateTime parses the text with the current culture, while Monto is
                // parsed with the invariant culture, so "1234.50" reads as 1234.50 whatever the
                // machine's settings; an empty Monto stores 0.
                gMaestraInfo.FechaPago = Convert.ToDateTime(Pagos[0].FechaPago);
                gMaestraInfo.MontoPago = !string.IsNullOrEmpty(Pagos[0].Monto) ? Convert.ToDecimal(Pagos[0].Monto, System.Globalization.CultureInfo.InvariantCulture) : 0;
            }
            // The master must be inserted first: the NUM_DOC it returns is written as the link
            // into every child row below.
            int IdMaestra = Insert(gMaestraInfo, FieldName);
            // A null voucher skips the header and its concepts; taxes and payments are still
            // stored.
            if (gComprobanteInfo != null)
                InsertComprobante(gComprobanteInfo, IdMaestra);

            CLS_ImpuestosTrasladosDAL TrasladosDAL = new CLS_ImpuestosTrasladosDAL() { ConnectionString = ConnectionString };
            // A null list is treated as empty through ??, and each inserted tax gets its new id
            // written back onto the caller's object.
            foreach (CLS_ImpuestosTrasladosInfo Traslado in Traslados ?? new List<CLS_ImpuestosTrasladosInfo>())
            {
                Traslado.IdComprobante = IdMaestra;
                Traslado.Id = TrasladosDAL.Insert(Traslado);
            }
            foreach (CLS_ImpuestosRetencionesInfo Retencion in Retenciones ?? new List<CLS_ImpuestosRetencionesInfo>())
            {
                Retencion.IdComprobante = IdMaestra;
                // Withheld taxes are written directly to Aud_ImpuestosRetenciones with three
                // fields through Functions.InsertinBook, and the returned id is stored on the
                // object.
                List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();
                Fields.Add(new CLS_FieldValues("IdComprobante", IdMaestra.ToString(), ModEnums.FieldType.FftNumeric));
                Fields.Add(new CLS_FieldValues("impuesto", Retencion.impuesto, ModEnums.FieldType.FftString));
                Fields.Add(new CLS_FieldValues("importe", Retencion.importe.ToString(), ModEnums.FieldType.FftNumeric));
                Retencion.Id = Functions.InsertinBook("Aud_ImpuestosRetenciones", Fields, null, ConnectionString);
            }
            // With no payments, the empty list makes InsertPagos insert nothing.
            InsertPagos(Pagos ?? new List<CLS_PagoSATInfo>(), IdMaestra);
            return IdMaestra;
        }

        /// <summary>
        /// Agrega el CFDI a las tablas del lote (importacion masiva) con numeros locales, como
        /// CLS_SATProcess_DAL.BuildDataSATBooks, que es quien arma los renglones; los contadores
        /// regresan avanzados. Si BuildDataSATBooks regresa un error, lo lanza como excepcion.
        /// </summary>
        public string Save3(CLS_gMaestraInfo gMaestraInfo, CLS_gComprobanteInfo gComprobanteInfo, List<CLS_ImpuestosTrasladosInfo> Traslados,
            List<CLS_ImpuestosRetencionesInfo> Retenciones, ref DataTable dtGmaestrasat, ref DataTable dtComprobantesH, ref DataTable dtComprobantesD,
            ref DataTable dtImpuestosTras, ref DataTable dtImpuestosRet, ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos,
            ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones, int maestra, int comprob, ref int idimptras, ref int idimpret, ref int idpago,
            ref int idpagodoc, ref int idpagoimp, ref int idpagoimpret, ref int idpagoimptras, List<CLS_PagoSATInfo> Pagos)
        {
            // A new CLS_SATProcess_DAL acts as the batch builder. BooksList pairs each book name
            // with the caller's DataTable, and since DataTable is a reference type, the rows
            // BuildDataSATBooks adds land in the caller's tables.
            SATProcess.CLS_SATProcess_DAL Lote = new SATProcess.CLS_SATProcess_DAL();
            Lote.BooksList = new List<SATProcess.CLS_SATProcess_DAL.SATBooks>();
            foreach (KeyValuePair<string, DataTable> Book in new Dictionary<string, DataTable>() {
                { "gMaestraSat", dtGmaestrasat }, { "gComprobanteSATENC", dtComprobantesH }, { "gComprobanteSATDET", dtComprobantesD },
                { "Aud_ImpuestosTraslados", dtImpuestosTras }, { "Aud_ImpuestosRetenciones", dtImpuestosRet }, { "ComplementosPagosPago", dtPagos },
                { "ComplementosPagosDoctoRelacionado", dtPagosDocs }, { "ComplementosPagosImpuestos", dtPagosImpuestos },
                { "ComplementosPagosTraslado", dtPagosTraslados }, { "ComplementosPagosRetencion", dtPagosRetenciones } })
                Lote.BooksList.Add(new SATProcess.CLS_SATProcess_DAL.SATBooks() { BookName = Book.Key, DataContent = Book.Value });
            // maestra and comprob arrive by value and are not read back, unlike the seven ref
            // counters seeded after them.
            Lote.IdMaestra = maestra;
            Lote.IdComprobante = comprob;
            Lote.IdImpuestoTras = idimptras;
            Lote.IdImpuestoRet = idimpret;
            Lote.IdPago = idpago;
            Lote.IdPagoDocto = idpagodoc;
            Lote.IdPagoImpuesto = idpagoimp;
            Lote.IdPagoRet = idpagoimpret;
            Lote.IdPagoTras = idpagoimptras;
            string Error = Lote.BuildDataSATBooks(gMaestraInfo, gComprobanteInfo, Traslados, Retenciones, Pagos, new List<CLS_ComercioExteriorSATInfo>());
            // The counters are copied back before the error check, so the caller's counters
            // advance even when the exception below is thrown.
            idimptras = Lote.IdImpuestoTras;
            idimpret = Lote.IdImpuestoRet;
            idpago = Lote.IdPago;
            idpagodoc = Lote.IdPagoDocto;
            idpagoimp = Lote.IdPagoImpuesto;
            idpagoimpret = Lote.IdPagoRet;
            idpagoimptras = Lote.IdPagoTras;
            // A non-empty error message becomes an Exception, so a normal return carries a null or
            // empty string.
            if (!string.IsNullOrEmpty(Error))
                throw new Exception(Error);
            return Error;
        }

        /// <summary>
        /// Picks the field type from the runtime value. A string or a null of any type becomes
        /// FftString. A DateTime is written in the sortable "s" pattern yyyy-MM-ddTHH:mm:ss.
        /// Anything else becomes FftNumeric through Convert.ToString, so the int 15 becomes "15".
        /// </summary>
        private static void Add(List<CLS_FieldValues> Fields, string Column, object Value)
        {
            Fields.Add(Value is string || Value == null ? new CLS_FieldValues(Column, (string)Value, ModEnums.FieldType.FftString)
                : Value is DateTime ? new CLS_FieldValues(Column, ((DateTime)Value).ToString("s"), ModEnums.FieldType.DateTime)
                : new CLS_FieldValues(Column, Convert.ToString(Value), ModEnums.FieldType.FftNumeric));
        }

        /// <summary>
        /// El comprobante en gComprobanteSATENC, ligado al maestro por IdgMaestraSAT, con una linea
        /// de detalle por concepto.
        /// </summary>
        private int InsertComprobante(CLS_gComprobanteInfo Info, int IdMaestra)
        {
            List<CLS_FieldValues> Header = new List<CLS_FieldValues>();
            // IdgMaestraSAT links this header to the master row's NUM_DOC.
            Add(Header, "IdgMaestraSAT", IdMaestra);
            Add(Header, "UUIDSAT", Info.UUID);
            Add(Header, "SerieSAT", Info.Serie);
            Add(Header, "FolioSAT", Info.Folio);
            Add(Header, "FechaTimbradoSAT", Info.FechaTimbrado);
            Add(Header, "EmisorRFCSAT", Info.EmisorRFC);
            Add(Header, "EmisorRazonSocialSAT", Info.EmisorRazonSocial);
            Add(Header, "EmisorCalleSAT", Info.EmisorCalle);
            Add(Header, "EmisorCodigoPostalSAT", Info.EmisorCodigoPostal);
            Add(Header, "EmisorColoniaSAT", Info.EmisorColonia);
            Add(Header, "EmisorEstadoSAT", Info.EmisorEstado);
            Add(Header, "EmisorMunicipioSAT", Info.EmisorMunicipio);
            Add(Header, "EmisorNoExteriorSAT", Info.EmisorNoExterior);
            Add(Header, "EmisorPaisSAT", Info.EmisorPais);
            Add(Header, "ReceptorRFCSAT", Info.ReceptorRFC);
            Add(Header, "ReceptorRazonSocialSAT", Info.ReceptorRazonSocial);
            Add(Header, "ReceptorCalleSAT", Info.ReceptorCalle);
            Add(Header, "ReceptorCodigoPostalSAT", Info.ReceptorCodigoPostal);
            Add(Header, "ReceptorColoniaSAT", Info.ReceptorColonia);
            Add(Header, "ReceptorEstadoSAT", Info.ReceptorEstado);
            Add(Header, "ReceptorMunicipioSAT", Info.ReceptorMunicipio);
            Add(Header, "ReceptorNoExteriorSAT", Info.ReceptorNoExterior);
            Add(Header, "ReceptorPaisSAT", Info.ReceptorPais);
            Add(Header, "SubtotalSAT", Info.Subtotal);
            Add(Header, "DescuentoSAT", Info.Descuento);
            Add(Header, "IvaSAT", Info.Iva);
            Add(Header, "TotalSAT", Info.Total);
            Add(Header, "FormaDePagoSAT", Info.FormaDePago);
            Add(Header, "ConfirmacionSAT", Info.Confirmacion);
            Add(Header, "TipoRelacionSAT", Info.CfdiRelacionadoTipoRelacion);
            Add(Header, "CfdiRelacionadoUUIDSAT", Info.CfdiRelacionadoUUID);
            Add(Header, "ReceptorResidenciafiscalSAT", Info.ReceptorResidenciafiscal);
            Add(Header, "ReceptorNumRegIdTribSAT", Info.ReceptorNumregidtrib);
            Add(Header, "ReceptorUsoCFDISAT", Info.ReceptorUsoCFDI);
            Add(Header, "SelloCFDSAT", Info.SelloCFD);
            Add(Header, "SATSelloSAT", Info.SelloSAT);
            Add(Header, "SATNoCertificadoSAT", Info.NoCertificadoSAT);
            Add(Header, "CantidadConLetraSAT", Info.CantidadConLetra);
            Add(Header, "CondicionesDePagoSAT", Info.CondicionesDePago);

            List<List<CLS_FieldValues>> Detail = new List<List<CLS_FieldValues>>();
            // Each concept becomes one detail line; InsertinBook receives the header and the lines
            // together and returns the new header id.
            foreach (CLS_gComprobanteDetalleInfo d in Info.Detalle)
            {
                List<CLS_FieldValues> Line = new List<CLS_FieldValues>();
                Add(Line, "Cantidad", d.Cantidad);
                Add(Line, "Descripcion", d.Descripcion);
                Add(Line, "Importe", d.Importe);
                Add(Line, "noIdentificacion", d.NoIdentificacion);
                Add(Line, "unidad", d.Unidad);
                Add(Line, "valorUnitario", d.valorUnitario);
                Add(Line, "ClaveProducto", d.Clave);
                Add(Line, "ClaveProdServ", d.ClaveProdServ);
                Add(Line, "ClaveUnidad", d.ClaveUnidad);
                Add(Line, "DescuentoConcepto", d.DescuentoC);
                Add(Line, "TrasladoBase", d.Tras_Base);
                Add(Line, "TrasladoImpuesto", d.Tras_Impuesto);
                Add(Line, "TrasladoTipoFactor", d.Tras_TipoFactor);
                Add(Line, "TrasladoTasaoCuota", d.Tras_TasaoCuota);
                Add(Line, "TrasladoImporte", d.Tras_Importe);
                Add(Line, "RetencionBase", d.Ret_Base);
                Add(Line, "RetencionImpuesto", d.Ret_Impuesto);
                Add(Line, "RetencionTipoFactor", d.Ret_TipoFactor);
                Add(Line, "RetencionTasaoCuota", d.Ret_TasaoCuota);
                Add(Line, "RetencionImporte", d.Ret_Importe);
                Detail.Add(Line);
            }
            return Functions.InsertinBook("gComprobanteSATENC", Header, Detail, ConnectionString);
        }

        /// <summary>
        /// Los pagos del complemento: cada pago ligado al maestro por OperacionIdSAT, y sus
        /// documentos relacionados e impuestos ligados al pago.
        /// </summary>
        private void InsertPagos(List<CLS_PagoSATInfo> Pagos, int IdMaestra)
        {
            // The link column OperacionIdSAT is reused at three levels. A payment holds the
            // master's NUM_DOC, its related documents and tax groups hold the payment id, and the
            // transfers and withholdings hold the tax group id, so its meaning depends on the
            // book.
            foreach (CLS_PagoSATInfo Pago in Pagos)
            {
                List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();
                Add(Fields, "OperacionIdSAT", IdMaestra);
                // FechaPago is added with the DateTime type directly, because it is text that Add
                // would otherwise type as FftString.
                Fields.Add(new CLS_FieldValues("FechaPagoSAT", Pago.FechaPago, ModEnums.FieldType.DateTime));
                Add(Fields, "FormaDePagoPSAT", Pago.FormaDePagoP);
                Add(Fields, "MonedaPSAT", Pago.MonedaP);
                // Optional values are coalesced to empty strings, so the column receives ""
                // instead of a null value.
                Add(Fields, "TipoCambioPSAT", Pago.TipoCambioP ?? string.Empty);
                Add(Fields, "MontoSAT", Pago.Monto);
                Add(Fields, "NumOperacionSAT", Pago.NumOperacion ?? string.Empty);
                Add(Fields, "RfcEmisorCtaOrdSAT", Pago.RfcEmisorCtaOrd ?? string.Empty);
                Add(Fields, "NomBancoOrdExtSAT", Pago.NomBancoOrdExt ?? string.Empty);
                Add(Fields, "CtaOrdenanteSAT", Pago.CtaOrdenante ?? string.Empty);
                Add(Fields, "RfcEmisorCtaBenSAT", Pago.RfcEmisorCtaBen ?? string.Empty);
                Add(Fields, "CtaBeneficiarioSAT", Pago.CtaBeneficiario ?? string.Empty);
                Add(Fields, "TipoCadPagoSAT", Pago.TipoCadPago ?? string.Empty);
                Add(Fields, "CertPagoSAT", Pago.CertPago ?? string.Empty);
                Add(Fields, "CadPagoSAT", Pago.CadPago ?? string.Empty);
                Add(Fields, "SelloPagoSAT", Pago.SelloPago ?? string.Empty);
                Add(Fields, "RFCSAT", Pago.RFC ?? string.Empty);
                int IdPago = Functions.InsertinBook("ComplementosPagosPagoSAT", Fields, null, ConnectionString);

                // Null document and tax collections are read as empty, so a payment without them
                // stores just its own row.
                foreach (CLS_DoctoRelacionado Docto in Pago.Documentos ?? new List<CLS_DoctoRelacionado>())
                {
                    Fields = new List<CLS_FieldValues>();
                    Add(Fields, "OperacionIdSAT", IdPago);
                    Add(Fields, "IdDocumentoSAT", Docto.IdDocumento);
                    Add(Fields, "SerieSAT", Docto.Serie ?? string.Empty);
                    Add(Fields, "FolioSAT", Docto.Folio ?? string.Empty);
                    Add(Fields, "MonedaDRSAT", Docto.MonedaDR);
                    Add(Fields, "TipoCambioDRSAT", Docto.TipoCambioDR ?? string.Empty);
                    Add(Fields, "MetodoDePagoDRSAT", Docto.MetodoDePagoDR);
                    Add(Fields, "NumParcialidadSAT", Docto.NumParcialidad ?? string.Empty);
                    Add(Fields, "ImpSaldoAntSAT", Docto.ImpSaldoAnt ?? string.Empty);
                    Add(Fields, "ImpPagadoSAT", Docto.ImpPagado ?? string.Empty);
                    Add(Fields, "ImpSaldoInsolutoSAT", Docto.ImpSaldoInsoluto ?? string.Empty);
                    Functions.InsertinBook("ComplementosPagosDoctoRelacionadoSAT", Fields, null, ConnectionString);
                }

                foreach (CLS_Impuestos Impuestos in Pago.Impuestos ?? new List<CLS_Impuestos>())
                {
                    Fields = new List<CLS_FieldValues>();
                    Add(Fields, "OperacionIdSAT", IdPago);
                    Add(Fields, "TotalImpuestosRetenidosSAT", Impuestos.TotalImpuestosRetenidos);
                    Add(Fields, "TotalImpuestosTrasladadosSAT", Impuestos.TotalImpuestosTrasladados);
                    // The tax group id is kept because its transfers and withholdings link to it.
                    int IdImpuestos = Functions.InsertinBook("ComplementosPagosImpuestosSAT", Fields, null, ConnectionString);

                    foreach (CLS_Traslado Traslado in Impuestos.Traslados ?? new List<CLS_Traslado>())
                    {
                        Fields = new List<CLS_FieldValues>();
                        Add(Fields, "OperacionIdSAT", IdImpuestos);
                        Add(Fields, "ImpuestoSAT", Traslado.Impuesto);
                        Add(Fields, "ImporteSAT", Traslado.Importe);
                        Add(Fields, "TipoFactorSAT", Traslado.TipoFactor);
                        Add(Fields, "TasaOCuotaSAT", Traslado.TasaOCuota);
                        Functions.InsertinBook("ComplementosPagosTrasladoSAT", Fields, null, ConnectionString);
                    }
                    foreach (CLS_Retencion Retencion in Impuestos.Retenciones ?? new List<CLS_Retencion>())
                    {
                        Fields = new List<CLS_FieldValues>();
                        Add(Fields, "OperacionIdSAT", IdImpuestos);
                        Add(Fields, "ImpuestoSAT", Retencion.Impuesto);
                        Add(Fields, "ImporteSAT", Retencion.Importe);
                        Functions.InsertinBook("ComplementosPagosRetencionSAT", Fields, null, ConnectionString);
                    }
                }
            }
        }

        /// <summary>
        /// El renglon del maestro con todas sus columnas.
        /// </summary>
        public DataTable GetEntityObject(int Id)
        {
            // The id is sent as a parameter; an unknown NUM_DOC gives a table with the columns and
            // no rows.
            return SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = @Id", GetTableName(BookName)), ConnectionString, new Hashtable() { { "@Id", Id } });
        }

        /// <summary>
        /// Importe en moneda nacional con signo: los egresos restan.
        /// </summary>
        private string Importe(string Column)
        {
            // Builds a signed, peso-converted SUM. An 'egreso' with a total of 100 and an exchange
            // rate of 20 contributes -2000. An income row with a NULL or 0 rate is multiplied by 1
            // and keeps its amount.
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            return string.Format("SUM(CASE WHEN {0} = 'egreso' THEN -1 ELSE 1 END * {1} * CASE WHEN isnull({2}, 0) = 0 THEN 1 ELSE {2} END)", Names.TipoComprobante, Column, Names.TipoDeCambio);
        }

        private string Totales()
        {
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            // Shared select list: the row count plus signed subtotal, discount, VAT and total,
            // each through Importe.
            return string.Format("COUNT(*) AS Comprobantes, {0} AS Subtotal, {1} AS Descuento, {2} AS IVA, {3} AS Total",
                Importe(Names.Subtotal), Importe(Names.Descuento), Importe(Names.Iva), Importe(Names.Total));
        }

        /// <summary>
        /// Totales por mes de los comprobantes vigentes del año y origen.
        /// </summary>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            // Takes rows with NUM_DOC above 0 and not cancelled, where NULL counts as not
            // cancelled, grouped by the stored month name.
            DataTable Resumen = SqlHelper.ExecuteDatatable(string.Format("SELECT {0} AS Mes, {1} FROM {2} WHERE NUM_DOC > 0 AND {3} = @Anio AND {4} = @Origen AND isnull({5}, 0) = 0 GROUP BY {0}",
                Names.Mes, Totales(), GetTableName(BookName), Names.Año, Names.Origen, Names.Cancelado),
                ConnectionString, new Hashtable() { { "@Anio", Anio }, { "@Origen", Origen } });
            // The SQL returns months in no set order, so they are put in calendar order here.
            return OrdenarPorMes(Resumen);
        }

        private static DataTable OrdenarPorMes(DataTable Resumen)
        {
            DataView Vista = Resumen.DefaultView;
            // NumMes is the 1-based index in Meses; a name not found gives -1 + 1 = 0 and sorts
            // first.
            Resumen.Columns.Add("NumMes", typeof(int));
            foreach (DataRow Row in Resumen.Rows)
                Row["NumMes"] = Array.IndexOf(Meses, Row["Mes"].ToString()) + 1;
            Vista.Sort = "NumMes";
            // ToTable returns a new table in sort order that keeps the helper NumMes column.
            return Vista.ToTable();
        }

        /// <summary>
        /// Totales por RFC de la contraparte de los comprobantes del mes (1 a 12), año y origen.
        /// </summary>
        public DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen)
        {
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            // The counterparty is the issuer when Origen is 'Proveedores' and the receiver
            // otherwise. Mes must be 1 to 12, because Meses[Mes - 1] throws
            // IndexOutOfRangeException outside that range. @MostrarCancelados = 1 switches off the
            // cancelled filter, and groups come largest total first.
            return SqlHelper.ExecuteDatatable(string.Format("SELECT CASE WHEN {0} = 'Proveedores' THEN {1} ELSE {2} END AS RFC, CASE WHEN {0} = 'Proveedores' THEN {3} ELSE {4} END AS RazonSocial, {5} FROM {6} "
                + "WHERE NUM_DOC > 0 AND {7} = @Anio AND {8} = @Mes AND {0} = @Origen AND (@MostrarCancelados = 1 OR isnull({9}, 0) = 0) GROUP BY CASE WHEN {0} = 'Proveedores' THEN {1} ELSE {2} END, CASE WHEN {0} = 'Proveedores' THEN {3} ELSE {4} END ORDER BY Total DESC",
                Names.Origen, Names.RFCEmisor, Names.RFCReceptor, Names.RazonSocialEmisor, Names.RazonSocialReceptor, Totales(), GetTableName(BookName), Names.Año, Names.Mes, Names.Cancelado),
                ConnectionString, new Hashtable() { { "@Anio", Anio }, { "@Mes", Meses[Mes - 1] }, { "@Origen", Origen }, { "@MostrarCancelados", MostrarCancelados ? 1 : 0 } });
        }

        /// <summary>
        /// Los comprobantes cancelados del mes, año y origen.
        /// </summary>
        public DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            // Takes only rows whose cancelled flag is 1. The cancellation date column is named
            // literally rather than through FieldName, and @NombreReporte is echoed on every row
            // as a constant column.
            return SqlHelper.ExecuteDatatable(string.Format("SELECT @NombreReporte AS Reporte, {0} AS UUID, {1} AS RFCEmisor, {2} AS RFCReceptor, {3} AS Total, {4} AS FechaCancelacion FROM {5} "
                + "WHERE NUM_DOC > 0 AND {6} = @Anio AND {7} = @Mes AND {8} = @Origen AND {9} = 1 ORDER BY {0}",
                Names.uuid, Names.RFCEmisor, Names.RFCReceptor, Names.Total, "FechaCancelacionSAT", GetTableName(BookName), Names.Año, Names.Mes, Names.Origen, Names.Cancelado),
                ConnectionString, new Hashtable() { { "@Anio", Anio }, { "@Mes", Meses[Mes - 1] }, { "@Origen", Origen }, { "@NombreReporte", NombreReporte } });
        }

        /// <summary>
        /// Montos pagados por mes del año y origen; el mes sale de la fecha de pago o, cuando
        /// FechaPago no es "FechaPago", de la fecha de timbrado.
        /// </summary>
        public DataTable GetResumenAnualPagos(int Anio, string Origen, string FechaPago)
        {
            return ResumenPagos(Anio, Origen, FechaPago, false);
        }

        /// <summary>
        /// Como GetResumenAnualPagos, agrupado ademas por RFC de la contraparte.
        /// </summary>
        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            return ResumenPagos(Anio, Origen, FechaPago, true);
        }

        private DataTable ResumenPagos(int Anio, string Origen, string FechaPago, bool PorRFC)
        {
            CLS_gMaestraInfo.FieldNames Names = FieldName;
            // Any value other than exactly "FechaPago", compared case-sensitively, selects the
            // stamping date.
            string Fecha = FechaPago == "FechaPago" ? Names.FechaPago : Names.FechaTimbrado;
            // When PorRFC is set, this expression is inserted into the select list, the GROUP BY
            // and the ORDER BY, while the " AS RFC" alias goes only into the select list. Without
            // it the query groups by month number alone. Only non-cancelled 'pago' vouchers are
            // summed.
            string RFC = PorRFC ? string.Format(", CASE WHEN {0} = 'Proveedores' THEN {1} ELSE {2} END", Names.Origen, Names.RFCEmisor, Names.RFCReceptor) : "";
            return SqlHelper.ExecuteDatatable(string.Format("SELECT month({0}) AS Mes{6}{7}, COUNT(*) AS Pagos, SUM({1}) AS Monto FROM {2} WHERE NUM_DOC > 0 AND year({0}) = @Anio AND {3} = @Origen AND {4} = 'pago' AND isnull({5}, 0) = 0 GROUP BY month({0}){6} ORDER BY month({0}){6}",
                Fecha, Names.MontoPago, GetTableName(BookName), Names.Origen, Names.TipoComprobante, Names.Cancelado, RFC, PorRFC ? " AS RFC" : ""),
                ConnectionString, new Hashtable() { { "@Anio", Anio }, { "@Origen", Origen } });
        }

        /// <summary>
        /// Los UUID de los comprobantes timbrados en la fecha (yyyy-MM-dd).
        /// </summary>
        public List<string> getuuids(string fecha)
        {
            List<string> Uuids = new List<string>();
            // The date is sent as a parameter and compared against the stamping date by date part;
            // the first column of each row is its UUID.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT {0} FROM {1} WHERE NUM_DOC > 0 AND date({2}) = date(@Fecha)", FieldName.uuid, GetTableName(BookName), FieldName.FechaTimbrado),
                ConnectionString, new Hashtable() { { "@Fecha", fecha } });
            foreach (DataRow Row in dt.Rows)
                Uuids.Add(Row[0].ToString());
            return Uuids;
        }

        /// <summary>
        /// Corre el SQL de importacion tal como viene.
        /// </summary>
        public void ExecImport(string sql)
        {
            // The statement is executed unchanged, with no parameters, and nothing from it is
            // returned.
            SqlHelper.ExecuteNonQuery(sql, ConnectionString);
        }

        /// <summary>
        /// Pone como clave de producto del detalle su numero de identificacion cuando no tiene una.
        /// </summary>
        public bool SetCodeToProduct()
        {
            // The detail table of gComprobanteSATENC is resolved, and a NULL or empty
            // ClaveProducto counts as missing; the method returns true once the update runs, and
            // errors propagate as exceptions.
            string Detalle = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetDetailTableName("gComprobanteSATENC");
            SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET ClaveProducto = noIdentificacion WHERE isnull(ClaveProducto, '') = ''", Detalle), ConnectionString);
            return true;
        }

        /// <summary>
        /// Las columnas (sin renglones) de la tabla del bloque del book: "2" es el detalle, los
        /// demas bloques el encabezado.
        /// </summary>
        public DataTable GetTableSchema(string Book, string tipo)
        {
            // WHERE 1 = 0 returns no rows but the full column set, which serves as a template for
            // building batch tables that match the destination.
            return SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE 1 = 0", BlockTable(Book, tipo)), ConnectionString);
        }

        private string BlockTable(string Book, string Block)
        {
            CLS_MAESTRA clsMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            // Block "2" selects the detail table; any other value, including null, selects the
            // header.
            return Block == "2" ? clsMaestra.GetDetailTableName(Book) : clsMaestra.GetHeaderTableName(Book);
        }

        /// <summary>
        /// El primer folio (NUM_DOC) libre del book; los renglones nuevos del lote se numeran a
        /// partir de el. count es cuantos folios ocupara el lote.
        /// </summary>
        public int GetFolio(string Book, int count)
        {
            // abs makes negative NUM_DOC values count too, so existing numbers 5 and -7 give 8; an
            // empty table gives 1.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("SELECT isnull(max(abs(NUM_DOC)), 0) + 1 FROM {0}", GetTableName(Book)), ConnectionString));
        }

        /// <summary>
        /// Carga el lote en la tabla del bloque del book, como CLS_SATProcess_DAL.BulkIns.
        /// </summary>
        public void BulkIns(string Book, string Block, DataTable dt)
        {
            // No column mappings are set, so SqlBulkCopy maps by ordinal position, and the
            // DataTable's columns must follow the destination's order, as a GetTableSchema
            // template does.
            using (SqlBulkCopy bcp = new SqlBulkCopy(ConnectionString))
            {
                bcp.DestinationTableName = BlockTable(Book, Block);
                // The batch size equals the row count, so the whole table is sent as one batch;
                // the timeout is 9999 seconds.
                bcp.BatchSize = dt.Rows.Count;
                bcp.BulkCopyTimeout = 9999;
                bcp.WriteToServer(dt);
                bcp.Close();
            }
        }

        /// <summary>
        /// Marca con su bloque los renglones cargados por lote que no lo tienen.
        /// </summary>
        public void Updbloq(string Book, string Block)
        {
            // Only rows with a NULL or empty CVE_BLOQ are stamped, so rows already marked keep
            // their block; Block also chooses the header or detail table.
            SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET CVE_BLOQ = @Block WHERE isnull(CVE_BLOQ, '') = ''", BlockTable(Book, Block)), ConnectionString,
                new Hashtable() { { "@Block", Block } });
        }
    }
}
