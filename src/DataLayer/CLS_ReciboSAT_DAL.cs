/*
 * Turns parsed CFDI payroll data (the Nomina 1.2 and 1.1 complements plus their cfdv3_2
 * Comprobante) into one-row DataTables, and links stored receipts to their comprobante headers. It
 * extends the base receipt DAL and points it at the "gRecibosSAT" book with its own field-name
 * set. Both Fill methods write into the same column layout from CreateStructTableRecibo. Both also
 * build the same ClaveNominaSAT key. ActualizarComprobanteIdXUUID later uses that key, together
 * with the UUID, to stamp the matching header's NUM_DOC and book id onto receipt rows. It also
 * copies the key onto the master table.
 */
using System;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using Entity = LORVAVEX.MINETRA.Satelites.Facturak.Entity;

using EntityReport = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using EntityFactura = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects;

using CFDLib.Entities;
using CFDLib.Entities.Complementos.Nomina12;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Inherits its receipt operations from CLS_ReciboDAL. It overrides only the book name and the
    /// field-name set, so inherited operations work against the gRecibosSAT book and its
    /// SAT-suffixed columns.
    /// </summary>
    public class CLS_ReciboSAT_DAL : LORVAVEX.MINETRA.Satelites.Facturak.Data.CLS_ReciboDAL
    {
        /// <summary>
        /// ActualizarComprobanteIdXUUID resolves this book name into the physical receipt header
        /// table through CLS_MAESTRA.GetHeaderTableName.
        /// </summary>
        public override string BookName
        {
            get
            {
                return "gRecibosSAT";
            }
        }

        /// <summary>
        /// Returns the same CLS_RecbioSATFieldNames instance on every call, typed as the base
        /// FieldNames so inherited code can use it unchanged.
        /// </summary>
        public override Entity.CLS_ReciboInfo.FieldNames FieldName
        {
            get
            {
                return _FieldNames;
            }
        }

        /// <summary>
        /// Created once per DAL instance and shared by every read of FieldName.
        /// </summary>
        private EntityReport.CLS_RecbioSATFieldNames _FieldNames = new EntityReport.CLS_RecbioSATFieldNames();

        /// <summary>
        /// Stays empty until ActualizarComprobanteIdXUUID resolves it, and is overwritten on each
        /// call of that method.
        /// </summary>
        private string HeaderTableName = string.Empty;

        /// <summary>
        /// The global connection string replaces the inherited one only when it is non-empty;
        /// otherwise ConnectionString keeps whatever value the base class set.
        /// </summary>
        public CLS_ReciboSAT_DAL()
        {
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input returns null, and string.Format renders that as
        /// nothing, so the literal becomes ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Resolves three table names and one book id through CLS_MAESTRA on the current
        /// connection. It then sends two UPDATE statements to the database in a single batch.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(string claveNomina, string uuid)
        {
            CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA eData = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            this.HeaderTableName = eData.GetHeaderTableName(this.BookName);

            // Master table whose rows are matched by UUIDSAT in the second UPDATE.
            string _AyB_TablaName = eData.GetHeaderTableName("gMaestraSAT");

            // The header table of the comprobante book, and its book id, are written together into
            // each receipt row. Together they identify which book and which document the receipt
            // points to.
            string TablaEnc = eData.GetHeaderTableName("gComprobanteSATENC");
            int nBookId = eData.GetBookIdbyTableName(TablaEnc);

            // Only these two caller-supplied values are escaped; the table names and the integer
            // book id come from CLS_MAESTRA lookups.
            string safeClaveNomina = EscapeSql(claveNomina);
            string safeUuid = EscapeSql(uuid);

            // Affects every receipt row with NUM_DOC > 0 whose CLAVENOMINASAT equals the key. It
            // sets the book id and the NUM_DOC of one header row with the same UUIDSAT and NUM_DOC
            // > 0. When no header row matches, the subquery yields NULL, so COMPROBANTEIDSAT is
            // set to NULL while the book id is still written.
            string _sql = string.Format("UPDATE {0} SET {0}.COMPROBANTEBOOKIDSAT={2}, {0}.COMPROBANTEIDSAT=(SELECT TOP 1 {1}.NUM_DOC FROM {1} WHERE {1}.UUIDSAT='{4}' AND {1}.NUM_DOC > 0) WHERE {0}.NUM_DOC > 0 AND {0}.CLAVENOMINASAT='{3}';", this.HeaderTableName, TablaEnc, nBookId, safeClaveNomina, safeUuid);

            // Writes the same payroll key onto every master-table row carrying this UUID. It is
            // appended after a newline so both statements go out in one command.
            _sql += "\n" + string.Format("UPDATE {0} SET ClaveNominaSAT='{1}' WHERE UUIDSAT='{2}' ;", _AyB_TablaName, safeClaveNomina, safeUuid);
            // Both UPDATEs run in one ExecuteNonQuery call.
            SqlHelper.ExecuteNonQuery(_sql, this.ConnectionString);

        }

        /// <summary>
        /// Builds a single-row table for a Nomina 1.2 receipt. Optional nested parts (Emisor,
        /// EntidadSNCF, Receptor) fall back to empty strings or zero, so every column they feed has
        /// a value. The Comprobante, its Receptor, its Domicilio and at least one Concepto must be
        /// present, because they are read without null checks.
        /// </summary>
        public System.Data.DataTable FillRecibo12SAT(CFDLib.Entities.Complementos.Nomina12.NominaEntity Nomina, LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante Comprobante, string UUID)
        {
            System.Data.DataTable table = CreateStructTableRecibo();

            System.Data.DataRow row = table.NewRow();

            row["VersionSAT"] = Nomina.Version;
            row["TipoNominaSAT"] = Nomina.TipoNomina;
            // Any date before 1753, including an unset DateTime whose year is 1, is replaced with
            // 1754-01-01. This keeps the value inside the range that the SQL Server datetime type
            // accepts.
            row["FechaPagoSAT"] = Nomina.FechaPago.Year < 1753 ? new DateTime(1754, 1, 1) : Nomina.FechaPago;
            row["FechaInicialPagoSAT"] = Nomina.FechaInicialPago.Year < 1753 ? new DateTime(1754, 1, 1) : Nomina.FechaInicialPago;
            row["FechaFinalPagoSAT"] = Nomina.FechaFinalPago.Year < 1753 ? new DateTime(1754, 1, 1) : Nomina.FechaFinalPago;
            row["NumDiasPagadosSAT"] = Nomina.NumDiasPagados;
            if (Nomina.Emisor != null)
            {
                row["EmisorCurpSAT"] = string.IsNullOrEmpty(Nomina.Emisor.Curp) ? string.Empty : Nomina.Emisor.Curp;
                row["RegistroPatronalSAT"] = string.IsNullOrEmpty(Nomina.Emisor.RegistroPatronal) ? string.Empty : Nomina.Emisor.RegistroPatronal;
                row["RfcPatronOrigenSAT"] = string.IsNullOrEmpty(Nomina.Emisor.RfcPatronOrigen) ? string.Empty : Nomina.Emisor.RfcPatronOrigen;
                // EntidadSNCF is optional even when Emisor is present; without it, the origin is
                // empty and the own-resource amount is 0.
                if (Nomina.Emisor.EntidadSNCF != null)
                {
                    row["OrigenRecursoSAT"] = string.IsNullOrEmpty(Nomina.Emisor.EntidadSNCF.OrigenRecurso) ? string.Empty : Nomina.Emisor.EntidadSNCF.OrigenRecurso;
                    row["MontoRecursoPropioSAT"] = Nomina.Emisor.EntidadSNCF.MontoRecursoPropio ;

                }else
                {
                    row["OrigenRecursoSAT"] = string.Empty;
                    row["MontoRecursoPropioSAT"] = 0;
                }
            }else
            {
                row["EmisorCurpSAT"] = string.Empty;
                row["RegistroPatronalSAT"] = string.Empty;
                row["RfcPatronOrigenSAT"] = string.Empty;
                row["OrigenRecursoSAT"] = string.Empty;
                row["MontoRecursoPropioSAT"] = 0;
            }
            if (Nomina.Receptor != null)
            {
                row["CURPSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Curp) ? string.Empty : Nomina.Receptor.Curp;
                row["NumSeguridadSocialSAT"] = string.IsNullOrEmpty(Nomina.Receptor.NumSeguridadSocial) ? string.Empty : Nomina.Receptor.NumSeguridadSocial;
                // Only the unset year-1 value is replaced here. Any other date, even one before
                // 1753, is stored unchanged.
                row["FechaInicioRelLaboralSAT"] = Nomina.Receptor.FechaInicioRelLaboral.Year == 1 ? new DateTime(1754, 1, 1) : Nomina.Receptor.FechaInicioRelLaboral;
                row["AntiguedadSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Antigüedad) ? string.Empty : Nomina.Receptor.Antigüedad;
                row["TipoContratoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.TipoContrato) ? string.Empty : Nomina.Receptor.TipoContrato;
                row["SindicalizadoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Sindicalizado) ? string.Empty : Nomina.Receptor.Sindicalizado;
                row["TipoJornadaSAT"] = string.IsNullOrEmpty(Nomina.Receptor.TipoJornada) ? string.Empty : Nomina.Receptor.TipoJornada;
                row["TipoRegimenSAT"] = string.IsNullOrEmpty(Nomina.Receptor.TipoRegimen) ? string.Empty : Nomina.Receptor.TipoRegimen;
                row["NumEmpleadoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.NumEmpleado) ? string.Empty : Nomina.Receptor.NumEmpleado;
                row["DepartamentoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Departamento) ? string.Empty : Nomina.Receptor.Departamento;
                row["PuestoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Puesto) ? string.Empty : Nomina.Receptor.Puesto;
                row["RiesgoPuestoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.RiesgoPuesto) ? string.Empty : Nomina.Receptor.RiesgoPuesto;
                row["PeriodicidadPagoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.PeriodicidadPago) ? string.Empty : Nomina.Receptor.PeriodicidadPago;
                row["BancoSAT"] = string.IsNullOrEmpty(Nomina.Receptor.Banco) ? string.Empty : Nomina.Receptor.Banco;
                row["CuentaBancariaSAT"] = string.IsNullOrEmpty(Nomina.Receptor.CuentaBancaria) ? string.Empty : Nomina.Receptor.CuentaBancaria;
                row["SalarioBaseCotAporSAT"] = Nomina.Receptor.SalarioBaseCotApor;
                row["SalarioDiarioIntegradoSAT"] = Nomina.Receptor.SalarioDiarioIntegrado;
                row["ClaveEntFedSAT"] = string.IsNullOrEmpty(Nomina.Receptor.ClaveEntFed) ? string.Empty : Nomina.Receptor.ClaveEntFed;
                // The subcontracting columns are always empty or 0 in this path, even when a
                // Receptor is present.
                row["SubRFCLaboraSAT"] = string.Empty;
                row["SubPorcentajeTiempoSAT"] = 0;
            }else
            {
                row["CURPSAT"] = string.Empty;
                row["NumSeguridadSocialSAT"] = string.Empty;
                row["FechaInicioRelLaboralSAT"] = new DateTime(1754, 1, 1);
                row["AntiguedadSAT"] = string.Empty;
                row["TipoContratoSAT"] = string.Empty;
                row["SindicalizadoSAT"] = string.Empty;
                row["TipoJornadaSAT"] = string.Empty;
                row["TipoRegimenSAT"] = string.Empty;
                row["NumEmpleadoSAT"] = string.Empty;
                row["DepartamentoSAT"] = string.Empty;
                row["PuestoSAT"] = string.Empty;
                row["RiesgoPuestoSAT"] = string.Empty;
                row["PeriodicidadPagoSAT"] = string.Empty;
                row["BancoSAT"] = string.Empty;
                row["CuentaBancariaSAT"] = string.Empty;
                row["SalarioBaseCotAporSAT"] = 0;
                row["SalarioDiarioIntegradoSAT"] = 0;
                row["ClaveEntFedSAT"] = string.Empty;
                row["SubRFCLaboraSAT"] = string.Empty;
                row["SubPorcentajeTiempoSAT"] = 0;
                row["SalarioDiarioIntegradoSAT"] = 0;
                row["ClaveEntFedSAT"] = string.Empty;
            }

            // Series and folio are joined without a separator; for example, serie "A" and folio
            // "123" give "A123".
            row["Series_FoliosSAT"] = Comprobante.serie + Comprobante.folio;
            row["FolioSAT"] = Comprobante.folio;
            row["SerieSAT"] = Comprobante.serie;
            // The branch is always 1 for imported receipts.
            row["SucursalSAT"] = 1;
            row["MonedaSAT"] = Comprobante.Moneda;
            // An empty or null TipoCambio becomes 0. Anything else goes through Convert.ToDecimal
            // with the current culture; "17.50" gives 17.50, and non-numeric text throws
            // FormatException.
            row["TipodeCambioSAT"] = string.IsNullOrEmpty(Comprobante.TipoCambio) ? 0 : Convert.ToDecimal(Comprobante.TipoCambio);
            row["NoControlSAT"] = string.Empty;
            row["MetodoPagoSAT"] = Comprobante.metodoDePago;
            row["CondicionesDePagoSAT"] = Comprobante.condicionesDePago;
            row["FormaPagoSAT"] = Comprobante.formaDePago;
            row["RFCSAT"] = Comprobante.Receptor.rfc;
            row["RazonSocialSAT"] = Comprobante.Receptor.nombre;
            row["CalleSAT"] = Comprobante.Receptor.Domicilio.calle;
            row["NoExteriorSAT"] = Comprobante.Receptor.Domicilio.noExterior;
            row["NoInteriorSAT"] = Comprobante.Receptor.Domicilio.noInterior;
            row["ReferenciaSAT"] = Comprobante.Receptor.Domicilio.referencia;
            row["ColoniaSAT"] = Comprobante.Receptor.Domicilio.colonia;
            row["LocalidadSAT"] = Comprobante.Receptor.Domicilio.localidad;
            row["MunicipioSAT"] = Comprobante.Receptor.Domicilio.municipio;
            row["EstadoSAT"] = Comprobante.Receptor.Domicilio.estado;
            row["PaisSAT"] = Comprobante.Receptor.Domicilio.pais;
            row["CodigoPostalSAT"] = Comprobante.Receptor.Domicilio.codigoPostal;
            row["EmailSAT"] = string.Empty;
            // subTotal and total must be parseable numbers; otherwise Convert.ToDecimal throws and
            // no table is returned.
            row["SubtotalSAT"] = Convert.ToDecimal(Comprobante.subTotal);
            row["IVAImporteSAT"] = 0;
            row["ErrorMessageSAT"] = "Importado OK";
            row["TotalSAT"] = Convert.ToDecimal(Comprobante.total);
            // Only the first concept's description is kept. An empty Conceptos array throws
            // IndexOutOfRangeException here and on the key line below.
            row["ConceptoPagoSAT"] = Comprobante.Conceptos[0].descripcion;

            // The key joins the receiver RFC, the employee number, both period dates as yyyyMMdd,
            // the UUID without dashes, and the first concept description without spaces. For
            // example, "R", "7", two dates, "ab-cd" and "Pago nomina" give
            // R7<date><date>abcdPagonomina. It reads NumEmpleadoSAT from the row, so it must stay
            // after the Receptor block that sets that column.
            row["ClaveNominaSAT"] = string.Format("{0}{1}{2}{3}{4}{5}", Comprobante.Receptor.rfc, row["NumEmpleadoSAT"], Nomina.FechaInicialPago.ToString("yyyyMMdd"), Nomina.FechaFinalPago.ToString("yyyyMMdd"), UUID.Replace("-", ""), Comprobante.Conceptos[0].descripcion.Replace(" ", ""));

            // Overtime and incapacity columns are always written as "0" because this method does
            // not read those parts of the complement.
            row["DiasHorasExtraSAT"] = "0";
            row["HorasExtraSAT"] = "0";
            row["ImportePagadoHorasExtraSAT"] = "0";
            row["TipoHorasExtraSAT"] = "0";

            row["DescuentoIncapacidadSAT"] = "0";
            row["DiasIncapacidadSAT"] = "0";
            row["TipoIncapacidadSAT"] = "0";

            // The returned table always holds exactly this one row.
            table.Rows.Add(row);

            return table;
        }

        /// <summary>
        /// Builds the same one-row layout from a Nomina 1.1 entity, whose fields sit directly on
        /// the object. It has no null fallbacks. VersionSAT, TipoNominaSAT, the Emisor and SNCF
        /// columns, CuentaBancariaSAT, ClaveEntFedSAT and SubRFCLaboraSAT are never set and stay
        /// DBNull. CLABESAT is filled only in this path.
        /// </summary>
        public System.Data.DataTable FillRecibo11SAT(CFDLib.Entities.NominaEntity Nomina11, LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2.Comprobante Comprobante,
                                                    string UUID)
        {
            System.Data.DataTable table = CreateStructTableRecibo();

            System.Data.DataRow row = table.NewRow();

            // The fallback date here is noon on 1754-01-01, whereas the 1.2 path uses midnight, so
            // the two versions store different placeholder times.
            System.DateTime dtMinValue = new System.DateTime(1754, 1, 1, 12, 0, 0);

            row["Series_FoliosSAT"] = Comprobante.serie + Comprobante.folio;
            row["FolioSAT"] = Comprobante.folio;
            row["SerieSAT"] = Comprobante.serie;
            row["SucursalSAT"] = 1;
            row["MonedaSAT"] = Comprobante.Moneda;
            // Only a null TipoCambio maps to 0. An empty string goes on to Convert.ToDecimal,
            // which throws FormatException.
            row["TipodeCambioSAT"] = Comprobante.TipoCambio == null ? 0 : Convert.ToDecimal(Comprobante.TipoCambio);
            row["NoControlSAT"] = string.Empty;
            row["MetodoPagoSAT"] = Comprobante.metodoDePago;
            row["CondicionesDePagoSAT"] = Comprobante.condicionesDePago;
            row["FormaPagoSAT"] = Comprobante.formaDePago;
            row["RFCSAT"] = Comprobante.Receptor.rfc;
            row["RazonSocialSAT"] = Comprobante.Receptor.nombre;
            row["CalleSAT"] = Comprobante.Receptor.Domicilio.calle;
            row["NoExteriorSAT"] = Comprobante.Receptor.Domicilio.noExterior;
            row["NoInteriorSAT"] = Comprobante.Receptor.Domicilio.noInterior;
            row["ReferenciaSAT"] = Comprobante.Receptor.Domicilio.referencia;
            row["ColoniaSAT"] = Comprobante.Receptor.Domicilio.colonia;
            row["LocalidadSAT"] = Comprobante.Receptor.Domicilio.localidad;
            row["MunicipioSAT"] = Comprobante.Receptor.Domicilio.municipio;
            row["EstadoSAT"] = Comprobante.Receptor.Domicilio.estado;
            row["PaisSAT"] = Comprobante.Receptor.Domicilio.pais;
            row["CodigoPostalSAT"] = Comprobante.Receptor.Domicilio.codigoPostal;
            row["EmailSAT"] = string.Empty;
            row["SubtotalSAT"] = Convert.ToDecimal(Comprobante.subTotal);
            row["ErrorMessageSAT"] = "Importado OK";
            row["TotalSAT"] = Convert.ToDecimal(Comprobante.total);
            row["ConceptoPagoSAT"] = Comprobante.Conceptos[0].descripcion;

            row["RegistroPatronalSAT"] = Nomina11.RegistroPatronal;
            row["NumEmpleadoSAT"] = Nomina11.NumEmpleado;
            row["CURPSAT"] = Nomina11.Curp;
            row["TipoRegimenSAT"] = Nomina11.TipoRegimen;
            row["NumSeguridadSocialSAT"] = Nomina11.NumSeguridadSocial;
            // Dates before 1753, including an unset DateTime, are replaced with dtMinValue; this
            // includes FechaInicioRelLaboral below, unlike the 1.2 path.
            row["FechaPagoSAT"] = Nomina11.FechaPago.Year < 1753 ? dtMinValue : Nomina11.FechaPago;
            row["FechaInicialPagoSAT"] = Nomina11.FechaInicialPago.Year < 1753 ? dtMinValue : Nomina11.FechaInicialPago;
            row["FechaFinalPagoSAT"] = Nomina11.FechaFinalPago.Year < 1753 ? dtMinValue : Nomina11.FechaFinalPago;
            row["NumDiasPagadosSAT"] = Nomina11.NumDiasPagados;
            row["DepartamentoSAT"] = Nomina11.Departamento;
            row["CLABESAT"] = Nomina11.Clabe;
            row["BancoSAT"] = Nomina11.Banco;
            row["FechaInicioRelLaboralSAT"] = Nomina11.FechaInicioRelLaboral.Year < 1753 ? dtMinValue : Nomina11.FechaInicioRelLaboral;
            row["AntiguedadSAT"] = Nomina11.Antiguedad;
            row["PuestoSAT"] = Nomina11.Puesto;
            row["TipoContratoSAT"] = Nomina11.TipoContrato;
            row["TipoJornadaSAT"] = Nomina11.TipoJornada;
            row["PeriodicidadPagoSAT"] = Nomina11.PeriodicidadPago;
            // The key is built with the same recipe as in the 1.2 path. Here the employee number
            // is taken from Nomina11 rather than read back from the row.
            row["ClaveNominaSAT"] = string.Format("{0}{1}{2}{3}{4}{5}", Comprobante.Receptor.rfc, Nomina11.NumEmpleado, Nomina11.FechaInicialPago.ToString("yyyyMMdd"), Nomina11.FechaFinalPago.ToString("yyyyMMdd"), UUID.Replace("-", ""), Comprobante.Conceptos[0].descripcion.Replace(" ", ""));
            row["SalarioBaseCotAporSAT"] = Nomina11.SalarioBaseCotApoor;
            row["RiesgoPuestoSAT"] = Nomina11.RiesgoPuesto;
            row["SalarioDiarioIntegradoSAT"] = Nomina11.SalarioDiarioIntegrado;
            // Placeholder zeros go into the overtime, incapacity, VAT, own-resource and
            // subcontracting-percentage columns, none of which this path reads from the input.
            row["DiasHorasExtraSAT"] = "0";
            row["HorasExtraSAT"] = "0";
            row["ImportePagadoHorasExtraSAT"] = "0";
            row["HorasExtraSAT"] = "0";
            row["TipoHorasExtraSAT"] = "0";
            row["DescuentoIncapacidadSAT"] = "0";
            row["DiasIncapacidadSAT"] = "0";
            row["TipoIncapacidadSAT"] = "0";
            row["IVAImporteSAT"] = "0";
            row["MontoRecursoPropioSAT"] = "0";
            row["SubPorcentajeTiempoSAT"] = "0";

            table.Rows.Add(row);

            return table;
        }

        /// <summary>
        /// Returns a new, empty table on each call, so the two Fill methods never share rows.
        /// Columns are added by name only, which makes every column a string column. Dates,
        /// decimals and integers assigned to the row are therefore stored in their
        /// culture-dependent text form. Every name used by the Fill methods must appear here, or
        /// the row indexer throws ArgumentException. TipoPercepcion_DeduccionSAT is never filled by
        /// either Fill method.
        /// </summary>
        private DataTable CreateStructTableRecibo()
        {
            DataTable MyTable = new DataTable()
            {
                Columns = {
                    "VersionSAT",
                    "TipoNominaSAT",
                    "FechaPagoSAT",
                    "FechaInicialPagoSAT",
                    "FechaFinalPagoSAT",
                    "NumDiasPagadosSAT",
                    "EmisorCurpSAT",
                    "RegistroPatronalSAT",
                    "RfcPatronOrigenSAT",
                    "OrigenRecursoSAT",
                    "MontoRecursoPropioSAT",
                    "CURPSAT",
                    "NumSeguridadSocialSAT",
                    "FechaInicioRelLaboralSAT",
                    "AntiguedadSAT",
                    "TipoContratoSAT",
                    "SindicalizadoSAT",
                    "TipoJornadaSAT",
                    "TipoRegimenSAT",
                    "NumEmpleadoSAT",
                    "DepartamentoSAT",
                    "PuestoSAT",
                    "RiesgoPuestoSAT",
                    "PeriodicidadPagoSAT",
                    "BancoSAT",
                    "CuentaBancariaSAT",
                    "SalarioBaseCotAporSAT",
                    "SalarioDiarioIntegradoSAT",
                    "ClaveEntFedSAT",
                    "SubRFCLaboraSAT",
                    "Series_FoliosSAT",
                    "FolioSAT",
                    "SerieSAT",
                    "SucursalSAT",
                    "MonedaSAT",
                    "TipodeCambioSAT",
                    "NoControlSAT",
                    "MetodoPagoSAT",
                    "CondicionesDePagoSAT",
                    "FormaPagoSAT",
                    "RFCSAT",
                    "RazonSocialSAT",
                    "CalleSAT",
                    "NoExteriorSAT",
                    "NoInteriorSAT",
                    "ReferenciaSAT",
                    "ColoniaSAT",
                    "LocalidadSAT",
                    "MunicipioSAT",
                    "EstadoSAT",
                    "PaisSAT",
                    "CodigoPostalSAT",
                    "EmailSAT",
                    "SubtotalSAT",
                    "IVAImporteSAT",
                    "ErrorMessageSAT",
                    "CLABESAT",
                    "TotalSAT",
                    "ConceptoPagoSAT",
                    "ClaveNominaSAT",
                    "DiasHorasExtraSAT",
                    "HorasExtraSAT",
                    "ImportePagadoHorasExtraSAT",
                    "TipoHorasExtraSAT",
                    "DescuentoIncapacidadSAT",
                    "DiasIncapacidadSAT",
                    "TipoIncapacidadSAT",
                    "SubPorcentajeTiempoSAT",
                    "TipoPercepcion_DeduccionSAT"
                }
            };

            return MyTable;
        }

    }
}
