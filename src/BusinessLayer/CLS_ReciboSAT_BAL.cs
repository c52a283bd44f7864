/*
 * Reads the payroll complement of a CFDI 3.2 receipt and turns it into a row of the payroll
 * receipt book. Version 1.2 is tried before 1.1. Save takes the row built by the data layer,
 * converts each non-null cell using the field type declared in GetBookStructure, and inserts it.
 * The master record fillers reuse the same row building only to pick out the payroll key. The
 * class also installs the print procedures, creates the print format and adds indexes on the
 * book's header table. All of this goes through one data-layer object, which supplies the book
 * name, field names and connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Serialization;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2;
using Nomina11 = CFDLib.Entities.NominaEntity;
using Nomina12 = CFDLib.Entities.Complementos.Nomina12.NominaEntity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para los recibos de nomina del SAT (book gRecibosSAT): lee el
    /// complemento de nomina 1.1 o 1.2 del comprobante y guarda su recibo.
    /// </summary>
    public class CLS_ReciboSAT_BAL
    {
        #region Declaraciones
        /// <summary>
        /// This single data-layer object supplies the book name, the field names, the connection
        /// string and the row builders for both payroll versions.
        /// </summary>
        private CLS_ReciboSAT_DAL m_ReciboDAL;
        /// <summary>
        /// This template version is passed with the column set in GetBookStructure.
        /// </summary>
        public const String TemplateVersion = "4.4.5.1";
        /// <summary>
        /// These are compared with XmlElement.Name, which includes the prefix. A complement is
        /// found only if the XML uses exactly the "nomina" or "nomina12" prefix.
        /// </summary>
        private const String Nomina11Node = "nomina:Nomina";
        private const String Nomina12Node = "nomina12:Nomina";

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_ReciboSAT_BAL()
        {
            m_ReciboDAL = new CLS_ReciboSAT_DAL();
        }
        #endregion

        /// <summary>
        /// Guarda el recibo del complemento de nomina del comprobante y regresa su clave de nomina;
        /// version queda en "1.2" o "1.1". Sin complemento de nomina no guarda nada y regresa vacio.
        /// </summary>
        public String Save(String path, cfdv3_2.Comprobante comprobante, ref String version, String uuid)
        {
            // Version 1.2 is tried first. A receipt that somehow carried both complements is saved
            // as 1.2. When neither is present, the method returns an empty string and leaves
            // version unchanged.
            CLS_BookDataset recibo = GetNomina12BookDataSet(path, comprobante, uuid);
            if (recibo != null)
                version = "1.2";
            else if ((recibo = GetNominaBookDataSet(path, comprobante, uuid)) != null)
                version = "1.1";
            else
                return String.Empty;

            // This maps each template field name to its type (TEXTO, NUMERO, FECHA, SINO). It is
            // rebuilt from GetBookStructure on every Save, so the conversions below always follow
            // the current column list.
            Dictionary<String, String> types = new Dictionary<String, String>();
            foreach (CLS_Template_Fields field in GetBookStructure(null).Template.Fields)
                types[field.FieldName] = field.FieldType;

            // Only the first row of the header table is saved. The data layer is expected to build
            // exactly one row per receipt.
            DataRow row = recibo.HeaderTable.Rows[0];
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            // Null cells are skipped, so they are not sent to the insert. Every column of the
            // header table must also be a template field, or the dictionary lookup throws. For
            // example, a FECHA column such as FechaPago is sent as Date, a NUMERO column as
            // FftNumeric, and TEXTO or SINO as FftString.
            foreach (DataColumn column in recibo.HeaderTable.Columns)
                if (!row.IsNull(column))
                    values.Add(new CLS_FieldValues(column.ColumnName, row[column].ToString(),
                        types[column.ColumnName] == "FECHA" ? ModEnums.FieldType.Date : types[column.ColumnName] == "NUMERO" ? ModEnums.FieldType.FftNumeric : ModEnums.FieldType.FftString));
            // The receipt is inserted into the book with the data layer's connection string before
            // the key is returned.
            Functions.InsertinBook(m_ReciboDAL.BookName, values, null, m_ReciboDAL.ConnectionString);
            // The key is read from the in-memory row, not from the database. If that cell is
            // DBNull, ToString gives an empty string.
            return row[m_ReciboDAL.FieldName.ClaveNomina].ToString();
        }

        /// <summary>
        /// El recibo del complemento nomina12:Nomina como lo guarda el book, o null si el comprobante no lo tiene.
        /// </summary>
        public CLS_BookDataset GetNomina12BookDataSet(String path, cfdv3_2.Comprobante comprobante, String uuid)
        {
            // Returns null when the comprobante has no nomina12:Nomina element, which lets Save
            // fall back to version 1.1.
            Nomina12 nomina = GetNomina<Nomina12>(comprobante, Nomina12Node);
            // The data layer builds the header table from the deserialized complement, the
            // comprobante and the UUID.
            return nomina == null ? null : new CLS_BookDataset() { HeaderTable = m_ReciboDAL.FillRecibo12SAT(nomina, comprobante, uuid) };
        }

        /// <summary>
        /// El recibo del complemento nomina:Nomina (1.1) como lo guarda el book, o null si el comprobante no lo tiene.
        /// </summary>
        public CLS_BookDataset GetNominaBookDataSet(String path, cfdv3_2.Comprobante comprobante, String uuid)
        {
            // This is the 1.1 counterpart. It is reached in Save only when no 1.2 complement was
            // found.
            Nomina11 nomina = GetNomina<Nomina11>(comprobante, Nomina11Node);
            return nomina == null ? null : new CLS_BookDataset() { HeaderTable = m_ReciboDAL.FillRecibo11SAT(nomina, comprobante, uuid) };
        }

        /// <summary>
        /// Llena los datos de nomina del registro maestro con el complemento 1.2: clave de nomina,
        /// periodicidad, fecha y monto del pago. El tipo de nomina lo pone quien llama.
        /// </summary>
        public void FillgMaestraObjectWithRecibo12(ref CLS_gMaestraInfo gMaestraInfo, cfdv3_2.Comprobante comprobante, DataSet dataSet)
        {
            // If there is no 1.2 complement, gMaestraInfo is left unchanged.
            Nomina12 nomina = GetNomina<Nomina12>(comprobante, Nomina12Node);
            if (nomina != null)
            {
                // A full receipt row is built only to read its payroll key, so the key matches the
                // one Save stores for the same receipt. The UUID is taken from gMaestraInfo.
                gMaestraInfo.ClaveNomina = m_ReciboDAL.FillRecibo12SAT(nomina, comprobante, gMaestraInfo.uuid).Rows[0][m_ReciboDAL.FieldName.ClaveNomina].ToString();
                // In 1.2 the pay frequency sits under Receptor. A missing Receptor gives an empty
                // string instead of an exception.
                gMaestraInfo.PeriodicidadPago = nomina.Receptor == null ? string.Empty : nomina.Receptor.PeriodicidadPago;
                gMaestraInfo.FechaPago = nomina.FechaPago;
                // The payment amount is the comprobante total, not a figure from the complement.
                gMaestraInfo.MontoPago = comprobante.total;
            }
        }

        /// <summary>
        /// Llena los datos de nomina del registro maestro con el complemento 1.1.
        /// </summary>
        public void FillgMaestraObjectWithRecibo(ref CLS_gMaestraInfo gMaestraInfo, cfdv3_2.Comprobante comprobante, DataSet dataSet, String uuid)
        {
            Nomina11 nomina = GetNomina<Nomina11>(comprobante, Nomina11Node);
            if (nomina != null)
            {
                // The 1.1 version takes the UUID as a separate argument, and its pay frequency
                // sits on the complement itself.
                gMaestraInfo.ClaveNomina = m_ReciboDAL.FillRecibo11SAT(nomina, comprobante, uuid).Rows[0][m_ReciboDAL.FieldName.ClaveNomina].ToString();
                gMaestraInfo.PeriodicidadPago = nomina.PeriodicidadPago;
                gMaestraInfo.FechaPago = nomina.FechaPago;
                gMaestraInfo.MontoPago = comprobante.total;
            }
        }

        /// <summary>
        /// Liga el recibo con su comprobante por el UUID.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(String claveNomina, String uuid)
        {
            // The data layer does the linking by payroll key and UUID.
            m_ReciboDAL.ActualizarComprobanteIdXUUID(claveNomina, uuid);
        }

        /// <summary>
        /// Instala (o actualiza) los procedimientos del formato de impresion del recibo: su registro
        /// maestro, su comprobante, sus percepciones y sus deducciones (@NUM_DOC del recibo).
        /// </summary>
        public void VerifyDefaultStored()
        {
            // Each of the four procedure scripts comes from a resource and is installed under its
            // key name.
            foreach (KeyValuePair<String, String> Procedure in new Dictionary<String, String>() {
                { "GetgMaestra_Auditanet", Properties.Resources.GetgMaestra_Auditanet }, { "GetComprobante_Auditanet", Properties.Resources.GetComprobante_Auditanet },
                { "GetPercepciones_Auditanet", Properties.Resources.GetPercepciones_Auditanet }, { "GetDeducciones_Auditanet", Properties.Resources.GetDeducciones_Auditanet } })
            {
                String query = Procedure.Value;
                // If a procedure with this name already exists in sysobjects, the script is turned
                // into an ALTER so running it again updates the procedure instead of failing.
                // Replace is ordinal and case-sensitive, so the script must contain "CREATE
                // PROCEDURE" in exactly that casing.
                if (SqlHelper.ExecuteDatatable("SELECT name FROM sysobjects WHERE name = @Name", m_ReciboDAL.ConnectionString, new System.Collections.Hashtable() { { "@Name", Procedure.Key } }).Rows.Count > 0)
                    query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                // The script runs as one batch on the data layer's connection.
                SqlHelper.ExecuteNonQuery(query, m_ReciboDAL.ConnectionString);
            }
        }

        /// <summary>
        /// Obtiene o crea el formato de impresion del recibo de nomina. Regresa su Id.
        /// </summary>
        public int GetOrCreateDefaultFormatPrint()
        {
            // The print format is looked up or created by name and tied to the receipt book. Its
            // Id is returned.
            return CLS_BookStructure_BAL.GetOrCreateFormatPrint("FormatoReciboNominaSAT", "Formato de impresion del recibo de nomina SAT", m_ReciboDAL.BookName, m_ReciboDAL.ConnectionString);
        }

        /// <summary>
        /// Crea el indice del book sobre el comprobante del recibo, si no existe.
        /// </summary>
        public void CreateIdComprobanteIndex()
        {
            // ComprobanteId is the field that links a receipt to its comprobante.
            CreateIndex(m_ReciboDAL.FieldName.ComprobanteId);
        }

        /// <summary>
        /// Crea el indice del book sobre la clave de nomina, si no existe.
        /// </summary>
        public void CreateClaveNominaIndex()
        {
            CreateIndex(m_ReciboDAL.FieldName.ClaveNomina);
        }

        private void CreateIndex(String FieldName)
        {
            // Indexes go on the book's physical header table, whose name is resolved through the
            // book catalog on the same connection.
            CLS_MAESTRA bookMaestra = new CLS_MAESTRA() { ConnectionString = m_ReciboDAL.ConnectionString };
            String HeaderTableName = bookMaestra.GetHeaderTableName(m_ReciboDAL.BookName);
            // The index name is idx_ plus the table and field names. For table T and field F it is
            // idx_T_F. The sysindexes check on that name means a second call creates nothing.
            SqlHelper.ExecuteNonQuery(String.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}') create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, FieldName), m_ReciboDAL.ConnectionString);
        }

        /// <summary>
        /// El complemento de nomina del comprobante con el nombre dado, o null.
        /// </summary>
        private static T GetNomina<T>(cfdv3_2.Comprobante comprobante, String NodeName) where T : class
        {
            // Complemento must not be null here, because its Any list is enumerated directly.
            // Matching is by qualified element name, and the first match is returned.
            foreach (XmlElement element in comprobante.Complemento.Any)
                if (element.Name == NodeName)
                    return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(element));
            // No matching element means no complement of this version.
            return null;
        }

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book de recibos de nomina del SAT: los campos que llena el
        /// DAL y la liga con el comprobante.
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            // These field names come from the data layer, so the template columns and the row that
            // Save inserts use the same names. The types given here decide how Save converts each
            // value.
            CLS_ReciboInfo.FieldNames f = m_ReciboDAL.FieldName;
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            // This stores "1.1" or "1.2" for the receipt.
            CLS_BookStructure_BAL.AddColumn(columns, f.Version, "Version de Nomina", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoNomina, "Tipo de Nomina", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.FechaPago, "Fecha de Pago", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, f.FechaInicialPago, "Fecha Inicial de Pago", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, f.FechaFinalPago, "Fecha Final de Pago", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, f.NumDiasPagados, "Dias Pagados", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.EmisorCurp, "CURP del Emisor", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.RegistroPatronal, "Registro Patronal", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.RfcPatronOrigen, "RFC del Patron Origen", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.OrigenRecurso, "Origen del Recurso", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.MontoRecursoPropio, "Monto de Recurso Propio", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CURP, "CURP", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.NumSeguridadSocial, "Numero de Seguridad Social", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.FechaInicioRelLaboral, "Inicio de la Relacion Laboral", "FECHA");
            CLS_BookStructure_BAL.AddColumn(columns, f.Antiguedad, "Antiguedad", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoContrato, "Tipo de Contrato", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Sindicalizado, "Sindicalizado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoJornada, "Tipo de Jornada", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoRegimen, "Tipo de Regimen", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.NumEmpleado, "Numero de Empleado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Departamento, "Departamento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Puesto, "Puesto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.RiesgoPuesto, "Riesgo del Puesto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.PeriodicidadPago, "Periodicidad de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Banco, "Banco", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CuentaBancaria, "Cuenta Bancaria", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SalarioBaseCotApor, "Salario Base de Cotizacion", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SalarioDiarioIntegrado, "Salario Diario Integrado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ClaveEntFed, "Entidad Federativa", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SubRFCLabora, "RFC donde Labora", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Series_Folios, "Serie y Folio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Folio, "Folio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Serie, "Serie", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Sucursal, "Sucursal", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Moneda, "Moneda", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipodeCambio, "Tipo de Cambio", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.NoControl, "Numero de Control", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.MetodoPago, "Metodo de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CondicionesDePago, "Condiciones de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.FormaPago, "Forma de Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.RFC, "RFC", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.RazonSocial, "Nombre", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Calle, "Calle", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.NoExterior, "Numero Exterior", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.NoInterior, "Numero Interior", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Referencia, "Referencia", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Colonia, "Colonia", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Localidad, "Localidad", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Municipio, "Municipio", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Estado, "Estado", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Pais, "Pais", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CodigoPostal, "Codigo Postal", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Email, "Correo Electronico", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Subtotal, "Subtotal", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.IVAImporte, "Importe de IVA", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ErrorMessage, "Mensaje", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CLABE, "CLABE", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Total, "Total", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ConceptoPago, "Concepto de Pago", "TEXTO");
            // This is the key that Save returns, that the master record fillers copy, and that
            // CreateClaveNominaIndex indexes.
            CLS_BookStructure_BAL.AddColumn(columns, f.ClaveNomina, "Clave de Nomina", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.DiasHorasExtra, "Dias con Horas Extra", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.HorasExtra, "Horas Extra", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ImportePagadoHorasExtra, "Importe de Horas Extra", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoHorasExtra, "Tipo de Horas Extra", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.DescuentoIncapacidad, "Descuento por Incapacidad", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.DiasIncapacidad, "Dias de Incapacidad", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoIncapacidad, "Tipo de Incapacidad", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SubPorcentajeTiempo, "Porcentaje de Tiempo", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoPercepcion_Deduccion, "Tipo de Percepcion o Deduccion", "TEXTO");
            // The book and record Id of the comprobante link the receipt to it. ComprobanteId is
            // indexed by CreateIdComprobanteIndex.
            CLS_BookStructure_BAL.AddColumn(columns, f.ComprobanteBookId, "Book del Comprobante", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ComprobanteId, "Comprobante", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.IdOperation, "Operacion", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.IdBitacora, "Bitacora", "NUMERO");
            // SINO flags fall into the string branch of Save's conversion.
            CLS_BookStructure_BAL.AddColumn(columns, f.Procesado, "Procesado", "SINO");
            CLS_BookStructure_BAL.AddColumn(columns, f.IsCanceled, "Cancelado", "SINO");
            CLS_BookStructure_BAL.AddColumn(columns, f.IsInGuardata, "En Guardata", "SINO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoMovimiento, "Tipo de Movimiento", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Clave, "Clave", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.Concepto, "Concepto", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ImporteGravado, "Importe Gravado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ImporteExento, "Importe Exento", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.AccionValorMercado, "Valor de Mercado de las Acciones", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.AccionPrecioAlOtorgarse, "Precio de las Acciones al Otorgarse", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.JubilacionTotalPagado, "Jubilacion Total Pagado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.JubilacionTotalPacialidad, "Jubilacion Total Parcialidad", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.JubilacionMontoDiario, "Jubilacion Monto Diario", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.JubilacionIngresoAcumulable, "Jubilacion Ingreso Acumulable", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.JubilacionIngresoNoAcumulable, "Jubilacion Ingreso No Acumulable", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SeparacionTotalPagado, "Separacion Total Pagado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SeparacionNumAniosServicio, "Separacion Anios de Servicio", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SeparacionUltimoSueldoMensOrd, "Separacion Ultimo Sueldo Mensual Ordinario", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SeparacionIngresoAcumulable, "Separacion Ingreso Acumulable", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.SeparacionIngresoNoAcumulable, "Separacion Ingreso No Acumulable", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.TipoOtroPago, "Tipo de Otro Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.OtroPagoClave, "Clave de Otro Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.OtroPagoConcepto, "Concepto de Otro Pago", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, f.OtroPagoImporte, "Importe de Otro Pago", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.OtroPagoSubsidioCausado, "Subsidio Causado", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CompensacionSaldoAFavor, "Compensacion de Saldo a Favor", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CompensacionAnio, "Anio de la Compensacion", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.CompensacionRemanenteSalFav, "Remanente del Saldo a Favor", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.ImporteMonetario, "Importe Monetario", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, f.DeduccionImporte, "Importe de Deduccion", "NUMERO");

            // The book name comes from the same data-layer object that Save inserts into.
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, m_ReciboDAL.BookName, "Recibos de Nomina SAT",
                "Book para almacenar los recibos de nomina de los CFDI del SAT.", TemplateVersion, columns);
        }
        #endregion
    }
}
