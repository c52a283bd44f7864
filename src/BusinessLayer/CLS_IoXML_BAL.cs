/*
 * Turns one parsed CFDI invoice, version 3.2 or 3.3, into a CLS_gMaestraInfo header record and
 * fills static lists with its transferred and retained taxes, payment complement data and foreign
 * trade complement data. Each parse method copies header fields from the typed comprobante, reads
 * the stamp date, invoice date and UUID from the inherited ActualDataSet, builds the tax lists,
 * then walks the complement XmlElement list by qualified element name, and always finishes by
 * filling the import log in a finally block. The static lists are shared by every instance and are
 * replaced by each parse that gets that far. Callers therefore run a parse method, then
 * SetRetencionesLocales33 for 3.3 if local taxes matter, then the getters, before the next
 * document is parsed.
 */
using System;
using System.Xml;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2;
using LORVAVEX.MINETRA.COMPONENTE.Logic;
using LORVAVEX.MINETRA.Satelites.Facturak.Business;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Business class that extends CLS_IoXMLBAL and uses ConnectionString, ActualDataSet,
    /// IsWebImporting, gUsuario, GetMonthName and the origin helpers without declaring them here.
    /// Only the header comes back as a return value. Taxes, payments and foreign trade data are
    /// left in static members for the getters at the end of the class. Because those members are
    /// static, two imports running at the same time on different instances overwrite each other's
    /// results.
    /// </summary>
    public class CLS_IoXML_BAL : CLS_IoXMLBAL
    {
        /// <summary>
        /// Transferred taxes of the most recently parsed document. Both parse methods assign a new
        /// list before filling it, so GetImpuestosTrasladados returns null until a parse reaches
        /// its tax step.
        /// </summary>
        public static List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados { get; set; }
        /// <summary>
        /// Retained taxes of the most recently parsed document. SetRetencionesLocales33 appends
        /// local ISN retentions to this same list, so that method must run after a parse has
        /// created it, or the Add call fails on null.
        /// </summary>
        public static List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos { get; set; }
        /// <summary>
        /// Payments from the pago10 complement. Both parse methods reset it to an empty list, so a
        /// 3.2 document, or a 3.3 document without a payment complement, leaves an empty list here
        /// rather than null.
        /// </summary>
        public static List<CLS_PagoSATInfo> Pagos { get; set; }
        /// <summary>
        /// Related documents of a single Pago element. The list is replaced for each Pago, so after
        /// parsing it holds only the documents of the last Pago, while every Pago keeps its own
        /// copy in Documentos. It is not reset when the document has no payment complement, so it
        /// then still holds whatever an earlier parse left.
        /// </summary>
        public static List<CLS_DoctoRelacionadoSATInfo> DoctosRelacionados { get; set; }
        /// <summary>
        /// Tax blocks of a single Pago element, replaced per Pago in the same way as
        /// DoctosRelacionados. After parsing it reflects only the last Pago and keeps its old value
        /// when no payment complement is present.
        /// </summary>
        public static List<CLS_ImpuestosSATInfo> ImpuestosPago { get; set; }
        /// <summary>
        /// Neither parse method here assigns this list. Payment-level retentions go into the
        /// Retenciones list of each CLS_ImpuestosSATInfo instead, so GetRetencionesPago returns
        /// whatever value this member holds.
        /// </summary>
        public static List<CLS_RetencionSATInfo> RetencionesPago { get; set; }
        /// <summary>
        /// As with RetencionesPago, the parse methods here put payment-level transfers into each
        /// CLS_ImpuestosSATInfo.Traslados and do not assign this member.
        /// </summary>
        public static List<CLS_TrasladoSATInfo> TrasladosPago { get; set; }
        /// <summary>
        /// Returned by GetCFDIRelacionados. Neither parse method here assigns it, so it holds
        /// whatever value was last set on it.
        /// </summary>
        public static List<CLS_gCFDIRelacionado_SATInfo> gCFDIRelacionados { get; set; }
        /// <summary>
        /// Replaced with a new empty list for each cce11:ComercioExterior element. The goods
        /// themselves are collected into ComercioExterior.Mercancias, not into this list.
        /// </summary>
        public static List<CLS_MercanciaSATInfo> ComercioExteriorMercancia { get; set; }
        /// <summary>
        /// A plain static field rather than a property. It points at the foreign trade complement
        /// being built, and after a parse at the last one. The same object is also the one appended
        /// to ComercioExteriorList.
        /// </summary>
        public static CLS_ComercioExteriorSATInfo ComercioExterior;
        /// <summary>
        /// Reset on each parse that reaches the complement step, then given one entry per
        /// cce11:ComercioExterior element in document order.
        /// </summary>
        public static List<CLS_ComercioExteriorSATInfo> ComercioExteriorList { get; set; }

        /// <summary>
        /// Loads a version 3.2 document from disk and hands it to the parsing overload. A null
        /// log is created here, so the one the parsing overload fills reaches the caller.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(string FilePath, ref CLS_BitacoraInfo BitacoraInfo)
        {
            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();
            // Comprobante.LoadFromFile deserializes the file into the typed 3.2 model. The parsing
            // overload also reads dates and the UUID from ActualDataSet, which this method does
            // not fill. That DataSet must therefore already hold the tables of the same file, or
            // the header gets another document's stamp data or the lookup throws.
            return GetXMLInfo(new CLS_gMaestraInfo(), Comprobante.LoadFromFile(FilePath), BitacoraInfo);
        }

        /// <summary>
        /// Builds the header for a 3.2 document into the gMaestraInfo the caller passes, then fills
        /// the static tax and complement lists. The caller's object is also the return value, so
        /// the same instance is mutated and returned. If BitacoraInfo arrives null, the replacement
        /// created below exists only inside this call, and the caller never sees the log fields set
        /// in the finally block.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(CLS_gMaestraInfo gMaestraInfo, LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            var ClsBitacoraBal = new CLS_Bitacora_BAL { ConnectionString = ConnectionString };

            // Keeps the finally block from failing on a null log. The new object is local, unlike
            // the ref-based overload above.
            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();

            // Reads the general configuration on every call. Its TipoFecha value decides whether
            // the stamp date or the invoice date sets the year and month of the record.
            var generalConfigBal = new CLS_GeneralConfig_BAL { ConnectionString = ConnectionString };
            var generalConfigInfo = generalConfigBal.GetGeneralConfigInfo();
            // Starts as DateTime.MinValue and is always overwritten by the date selection before
            // Year and Mes read it.
            DateTime fecha = new DateTime();

            try
            {

                // Thrown inside the try, so a null comprobante still goes through the catch, which
                // stores the message, and through the finally block, which builds a file name from
                // whatever uuid the passed gMaestraInfo already had.
                if (comprobante == null) throw new Exception("No se recibió el objeto comprobante.");

                // Writes back to the caller's comprobante, so after this call its serie is never
                // null. Serie then copies the normalized value.
                comprobante.serie = comprobante.serie == null ? "" : comprobante.serie;

                gMaestraInfo.VersionCFDI = comprobante.version;
                gMaestraInfo.TipoComprobante = (comprobante.tipoDeComprobante).ToString();
                gMaestraInfo.Serie = comprobante.serie;
                gMaestraInfo.Folio = comprobante.folio;
                // ActualDataSet must contain a TimbreFiscalDigital table and a Comprobante table
                // with at least one row each. A missing table yields a null lookup and a
                // NullReferenceException, an empty one an IndexOutOfRangeException. Either is
                // caught, logged and rethrown. Only the first row is used.
                gMaestraInfo.FechaTimbrado = Convert.ToDateTime(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"]);                
                gMaestraInfo.FechaFacturacion = Convert.ToDateTime(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"]);
                gMaestraInfo.RFCEmisor = comprobante.Emisor.rfc;
                gMaestraInfo.RFCReceptor = comprobante.Receptor.rfc;
                gMaestraInfo.Subtotal = Convert.ToDouble(comprobante.subTotal);
                gMaestraInfo.Total = Convert.ToDouble(comprobante.total);
                gMaestraInfo.Descuento = Convert.ToDouble(comprobante.descuento);
                // The UUID also names the log entry in the finally block, as "<uuid>.xml".
                gMaestraInfo.uuid = ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();
                gMaestraInfo.Iva = 0.0;
                // Sums the amounts of all IVA transfers and ignores other taxes. Example: IVA
                // 160.00 and IVA 16.00 plus an IEPS of 30.00 give Iva 176.0. Traslados must not be
                // null, because Count is read before the loop.
                if (comprobante.Impuestos.Traslados.Count > 0)
                {
                    foreach (var impuesto in comprobante.Impuestos.Traslados)
                        if (impuesto.impuesto == ComprobanteImpuestosTrasladoImpuesto.IVA)
                            gMaestraInfo.Iva += Convert.ToDouble(impuesto.importe);
                }

                // Picks the date for Año and Mes. TipoFecha "Fecha de Timbrado", null or empty
                // selects the stamp date. Any other text, such as a label for the invoice date,
                // selects FechaFacturacion. Example: stamp 2 Jan and invoice 31 Dec of the
                // previous year with TipoFecha empty gives the January period. With any other
                // non-empty value it gives the December period.
                if (string.Equals(generalConfigInfo.TipoFecha, "Fecha de Timbrado"))
                    fecha = Convert.ToDateTime(gMaestraInfo.FechaTimbrado);
                else
                    fecha = string.IsNullOrEmpty(generalConfigInfo.TipoFecha) ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado) : gMaestraInfo.FechaFacturacion;

                gMaestraInfo.RazonSocialEmisor = comprobante.Emisor.nombre;
                gMaestraInfo.RazonSocialReceptor = comprobante.Receptor.nombre;
                gMaestraInfo.Año = fecha.Year;
                // The month name comes from GetMonthName applied to the selected date, so it
                // follows the same stamp-or-invoice choice as Año.
                gMaestraInfo.Mes = GetMonthName(fecha);

                // Missing optional text fields become empty strings here and below, so later code
                // and storage never get null for Moneda, FormaDePago, MetodoDePago or
                // LugarExpedicion.
                gMaestraInfo.Moneda = !string.IsNullOrEmpty(comprobante.Moneda) ? comprobante.Moneda : "";

                // The exchange rate defaults to 1 and is replaced only when TipoCambio parses as a
                // double under the current culture. Example: "17.25" gives 17.25, while "" or
                // "abc" leaves 1. The TryParse result is discarded, and the value is converted a
                // second time.
                gMaestraInfo.TipoDeCambio = 1;
                if (!string.IsNullOrEmpty(comprobante.TipoCambio))
                {
                    double result;
                    if (double.TryParse(comprobante.TipoCambio, out result))
                        gMaestraInfo.TipoDeCambio = Convert.ToDouble(comprobante.TipoCambio);
                }

                gMaestraInfo.FormaDePago = !string.IsNullOrEmpty(comprobante.formaDePago) ? comprobante.formaDePago : "";
                gMaestraInfo.MetodoDePago = !string.IsNullOrEmpty(comprobante.metodoDePago) ? comprobante.metodoDePago : "";
                gMaestraInfo.LugarExpedicion = !string.IsNullOrEmpty(comprobante.LugarExpedicion) ? comprobante.LugarExpedicion : "";

                // Origen must be set before the grouping lookup, which takes it together with
                // TipoComprobante. It also feeds the log's Origen in the finally block.
                gMaestraInfo.Origen = GetComprobanteOrigen(comprobante);

                var agrupacionBal = new CLS_AgrupacionesSAT_BAL();
                // Reads Id directly from the lookup result. If no unclassified grouping exists for
                // this origin and type, the null result throws and the import fails through the
                // catch. The 3.3 method checks for null instead.
                gMaestraInfo.AgrupacionId = agrupacionBal.GetAgrupacionSinClasificar(gMaestraInfo.Origen, gMaestraInfo.TipoComprobante).Id;

                // Marked valid as soon as the header fields are copied. A later failure in tax or
                // complement parsing still throws, even though the returned object, if the caller
                // holds it, already says IsValid.
                gMaestraInfo.IsValid = true;

                // New lists on each parse, so taxes from the previous document never leak into
                // this one once this line is reached.
                ImpuestosTrasladados = new List<CLS_ImpuestosTrasladosInfo>();
                ImpuestosRetenidos = new List<CLS_ImpuestosRetencionesInfo>();

                for (var i = 0; i < comprobante.Impuestos.Traslados.Count; i++)
                {
                    var impuesto = comprobante.Impuestos.Traslados[i].impuesto.ToString();
                    // Rate and amount go through ToString and float.Parse, so they follow the
                    // current culture's decimal separator. They are also narrowed to float, which
                    // keeps about seven significant digits. Example: 1234567.89 can come back as
                    // 1234568.
                    var tasa = float.Parse(comprobante.Impuestos.Traslados[i].tasa.ToString());
                    float importe = float.Parse(comprobante.Impuestos.Traslados[i].importe.ToString());

                    var impuestoInfo = new CLS_ImpuestosTrasladosInfo();
                    // Id and IdComprobante start at 0 for every tax row built here.
                    impuestoInfo.Id = 0;
                    impuestoInfo.IdComprobante = 0;
                    impuestoInfo.impuesto = impuesto;
                    impuestoInfo.tasa = tasa;
                    impuestoInfo.importe = importe;
                    ImpuestosTrasladados.Add(impuestoInfo);
                }

                // Retentions carry only the tax name and amount. The 3.2 retention rows get no
                // rate.
                for (var i = 0; i < comprobante.Impuestos.Retenciones.Count; i++)
                {
                    var impuesto = comprobante.Impuestos.Retenciones[i].impuesto.ToString();
                    float importe = float.Parse(comprobante.Impuestos.Retenciones[i].importe.ToString());

                    var impuestoInfo = new CLS_ImpuestosRetencionesInfo();
                    impuestoInfo.Id = 0;
                    impuestoInfo.IdComprobante = 0;
                    impuestoInfo.impuesto = impuesto;
                    impuestoInfo.importe = importe;
                    ImpuestosRetenidos.Add(impuestoInfo);
                }

                // A 3.2 parse never reads a payment complement, so Pagos is always left empty for
                // 3.2 documents.
                Pagos = new List<CLS_PagoSATInfo>();

                ComercioExteriorList = new List<CLS_ComercioExteriorSATInfo>();

                // Complemento itself must be non-null, because only its Any list is checked. With
                // no complement elements, the foreign trade list stays empty.
                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        foreach (XmlElement any in comprobante.Complemento.Any)
                        {                            
                            // XmlNode.Name is the qualified name, so only elements written with
                            // the exact prefix cce11 match. The same element under another prefix
                            // is skipped.
                            if (any.Name == "cce11:ComercioExterior")
                            {
                                // Both members are replaced for every foreign trade element. After
                                // a document with two such elements, ComercioExterior refers to
                                // the second one.
                                ComercioExteriorMercancia = new List<CLS_MercanciaSATInfo>();

                                ComercioExterior = new CLS_ComercioExteriorSATInfo();
                                
                                // Attribute names are lower-cased before the switch, so
                                // "TipoOperacion" and "tipooperacion" both match. Values are kept
                                // as written. Unknown attributes are ignored.
                                foreach (XmlAttribute atributo in any.Attributes)
                                {
                                    var attName = atributo.Name.ToLower();
                                    switch (attName)
                                    {
                                        case "certificadoorigen":
                                            // Numeric attributes are converted with the current
                                            // culture. Example: CertificadoOrigen "1" gives 1. An
                                            // empty or non-numeric value throws a FormatException
                                            // that aborts the whole import through the catch
                                            // below.
                                            ComercioExterior.CertificadoOrigen = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "clavedepedimento":
                                            ComercioExterior.ClaveDePedimento = atributo.Value;
                                            break;
                                        case "incoterm":
                                            ComercioExterior.Incoterm = atributo.Value;
                                            break;
                                        case "motivotraslado":
                                            ComercioExterior.MotivoTraslado = atributo.Value;
                                            break;
                                        case "numcertificadoorigen":
                                            ComercioExterior.NumCertificadoOrigen = atributo.Value;
                                            break;
                                        case "numeroexportadorconfiable":
                                            ComercioExterior.NumeroExportadorConfiable = atributo.Value;
                                            break;
                                        case "subdivision":
                                            ComercioExterior.Subdivision = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "tipocambiousd":
                                            // Decimal conversion also depends on the current
                                            // culture. "19.8527" parses as expected where the
                                            // decimal separator is a point, but reads differently
                                            // or fails where it is a comma.
                                            ComercioExterior.TipoCambioUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "tipooperacion":
                                            ComercioExterior.TipoOperacion = atributo.Value;
                                            break;
                                        case "totalusd":
                                            ComercioExterior.TotalUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "version":
                                            ComercioExterior.Version = atributo.Value;
                                            break;
                                        case "observaciones":
                                            ComercioExterior.Observaciones = atributo.Value;
                                            break;
                                    }
                                }

                                //Emisor
                                foreach (XmlNode emisorElement in any.GetElementsByTagName("cce11:Emisor"))
                                {
                                    // A new emisor is built for each Emisor element and attached
                                    // to the complement once its address has been read, with or
                                    // without one.
                                    var emisorInfo = new CLS_EmisorSATInfo();

                                    // Only CURP is read from the emisor's own attributes here.
                                    // Other emisor attributes are skipped.
                                    foreach (XmlAttribute emisorAttribute in emisorElement.Attributes)
                                    {
                                        var attName = emisorAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                emisorInfo.Curp = emisorAttribute.Value;
                                                break;
                                        }
                                    }

                                    // Only direct children named cce11:Domicilio supply the
                                    // address. Their attributes fill the Domicilio object that
                                    // CLS_EmisorSATInfo exposes.
                                    foreach (XmlNode emisorChildNode in emisorElement.ChildNodes)
                                    {
                                        if (emisorChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioEmisorAttribute in emisorChildNode.Attributes)
                                            {
                                                var attName = domicilioEmisorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        emisorInfo.Domicilio.Calle = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        emisorInfo.Domicilio.NumeroExterior = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        emisorInfo.Domicilio.NumeroInterior = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        emisorInfo.Domicilio.Colonia = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        emisorInfo.Domicilio.Localidad = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        emisorInfo.Domicilio.Referencia = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        emisorInfo.Domicilio.Municipio = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        emisorInfo.Domicilio.Estado = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        emisorInfo.Domicilio.Pais = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        emisorInfo.Domicilio.CodigoPostal = domicilioEmisorAttribute.Value;
                                                        break;
                                                }

                                                // The check passes because emisorInfo was created at
                                                // the top of this loop, so the same object is
                                                // reattached once for each address attribute read.
                                                if (emisorInfo != null)
                                                {
                                                    ComercioExterior.Emisor = emisorInfo;
                                                }

                                            }
                                        }
                                    }
                                    // Attaches the emisor whether or not it had an address. With
                                    // several Emisor elements, the last one wins.
                                    ComercioExterior.Emisor = emisorInfo;
                                }

                                //Propietario
                                foreach (XmlNode propietarioElement in any.GetElementsByTagName("cce11:Propietario"))
                                {
                                    // Owner data is limited to NumRegIdTrib and ResidenciaFiscal.
                                    // The last Propietario element found is the one kept.
                                    var propietarioInfo = new CLS_PropietarioSATInfo();

                                    foreach (XmlAttribute propietarioAttribute in propietarioElement.Attributes)
                                    {
                                        var attName = propietarioAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "numregidtrib":
                                                propietarioInfo.NumRegIdTrib = propietarioAttribute.Value;
                                                break;
                                            case "residenciafiscal":
                                                propietarioInfo.ResidenciaFiscal = propietarioAttribute.Value;
                                                break;
                                        }
                                    }
                                    ComercioExterior.Propietario = propietarioInfo;
                                }

                                //Receptor
                                foreach (XmlNode receptorElement in any.GetElementsByTagName("cce11:Receptor"))
                                {
                                    // Receptor reading mirrors the emisor. It accepts CURP and
                                    // NumRegIdTrib, and its address comes from a direct
                                    // cce11:Domicilio child.
                                    var receptorInfo = new CLS_ReceptorSATInfo();

                                    foreach (XmlAttribute receptorAttribute in receptorElement.Attributes)
                                    {
                                        var attName = receptorAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                receptorInfo.Curp = receptorAttribute.Value;
                                                break;
                                            case "numregidtrib":
                                                receptorInfo.NumRegIdTrib = receptorAttribute.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode receptorChildNode in receptorElement.ChildNodes)
                                    {
                                        if (receptorChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioReceptorAttribute in receptorChildNode.Attributes)
                                            {
                                                var attName = domicilioReceptorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        receptorInfo.Domicilio.Calle = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        receptorInfo.Domicilio.NumeroExterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        receptorInfo.Domicilio.NumeroInterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        receptorInfo.Domicilio.Colonia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        receptorInfo.Domicilio.Localidad = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        receptorInfo.Domicilio.Referencia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        receptorInfo.Domicilio.Municipio = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        receptorInfo.Domicilio.Estado = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        receptorInfo.Domicilio.Pais = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        receptorInfo.Domicilio.CodigoPostal = domicilioReceptorAttribute.Value;
                                                        break;
                                                }

                                                if (receptorInfo != null)
                                                {
                                                    ComercioExterior.Receptor = receptorInfo;
                                                }
                                            }
                                        }
                                    }
                                    // Attaches the receptor even when it has no address. As with
                                    // the emisor, the last Receptor element wins.
                                    ComercioExterior.Receptor = receptorInfo;
                                }

                                //Destinatario
                                foreach (XmlNode destinatarioElement in any.GetElementsByTagName("cce11:Destinatario"))
                                {
                                    var destinatarioInfo = new CLS_DestinatarioSATInfo();

                                    foreach (XmlAttribute destinatarioAttribute in destinatarioElement.Attributes)
                                    {
                                        var attName = destinatarioAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                destinatarioInfo.Curp = destinatarioAttribute.Value;
                                                break;
                                            case "numregidtrib":
                                                destinatarioInfo.NumRegIdTrib = destinatarioAttribute.Value;
                                                break;
                                            case "rfc":
                                                destinatarioInfo.Rfc = destinatarioAttribute.Value;
                                                break;
                                            case "nombre":
                                                destinatarioInfo.Nombre = destinatarioAttribute.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode destinatarioChildNode in destinatarioElement.ChildNodes)
                                    {
                                        if (destinatarioChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioReceptorAttribute in destinatarioChildNode.Attributes)
                                            {
                                                var attName = domicilioReceptorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        destinatarioInfo.Domicilio.Calle = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        destinatarioInfo.Domicilio.NumeroExterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        destinatarioInfo.Domicilio.NumeroInterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        destinatarioInfo.Domicilio.Colonia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        destinatarioInfo.Domicilio.Localidad = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        destinatarioInfo.Domicilio.Referencia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        destinatarioInfo.Domicilio.Municipio = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        destinatarioInfo.Domicilio.Estado = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        destinatarioInfo.Domicilio.Pais = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        destinatarioInfo.Domicilio.CodigoPostal = domicilioReceptorAttribute.Value;
                                                        break;
                                                }

                                                if (destinatarioInfo != null)
                                                {
                                                    ComercioExterior.Destinatario = destinatarioInfo;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Mercancia
                                foreach (XmlNode mercanciaElement in any.GetElementsByTagName("cce11:Mercancia"))
                                {
                                    // Each goods item gets its own object, filled from its
                                    // attributes. Quantities and values go through the
                                    // culture-dependent decimal conversion, so a bad number fails
                                    // the import.
                                    var mercanciaInfo = new CLS_MercanciaSATInfo();

                                    foreach (XmlAttribute mercanciaAttribute in mercanciaElement.Attributes)
                                    {
                                        var attName = mercanciaAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "noidentificacion":
                                                mercanciaInfo.NoIdentificacion = mercanciaAttribute.Value;
                                                break;
                                            case "fraccionarancelaria":
                                                mercanciaInfo.FraccionArancelaria = mercanciaAttribute.Value;
                                                break;
                                            case "cantidadaduana":
                                                mercanciaInfo.CantidadAduana = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                            case "unidadaduana":
                                                mercanciaInfo.UnidadAduana = mercanciaAttribute.Value;
                                                break;
                                            case "valorunitarioaduana":
                                                mercanciaInfo.ValorUnitarioAduana = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                            case "valordolares":
                                                mercanciaInfo.ValorDolares = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                        }
                                    }

                                    foreach (XmlNode mercanciaChildNode in mercanciaElement.ChildNodes)
                                    {
                                        // Each DescripcionesEspecificas child adds one entry, so
                                        // an item with two such children gets two descriptions in
                                        // document order.
                                        if (mercanciaChildNode.Name == "cce11:DescripcionesEspecificas")
                                        {
                                            var descripcionEspecificaInfo = new CLS_DescipcionEspecificaSATInfo();

                                            foreach (XmlAttribute descripcionEspecificaAttribute in mercanciaChildNode.Attributes)
                                            {
                                                var attName = descripcionEspecificaAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "marca":
                                                        descripcionEspecificaInfo.Marca = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "modelo":
                                                        descripcionEspecificaInfo.Modelo = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "submodelo":
                                                        descripcionEspecificaInfo.SubModelo = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "numeroserie":
                                                        descripcionEspecificaInfo.NumeroSerie = descripcionEspecificaAttribute.Value;
                                                        break;
                                                }
                                            }

                                            mercanciaInfo.DescripcionesEspecificas.Add(descripcionEspecificaInfo);

                                        }
                                    }

                                    // Items are appended in document order to the Mercancias
                                    // collection that CLS_ComercioExteriorSATInfo provides.
                                    ComercioExterior.Mercancias.Add(mercanciaInfo);
                                }

                                // ComercioExterior was assigned a new object at the start of this
                                // branch, so one entry is added per foreign trade element.
                                if (ComercioExterior != null)
                                {
                                    ComercioExteriorList.Add(ComercioExterior);
                                }
                            }
                            
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Times here include the time of day, but the finally block runs next and replaces
                // both dates with today's date at midnight.
                BitacoraInfo.Message = ex.Message;
                BitacoraInfo.FechaDeEvento = DateTime.Now;
                BitacoraInfo.FechaImportacion = DateTime.Now;
                // Callers get a plain Exception that carries only the message text. The original
                // type and inner exception are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after both success and failure. If the failure came before uuid was set,
                // the name is built from whatever uuid the passed gMaestraInfo held, and a null
                // uuid gives just ".xml".
                BitacoraInfo.FileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.FechaImportacion = DateTime.Now.Date;
                // Neither parse method sets gMaestraInfo.XML, so the log gets the XML only if the
                // caller put it on the object first. Otherwise it gets the fixed "not recognized"
                // text.
                BitacoraInfo.XML = string.IsNullOrEmpty(gMaestraInfo.XML) ? "No se reconoce como archivo válido" : gMaestraInfo.XML;
                BitacoraInfo.FullFileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen;
                BitacoraInfo.FechaDeEvento = DateTime.Now.Date;
                // For web imports the user is logged as unknown. Otherwise gUsuario must be set,
                // or reading Login fails inside the finally block and replaces any exception
                // already in flight.
                BitacoraInfo.Usuario = IsWebImporting ? "Desconocido" : gUsuario.Login;
                BitacoraInfo.Evento = IsWebImporting ? "Importación Web" : "Importación";

            }

            return gMaestraInfo;
        }

        /// <summary>
        /// Maps the one-letter 3.3 voucher type to the lowercase word stored in TipoComprobante,
        /// matched case-insensitively. Example: "i" gives "ingreso". A null tipo throws at ToUpper.
        /// </summary>
        public string getTipoComprobante(string tipo)
        {
            var tipocomprobante = "";
            switch (tipo.ToUpper())
            {
                case "P":
                    tipocomprobante = "pago";
                    break;
                case "I":
                    tipocomprobante = "ingreso";
                    break;
                case "E":
                    tipocomprobante = "egreso";
                    break;
                case "T":
                    tipocomprobante = "traslado";
                    break;
                // "N" is stored as "egreso", the same word as "E", so the two types share one
                // stored value and one grouping lookup.
                case "N":
                    tipocomprobante = "egreso";
                    break;
                // Any unmapped code is passed through unchanged. Example: "X" stays "X", so the
                // grouping lookup then runs with that raw code.
                default:
                    tipocomprobante = tipo;
                    break;
            }
            return tipocomprobante;
        }

        /// <summary>
        /// Builds the header for a 3.3 document, fills the tax lists, then makes two passes over
        /// the complement elements: one for pago10 payments and one for cce11 foreign trade. It
        /// shares its date rule, log handling and static output with the 3.2 method, but maps tax
        /// codes to names and derives the discount from the concepts when the header has none.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo3_3(CLS_gMaestraInfo gMaestraInfo, LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3.Comprobante comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            var ClsBitacoraBal = new CLS_Bitacora_BAL { ConnectionString = ConnectionString };

            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();

            var generalConfigBal = new CLS_GeneralConfig_BAL { ConnectionString = ConnectionString };
            var generalConfigInfo = generalConfigBal.GetGeneralConfigInfo();
            DateTime fecha = new DateTime();

            try
            {
                if (comprobante == null) throw new Exception("No se recibió el objeto comprobante.");

                comprobante.Serie = comprobante.Serie == null ? "" : comprobante.Serie;

                gMaestraInfo.VersionCFDI = comprobante.Version;
                // Unlike 3.2, the enum text goes through getTipoComprobante, so a 3.3 ingreso is
                // stored as "ingreso" rather than its letter code.
                gMaestraInfo.TipoComprobante = getTipoComprobante((comprobante.TipoDeComprobante).ToString());
                gMaestraInfo.Serie = comprobante.Serie;
                gMaestraInfo.Folio = comprobante.Folio;
                gMaestraInfo.FechaTimbrado = Convert.ToDateTime(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"]);
                gMaestraInfo.FechaFacturacion = Convert.ToDateTime(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"]);
                gMaestraInfo.RFCEmisor = comprobante.Emisor.Rfc;
                gMaestraInfo.RFCReceptor = comprobante.Receptor.Rfc;
                gMaestraInfo.Subtotal = Convert.ToDouble(comprobante.SubTotal);
                gMaestraInfo.Total = Convert.ToDouble(comprobante.Total);
                gMaestraInfo.Descuento = Convert.ToDouble(comprobante.Descuento);
                gMaestraInfo.uuid = ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();
                gMaestraInfo.Iva = 0.0;
                if (comprobante.Impuestos.Traslados.Count > 0)
                {
                    // In 3.3, taxes are identified by code, and only "002" counts toward Iva.
                    // Example: transfers with codes 002 at 160.00 and 003 at 30.00 give Iva 160.0.
                    foreach (var impuesto in comprobante.Impuestos.Traslados)
                        if (impuesto.Impuesto.ToString() == "002")
                            gMaestraInfo.Iva += Convert.ToDouble(impuesto.Importe);
                }

                if (string.Equals(generalConfigInfo.TipoFecha, "Fecha de Timbrado"))
                    fecha = Convert.ToDateTime(gMaestraInfo.FechaTimbrado);
                else
                    fecha = string.IsNullOrEmpty(generalConfigInfo.TipoFecha) ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado) : gMaestraInfo.FechaFacturacion;

                gMaestraInfo.RazonSocialEmisor = comprobante.Emisor.Nombre;
                gMaestraInfo.RazonSocialReceptor = comprobante.Receptor.Nombre;
                gMaestraInfo.Año = fecha.Year;
                gMaestraInfo.Mes = GetMonthName(fecha);

                gMaestraInfo.Moneda = !string.IsNullOrEmpty(comprobante.Moneda) ? comprobante.Moneda : "";

                gMaestraInfo.TipoDeCambio = 1;
                if (!string.IsNullOrEmpty(comprobante.TipoCambio.ToString()))
                {
                    double result;
                    if (double.TryParse(comprobante.TipoCambio.ToString(), out result))
                        gMaestraInfo.TipoDeCambio = Convert.ToDouble(comprobante.TipoCambio);
                }

                gMaestraInfo.FormaDePago = !string.IsNullOrEmpty(comprobante.FormaPago) ? comprobante.FormaPago : "";
                gMaestraInfo.MetodoDePago = !string.IsNullOrEmpty(comprobante.MetodoPago) ? comprobante.MetodoPago : "";
                gMaestraInfo.LugarExpedicion = !string.IsNullOrEmpty(comprobante.LugarExpedicion) ? comprobante.LugarExpedicion : "";

                // Origin comes from the 3.3 variant of the helper and, as in 3.2, must be set
                // before the grouping lookup.
                gMaestraInfo.Origen = GetComprobanteOrigen3_3(comprobante);
                var agrupacionBal = new CLS_AgrupacionesSAT_BAL();

                CLS_AgrupacionesInfo agrupacionInfo = new CLS_AgrupacionesInfo();
                // The lookup result is checked for null, so a missing unclassified grouping leaves
                // AgrupacionId at whatever the passed gMaestraInfo held instead of failing the
                // import.
                agrupacionInfo = agrupacionBal.GetAgrupacionSinClasificar(gMaestraInfo.Origen, gMaestraInfo.TipoComprobante);
                if (agrupacionInfo != null)
                {
                    gMaestraInfo.AgrupacionId = agrupacionInfo.Id;
                }


                gMaestraInfo.IsValid = true;

                ImpuestosTrasladados = new List<CLS_ImpuestosTrasladosInfo>();
                ImpuestosRetenidos = new List<CLS_ImpuestosRetencionesInfo>();

                // Codes 001, 002 and 003 become ISR, IVA and IEPS. Any other code leaves the name
                // as an empty string, but the row is still added.
                for (var i = 0; i < comprobante.Impuestos.Traslados.Count; i++)
                {
                    var impuesto = "";
                    switch (comprobante.Impuestos.Traslados[i].Impuesto.ToString())
                    {
                        case "001":
                            impuesto = "ISR";
                            break;
                        case "002":
                            impuesto = "IVA";
                            break;
                        case "003":
                            impuesto = "IEPS";
                            break;
                    }

                    // TipoFactor is kept as text, and TasaOCuota is narrowed to float with the
                    // current culture. Example: "0.160000" gives 0.16 where the decimal separator
                    // is a point.
                    var tipoFactor1 = comprobante.Impuestos.Traslados[i].TipoFactor.ToString();
                    var tasa = float.Parse(comprobante.Impuestos.Traslados[i].TasaOCuota.ToString());
                    float importe = float.Parse(comprobante.Impuestos.Traslados[i].Importe.ToString());

                    var impuestoInfo = new CLS_ImpuestosTrasladosInfo();
                    impuestoInfo.Id = 0;
                    impuestoInfo.IdComprobante = 0;
                    impuestoInfo.impuesto = impuesto;
                    impuestoInfo.tasa = tasa;
                    impuestoInfo.importe = importe;
                    impuestoInfo.tipoFactor = tipoFactor1;
                    ImpuestosTrasladados.Add(impuestoInfo);
                }

                for (var i = 0; i < comprobante.Impuestos.Retenciones.Count; i++)
                {
                    var impuesto = "";
                    switch (comprobante.Impuestos.Retenciones[i].Impuesto.ToString())
                    {
                        case "001":
                            impuesto = "ISR";
                            break;
                        case "002":
                            impuesto = "IVA";
                            break;
                        case "003":
                            impuesto = "IEPS";
                            break;
                    }
                    float importe = float.Parse(comprobante.Impuestos.Retenciones[i].Importe.ToString());

                    var impuestoInfo = new CLS_ImpuestosRetencionesInfo();
                    impuestoInfo.Id = 0;
                    impuestoInfo.IdComprobante = 0;
                    impuestoInfo.impuesto = impuesto;
                    impuestoInfo.importe = importe;
                    ImpuestosRetenidos.Add(impuestoInfo);
                }

                // The header discount is used when present. When it is zero, it becomes the sum of
                // the concept discounts. Example: a header of 0 with concepts discounting 10.00
                // and 5.50 gives 15.5. A header of 20 ignores the concepts.
                if (gMaestraInfo.Descuento == 0)
                    for (var i = 0; i < comprobante.Conceptos.Count; i++)
                        gMaestraInfo.Descuento += Convert.ToDouble(comprobante.Conceptos[i].Descuento);

                Pagos = new List<CLS_PagoSATInfo>();

                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        foreach (XmlElement any in comprobante.Complemento.Any)
                        {
                            // Only elements whose qualified name is exactly "pago10:Pagos" are
                            // read, so the payment complement must use that prefix.
                            if (any.Name == "pago10:Pagos")
                            {
                                // Replaced for each Pagos element, so if a document carried two,
                                // only the payments of the last one would remain in Pagos.
                                Pagos = new List<CLS_PagoSATInfo>();
                                // GetElementsByTagName finds Pago elements at any depth below
                                // Pagos and keeps document order.
                                foreach (XmlNode pago in any.GetElementsByTagName("pago10:Pago"))
                                {
                                    CLS_PagoSATInfo PagoInfo = new CLS_PagoSATInfo();

                                    // Payment attributes are all stored as raw strings. Amounts,
                                    // dates and rates are not parsed here, so malformed values
                                    // never fail the import at this step.
                                    foreach (XmlAttribute pagoAttribute in pago.Attributes)
                                    {
                                        string attName = pagoAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "fechapago":
                                                PagoInfo.FechaPago = pagoAttribute.Value;
                                                break;
                                            case "formadepagop":
                                                PagoInfo.FormaDePagoP = pagoAttribute.Value;
                                                break;
                                            case "monedap":
                                                PagoInfo.MonedaP = pagoAttribute.Value;
                                                break;
                                            case "tipocambiop":
                                                PagoInfo.TipoCambioP = pagoAttribute.Value;
                                                break;
                                            case "monto":
                                                PagoInfo.Monto = pagoAttribute.Value;
                                                break;
                                            case "numoperacion":
                                                PagoInfo.NumOperacion = pagoAttribute.Value;
                                                break;
                                            case "rfcemisorctaord":
                                                PagoInfo.RfcEmisorCtaOrd = pagoAttribute.Value;
                                                break;
                                            case "nombancoordext":
                                                PagoInfo.NomBancoOrdExt = pagoAttribute.Value;
                                                break;
                                            case "ctaordenante":
                                                PagoInfo.CtaOrdenante = pagoAttribute.Value;
                                                break;
                                            case "rfcemisorctaben":
                                                PagoInfo.RfcEmisorCtaBen = pagoAttribute.Value;
                                                break;
                                            case "ctabeneficiario":
                                                PagoInfo.CtaBeneficiario = pagoAttribute.Value;
                                                break;
                                            case "tipocadpago":
                                                PagoInfo.TipoCadPago = pagoAttribute.Value;
                                                break;
                                            case "certpago":
                                                PagoInfo.CertPago = pagoAttribute.Value;
                                                break;
                                            case "cadpago":
                                                PagoInfo.CadPago = pagoAttribute.Value;
                                                break;
                                            case "sellopago":
                                                PagoInfo.SelloPago = pagoAttribute.Value;
                                                break;
                                        }
                                    }

                                    // Each payment gets its own Documentos list. The static
                                    // DoctosRelacionados is reset per payment, which is why it
                                    // ends up holding only the last payment's documents.
                                    PagoInfo.Documentos = new List<CLS_DoctoRelacionado>();
                                    DoctosRelacionados = new List<CLS_DoctoRelacionadoSATInfo>();
                                    foreach (XmlNode doctoRelacionado in pago.ChildNodes)
                                    {
                                        // Only direct children named pago10:DoctoRelacionado are
                                        // read. Other children, such as the tax block, are skipped
                                        // here and handled by the next loop.
                                        if (doctoRelacionado.Name != "pago10:DoctoRelacionado") continue;

                                        var DoctoRelacionadoInfo = new CLS_DoctoRelacionadoSATInfo();
                                        foreach (XmlAttribute doctoRelacionadoAttribute in doctoRelacionado.Attributes)
                                        {
                                            var attName = doctoRelacionadoAttribute.Name.ToLower();
                                            switch (attName)
                                            {
                                                case "iddocumento":
                                                    DoctoRelacionadoInfo.IdDocumento = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "serie":
                                                    DoctoRelacionadoInfo.Serie = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "folio":
                                                    DoctoRelacionadoInfo.Folio = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "monedadr":
                                                    DoctoRelacionadoInfo.MonedaDR = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "tipocambiodr":
                                                    DoctoRelacionadoInfo.TipoCambioDR = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "metododepagodr":
                                                    DoctoRelacionadoInfo.MetodoDePagoDR = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "numparcialidad":
                                                    DoctoRelacionadoInfo.NumParcialidad = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "impsaldoant":
                                                    DoctoRelacionadoInfo.ImpSaldoAnt = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "imppagado":
                                                    DoctoRelacionadoInfo.ImpPagado = doctoRelacionadoAttribute.Value;
                                                    break;
                                                case "impsaldoinsoluto":
                                                    DoctoRelacionadoInfo.ImpSaldoInsoluto = doctoRelacionadoAttribute.Value;
                                                    break;
                                            }
                                        }
                                        // The same object goes into the payment and into the
                                        // static list, so editing it through one is visible
                                        // through the other.
                                        PagoInfo.Documentos.Add(DoctoRelacionadoInfo);
                                        DoctosRelacionados.Add(DoctoRelacionadoInfo);
                                    }

                                    // Tax blocks are collected per payment. ImpuestosPago is reset
                                    // per payment in the same way as DoctosRelacionados.
                                    PagoInfo.Impuestos = new List<CLS_Impuestos>();
                                    ImpuestosPago = new List<CLS_ImpuestosSATInfo>();
                                    foreach (XmlNode impuestoElement in pago.ChildNodes)
                                    {
                                        if (impuestoElement.Name != "pago10:Impuestos") continue;

                                        var impuestosInfo = new CLS_ImpuestosSATInfo();
                                        foreach (XmlAttribute impuestosAttribute in impuestoElement.Attributes)
                                        {
                                            var attName = impuestosAttribute.Name.ToLower();
                                            switch (attName)
                                            {
                                                case "totalimpuestosretenidos":
                                                    impuestosInfo.TotalImpuestosRetenidos = impuestosAttribute.Value;
                                                    break;
                                                case "totalimpuestostrasladados":
                                                    impuestosInfo.TotalImpuestosTrasladados = impuestosAttribute.Value;
                                                    break;
                                            }
                                        }

                                        // Retentions are gathered from any depth below this
                                        // Impuestos element. Codes 001, 002 and 003 are turned
                                        // into names. An unknown code leaves Impuesto unset, but
                                        // the amount is still kept.
                                        if (impuestoElement.HasChildNodes)
                                        {
                                            impuestosInfo.Retenciones = new List<CLS_Retencion>();
                                            foreach (XmlNode retenciones in ((XmlElement)impuestoElement).GetElementsByTagName("pago10:Retencion"))
                                            {
                                                if (retenciones.Name != "pago10:Retencion") continue;

                                                var retencionInfo = new CLS_RetencionSATInfo();
                                                foreach (XmlAttribute retencionAttribute in retenciones.Attributes)
                                                {
                                                    var attName = retencionAttribute.Name.ToLower();
                                                    switch (attName)
                                                    {
                                                        case "impuesto":
                                                            switch (retencionAttribute.Value.ToString())
                                                            {
                                                                case "001":
                                                                    retencionInfo.Impuesto = "ISR";
                                                                    break;
                                                                case "002":
                                                                    retencionInfo.Impuesto = "IVA";
                                                                    break;
                                                                case "003":
                                                                    retencionInfo.Impuesto = "IEPS";
                                                                    break;
                                                            }
                                                            break;
                                                        case "importe":
                                                            retencionInfo.Importe = retencionAttribute.Value;
                                                            break;
                                                    }
                                                }
                                                impuestosInfo.Retenciones.Add(retencionInfo);
                                            }

                                        }

                                        // Transfers use the same descendant search and code
                                        // mapping as retentions. They also keep TipoFactor and
                                        // TasaOCuota as raw strings.
                                        if (impuestoElement.HasChildNodes)
                                        {
                                            impuestosInfo.Traslados = new List<CLS_Traslado>();
                                            foreach (XmlNode traslados in ((XmlElement)impuestoElement).GetElementsByTagName("pago10:Traslado"))
                                            {
                                                // When Impuestos has no children, both lists stay
                                                // unassigned.
                                                if (traslados.Name != "pago10:Traslado") continue;

                                                var trasladoInfo = new CLS_TrasladoSATInfo();
                                                foreach (XmlAttribute trasladoAttribute in traslados.Attributes)
                                                {
                                                    var attName = trasladoAttribute.Name.ToLower();
                                                    switch (attName)
                                                    {
                                                        case "impuesto":
                                                            switch (trasladoAttribute.Value.ToString())
                                                            {
                                                                case "001":
                                                                    trasladoInfo.Impuesto = "ISR";
                                                                    break;
                                                                case "002":
                                                                    trasladoInfo.Impuesto = "IVA";
                                                                    break;
                                                                case "003":
                                                                    trasladoInfo.Impuesto = "IEPS";
                                                                    break;
                                                            }
                                                            break;
                                                        case "importe":
                                                            trasladoInfo.Importe = trasladoAttribute.Value;
                                                            break;
                                                        case "tipofactor":
                                                            trasladoInfo.TipoFactor = trasladoAttribute.Value;
                                                            break;
                                                        case "tasaocuota":
                                                            trasladoInfo.TasaOCuota = trasladoAttribute.Value;
                                                            break;
                                                    }
                                                }
                                                impuestosInfo.Traslados.Add(trasladoInfo);
                                            }

                                        }

                                        // Both lists get the same tax block object, after its
                                        // retention and transfer lists are filled.
                                        PagoInfo.Impuestos.Add(impuestosInfo);
                                        ImpuestosPago.Add(impuestosInfo);
                                    }

                                    Pagos.Add(PagoInfo);

                                }
                            }
                        }


                    }
                }


                // The second pass over the complements handles foreign trade exactly as the 3.2
                // method does. It runs after the payment pass, so a document carrying both
                // complements fills Pagos and ComercioExteriorList.
                ComercioExteriorList = new List<CLS_ComercioExteriorSATInfo>();

                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        foreach (XmlElement any in comprobante.Complemento.Any)
                        {
                            // The same exact-prefix match on "cce11:ComercioExterior" as in 3.2. A
                            // complement written with another prefix is not read.
                            if (any.Name == "cce11:ComercioExterior")
                            {
                                ComercioExteriorMercancia = new List<CLS_MercanciaSATInfo>();
                                
                                ComercioExterior = new CLS_ComercioExteriorSATInfo();

                                foreach (XmlAttribute atributo in any.Attributes)
                                {
                                    var attName = atributo.Name.ToLower();
                                    switch (attName)
                                    {
                                        
                                        // The same attribute handling as 3.2: names compared in
                                        // lower case, numbers converted with the current culture,
                                        // and unknown attributes dropped.
                                        case "certificadoorigen":
                                            ComercioExterior.CertificadoOrigen = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "clavedepedimento":
                                            ComercioExterior.ClaveDePedimento =  atributo.Value;
                                            break;
                                        case "incoterm":
                                            ComercioExterior.Incoterm =  atributo.Value;
                                            break;
                                        case "motivotraslado":
                                            ComercioExterior.MotivoTraslado = atributo.Value;
                                            break;
                                        case "numcertificadoorigen":
                                            ComercioExterior.NumCertificadoOrigen = atributo.Value;
                                            break;
                                        case "numeroexportadorconfiable":
                                            ComercioExterior.NumeroExportadorConfiable = atributo.Value;
                                             break;
                                        case "subdivision":
                                            ComercioExterior.Subdivision = Convert.ToInt32(atributo.Value);
                                             break;
                                        case "tipocambiousd":
                                            ComercioExterior.TipoCambioUSD = Convert.ToDecimal(atributo.Value);
                                             break;
                                        case "tipooperacion":
                                            ComercioExterior.TipoOperacion = atributo.Value;
                                             break;
                                        case "totalusd":
                                            ComercioExterior.TotalUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "version":
                                            ComercioExterior.Version =  atributo.Value;
                                            break;
                                        case "observaciones":
                                            ComercioExterior.Observaciones =  atributo.Value;
                                            break;
                                    }
                                }

                                //Emisor
                                foreach (XmlNode emisorElement in any.GetElementsByTagName("cce11:Emisor"))
                                {
                                    var emisorInfo = new CLS_EmisorSATInfo();

                                    foreach (XmlAttribute emisorAttribute in emisorElement.Attributes)
                                    {
                                        var attName = emisorAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                emisorInfo.Curp = emisorAttribute.Value;
                                                break;
                                        }
                                    }

                                    // As in 3.2, the emisor is attached once its address is read.
                                    foreach (XmlNode emisorChildNode in emisorElement.ChildNodes)
                                    {
                                        if (emisorChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioEmisorAttribute in emisorChildNode.Attributes)
                                            {
                                                var attName = domicilioEmisorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        emisorInfo.Domicilio.Calle = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        emisorInfo.Domicilio.NumeroExterior = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        emisorInfo.Domicilio.NumeroInterior = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        emisorInfo.Domicilio.Colonia = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        emisorInfo.Domicilio.Localidad = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        emisorInfo.Domicilio.Referencia = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        emisorInfo.Domicilio.Municipio = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        emisorInfo.Domicilio.Estado = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        emisorInfo.Domicilio.Pais = domicilioEmisorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        emisorInfo.Domicilio.CodigoPostal = domicilioEmisorAttribute.Value;
                                                        break;
                                                }

                                                if (emisorInfo != null)
                                                {
                                                    ComercioExterior.Emisor = emisorInfo;
                                                }

                                            }
                                        }
                                    }
                                    // The last Emisor element wins, with or without an address.
                                    ComercioExterior.Emisor = emisorInfo;
                                }

                                //Propietario
                                foreach (XmlNode propietarioElement in any.GetElementsByTagName("cce11:Propietario"))
                                {
                                    var propietarioInfo = new CLS_PropietarioSATInfo();

                                    foreach (XmlAttribute propietarioAttribute in propietarioElement.Attributes)
                                    {
                                        var attName = propietarioAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "numregidtrib":
                                                propietarioInfo.NumRegIdTrib = propietarioAttribute.Value;
                                                break;
                                            case "residenciafiscal":
                                                propietarioInfo.ResidenciaFiscal = propietarioAttribute.Value;
                                                break;
                                        }
                                    }
                                    // The last Propietario element found is kept.
                                    ComercioExterior.Propietario = propietarioInfo;
                                }

                                //Receptor
                                foreach (XmlNode receptorElement in any.GetElementsByTagName("cce11:Receptor"))
                                {
                                    var receptorInfo = new CLS_ReceptorSATInfo();

                                    foreach (XmlAttribute receptorAttribute in receptorElement.Attributes)
                                    {
                                        var attName = receptorAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                receptorInfo.Curp = receptorAttribute.Value;
                                                break;
                                            case "numregidtrib":
                                                receptorInfo.NumRegIdTrib = receptorAttribute.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode receptorChildNode in receptorElement.ChildNodes)
                                    {
                                        if (receptorChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioReceptorAttribute in receptorChildNode.Attributes)
                                            {
                                                var attName = domicilioReceptorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        receptorInfo.Domicilio.Calle = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        receptorInfo.Domicilio.NumeroExterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        receptorInfo.Domicilio.NumeroInterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        receptorInfo.Domicilio.Colonia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        receptorInfo.Domicilio.Localidad = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        receptorInfo.Domicilio.Referencia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        receptorInfo.Domicilio.Municipio = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        receptorInfo.Domicilio.Estado = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        receptorInfo.Domicilio.Pais = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        receptorInfo.Domicilio.CodigoPostal = domicilioReceptorAttribute.Value;
                                                        break;
                                                }

                                                if (receptorInfo != null)
                                                {
                                                    ComercioExterior.Receptor = receptorInfo;
                                                }
                                            }
                                        }
                                    }
                                    // The receptor is attached after its address loop, even
                                    // without an address.
                                    ComercioExterior.Receptor = receptorInfo;
                                }

                                //Destinatario
                                foreach (XmlNode destinatarioElement in any.GetElementsByTagName("cce11:Destinatario"))
                                {
                                    var destinatarioInfo = new CLS_DestinatarioSATInfo();

                                    foreach (XmlAttribute destinatarioAttribute in destinatarioElement.Attributes)
                                    {
                                        var attName = destinatarioAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "curp":
                                                destinatarioInfo.Curp = destinatarioAttribute.Value;
                                                break;
                                            case "numregidtrib":
                                                destinatarioInfo.NumRegIdTrib = destinatarioAttribute.Value;
                                                break;
                                            case "rfc":
                                                destinatarioInfo.Rfc = destinatarioAttribute.Value;
                                                break;
                                            case "nombre":
                                                destinatarioInfo.Nombre = destinatarioAttribute.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode destinatarioChildNode in destinatarioElement.ChildNodes)
                                    {
                                        if (destinatarioChildNode.Name == "cce11:Domicilio")
                                        {
                                            foreach (XmlAttribute domicilioReceptorAttribute in destinatarioChildNode.Attributes)
                                            {
                                                var attName = domicilioReceptorAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "calle":
                                                        destinatarioInfo.Domicilio.Calle = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numeroexterior":
                                                        destinatarioInfo.Domicilio.NumeroExterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "numerointerior":
                                                        destinatarioInfo.Domicilio.NumeroInterior = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "colonia":
                                                        destinatarioInfo.Domicilio.Colonia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "localidad":
                                                        destinatarioInfo.Domicilio.Localidad = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "referencia":
                                                        destinatarioInfo.Domicilio.Referencia = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "municipio":
                                                        destinatarioInfo.Domicilio.Municipio = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "estado":
                                                        destinatarioInfo.Domicilio.Estado = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "pais":
                                                        destinatarioInfo.Domicilio.Pais = domicilioReceptorAttribute.Value;
                                                        break;
                                                    case "codigopostal":
                                                        destinatarioInfo.Domicilio.CodigoPostal = domicilioReceptorAttribute.Value;
                                                        break;
                                                }

                                                if (destinatarioInfo != null)
                                                {
                                                    ComercioExterior.Destinatario = destinatarioInfo;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Mercancia
                                foreach (XmlNode mercanciaElement in any.GetElementsByTagName("cce11:Mercancia"))
                                {
                                    var mercanciaInfo = new CLS_MercanciaSATInfo();

                                    foreach (XmlAttribute mercanciaAttribute in mercanciaElement.Attributes)
                                    {
                                        var attName = mercanciaAttribute.Name.ToLower();
                                        switch (attName)
                                        {
                                            case "noidentificacion":
                                                mercanciaInfo.NoIdentificacion = mercanciaAttribute.Value;
                                                break;
                                            case "fraccionarancelaria":
                                                mercanciaInfo.FraccionArancelaria = mercanciaAttribute.Value;
                                                break;
                                            case "cantidadaduana":
                                                mercanciaInfo.CantidadAduana = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                            case "unidadaduana":
                                                mercanciaInfo.UnidadAduana = mercanciaAttribute.Value;
                                                break;
                                            case "valorunitarioaduana":
                                                mercanciaInfo.ValorUnitarioAduana = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                            case "valordolares":
                                                mercanciaInfo.ValorDolares = Convert.ToDecimal(mercanciaAttribute.Value);
                                                break;
                                        }
                                    }

                                    foreach (XmlNode mercanciaChildNode in mercanciaElement.ChildNodes)
                                    {
                                        if (mercanciaChildNode.Name == "cce11:DescripcionesEspecificas")
                                        {
                                            var descripcionEspecificaInfo = new CLS_DescipcionEspecificaSATInfo();

                                            foreach (XmlAttribute descripcionEspecificaAttribute in mercanciaChildNode.Attributes)
                                            {
                                                var attName = descripcionEspecificaAttribute.Name.ToLower();
                                                switch (attName)
                                                {
                                                    case "marca":
                                                        descripcionEspecificaInfo.Marca = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "modelo":
                                                        descripcionEspecificaInfo.Modelo = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "submodelo":
                                                        descripcionEspecificaInfo.SubModelo = descripcionEspecificaAttribute.Value;
                                                        break;
                                                    case "numeroserie":
                                                        descripcionEspecificaInfo.NumeroSerie = descripcionEspecificaAttribute.Value;
                                                        break;
                                                }
                                            }

                                            mercanciaInfo.DescripcionesEspecificas.Add(descripcionEspecificaInfo);

                                        }
                                    }

                                    // Goods and their specific descriptions are appended in
                                    // document order.
                                    ComercioExterior.Mercancias.Add(mercanciaInfo);
                                }

                                // The complement object was created at the start of this branch,
                                // so every cce11 element adds exactly one entry.
                                if (ComercioExterior != null)
                                {
                                    ComercioExteriorList.Add(ComercioExterior);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the error text with date and time, although the finally block then sets
                // both dates to today's date.
                BitacoraInfo.Message = ex.Message;
                BitacoraInfo.FechaDeEvento = DateTime.Now;
                BitacoraInfo.FechaImportacion = DateTime.Now;
                // Rethrows as a plain Exception with only the message, as the 3.2 method does.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The log is completed whether or not parsing succeeded, with the same file name,
                // date, origin and user rules as the 3.2 method.
                BitacoraInfo.FileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.FechaImportacion = DateTime.Now.Date;
                BitacoraInfo.XML = string.IsNullOrEmpty(gMaestraInfo.XML) ? "No se reconoce como archivo válido" : gMaestraInfo.XML;
                BitacoraInfo.FullFileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen;
                BitacoraInfo.FechaDeEvento = DateTime.Now.Date;
                BitacoraInfo.Usuario = IsWebImporting ? "Desconocido" : gUsuario.Login;
                BitacoraInfo.Evento = IsWebImporting ? "Importación Web" : "Importación";

            }

            return gMaestraInfo;
        }

        /// <summary>
        /// Adds local ISN retentions from the implocal complement of a 3.3 document to the static
        /// ImpuestosRetenidos list. It must be called after GetXMLInfo3_3 has created that list for
        /// the same document. Calling it twice adds the same retentions twice, because nothing here
        /// clears or deduplicates the list.
        /// </summary>
        public void SetRetencionesLocales33(LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            try 
            { 
                // Complemento.Any is iterated without a null check, so a document without
                // complement elements fails here. The failure is wrapped by the catch below.
                foreach (XmlElement any in Comprobante.Complemento.Any)
                {
                    if (any.Name == "implocal:ImpuestosLocales")
                    {
                        // Only the first RetencionesLocales element of each ImpuestosLocales block
                        // is read, because only Item(0) is loaded. Further retention elements in
                        // the same block are skipped.
                        if (any.GetElementsByTagName("implocal:RetencionesLocales").Count > 0)
                        {
                            var impuesto = any.GetElementsByTagName("implocal:RetencionesLocales").Item(0);
                            // Loads the element's outer XML as a fragment so a DataSet can turn
                            // its attributes into table columns. This lets the ImpLocRetenido and
                            // Importe attributes be read by name from a DataRow.
                            XmlTextReader rdXML = new XmlTextReader(impuesto.OuterXml, XmlNodeType.Element, null);
                            DataSet ds = new DataSet();
                            ds.ReadXml(rdXML);
                            // The first inferred table is used. If the fragment produced no table,
                            // indexing fails and the catch wraps the error.
                            DataTable dt = ds.Tables[0];

                            foreach (DataRow row in dt.Rows)
                            {
                                string impLocRetenido = row["ImpLocRetenido"].ToString();
                                // Only rows whose ImpLocRetenido is exactly "ISN" are stored, and
                                // the match is case-sensitive. Example: ISN with Importe "250.00"
                                // adds an ISN retention of 250. Any other local tax is ignored.
                                switch (impLocRetenido)
                                {
                                    case "ISN":
                                        var impuestoInfo = new CLS_ImpuestosRetencionesInfo();
                                        impuestoInfo.Id = 0;
                                        impuestoInfo.IdComprobante = 0;
                                        impuestoInfo.impuesto = "ISN";
                                        // The amount is converted to float with the current
                                        // culture, like the other retention amounts in this class.
                                        impuestoInfo.importe = Convert.ToSingle(row["Importe"]);
                                        ImpuestosRetenidos.Add(impuestoInfo);
                                        break;
                                    default:
                                        break;
                                }
                            }                    
                            
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The wrapper's message holds the full text of the inner exception, including its
                // type and stack trace, behind the method label.
                throw new Exception(string.Format("GetRetencionesLocales33: {0}",ex));
            }
        }

        /// <summary>
        /// Each getter returns the static list itself, not a copy. Changes a caller makes are
        /// visible to every instance, and the next parse replaces the list these getters hand out.
        /// </summary>
        public List<CLS_ImpuestosTrasladosInfo> GetImpuestosTrasladados()
        {
            return ImpuestosTrasladados;
        }

        public List<CLS_ImpuestosRetencionesInfo> GetImpuestosRetenidos()
        {
            return ImpuestosRetenidos;
        }

        /// <summary>
        /// After a 3.2 parse this returns an empty list, because that method only resets Pagos.
        /// </summary>
        public List<CLS_PagoSATInfo> GetPagos()
        {
            return Pagos;
        }

        /// <summary>
        /// Reflects only the last Pago of the last payment complement, and after a parse without a
        /// payment complement it returns the list an earlier parse left.
        /// </summary>
        public List<CLS_DoctoRelacionadoSATInfo> GetDoctosRelacionados()
        {
            return DoctosRelacionados;
        }

        public List<CLS_ImpuestosSATInfo> GetImpuestosPago()
        {
            return ImpuestosPago;
        }

        /// <summary>
        /// Returns RetencionesPago as it stands. The parse methods here store payment retentions
        /// inside GetImpuestosPago's entries instead.
        /// </summary>
        public List<CLS_RetencionSATInfo> GetRetencionesPago()
        {
            return RetencionesPago;
        }

        public List<CLS_TrasladoSATInfo> GetTrasladosPago()
        {
            return TrasladosPago;
        }

        public List<CLS_gCFDIRelacionado_SATInfo> GetCFDIRelacionados()
        {
            return gCFDIRelacionados;
        }

        /// <summary>
        /// Holds one entry per foreign trade element of the last parsed document, and is empty when
        /// that document had none.
        /// </summary>
        public List<CLS_ComercioExteriorSATInfo> GetComercioExteriorList()
        {
            return ComercioExteriorList;
        }
        
    }
}
