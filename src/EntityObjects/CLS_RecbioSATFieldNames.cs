/*
 * Supplies a set of string field names in which nearly every name carries a "SAT" suffix, while Id
 * stays "NUM_DOC". The names come in two parallel forms: compile-time constants in the nested
 * DataBaseFieldNames class, which need no instance, and overriding properties on the outer class.
 * Any caller holding this object through a CLS_ReciboInfo.FieldNames reference receives the
 * overriding properties through virtual dispatch. The two forms repeat the same literals instead
 * of one referring to the other, so a renamed field has to be edited in both places to keep them
 * agreeing. No state is kept, and each member declared here returns a fixed string.
 */
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Derives from the base field-name set so that an instance can be handed to code expecting
    /// CLS_ReciboInfo.FieldNames. Base members that are not overridden below keep whatever the base
    /// returns, so only the names overridden here switch to the values shown.
    /// </summary>
    public class CLS_RecbioSATFieldNames : CLS_ReciboInfo.FieldNames
    {
        #region DataBase Field Names

        /// <summary>
        /// Static lookup of the same names as consts. A const is copied into each calling assembly
        /// at compile time, so a changed literal here reaches other assemblies only after they are
        /// rebuilt. The overriding properties below, by contrast, are read at run time.
        /// </summary>
        public class DataBaseFieldNames
        {
            /// <summary>
            /// Id is the one entry without the suffix. Both this constant and the Id property give
            /// "NUM_DOC", the same key name used by the other entity classes in this project.
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// From here up to the Jubilacion group, each literal is the member name plus "SAT",
            /// keeping the member's casing. For example, Folio gives "FolioSAT" and TipodeCambio
            /// gives "TipodeCambioSAT".
            /// </summary>
            public const string Series_Folios = "Series_FoliosSAT";
            public const string IdOperation = "IdOperationSAT";
            public const string Serie = "SerieSAT";
            public const string Folio = "FolioSAT";
            public const string Sucursal = "SucursalSAT";
            public const string Moneda = "MonedaSAT";
            public const string TipodeCambio = "TipodeCambioSAT";
            public const string Version = "VersionSAT";
            public const string NoControl = "NoControlSAT";
            public const string RFC = "RFCSAT";
            public const string RazonSocial = "RazonSocialSAT";
            public const string Calle = "CalleSAT";
            public const string NoExterior = "NoExteriorSAT";
            public const string NoInterior = "NoInteriorSAT";
            public const string Referencia = "ReferenciaSAT";
            public const string Colonia = "ColoniaSAT";
            public const string Localidad = "LocalidadSAT";
            public const string Municipio = "MunicipioSAT";
            public const string Estado = "EstadoSAT";
            public const string Pais = "PaisSAT";
            public const string CodigoPostal = "CodigoPostalSAT";
            public const string Email = "EmailSAT";
            public const string Subtotal = "SubtotalSAT";
            public const string IVAImporte = "IVAImporteSAT";
            public const string Total = "TotalSAT";

            /// <summary>
            /// Constants in this class are independent values. Adding a name here does not create
            /// the matching instance property; that has to be written separately as an override
            /// below and needs a virtual member of the same name in the base.
            /// </summary>
            public const string RegistroPatronal = "RegistroPatronalSAT";
            public const string NumEmpleado = "NumEmpleadoSAT";
            public const string CURP = "CURPSAT";
            public const string TipoRegimen = "TipoRegimenSAT";
            public const string NumSeguridadSocial = "NumSeguridadSocialSAT";
            public const string FechaPago = "FechaPagoSAT";
            public const string FechaInicialPago = "FechaInicialPagoSAT";
            public const string FechaFinalPago = "FechaFinalPagoSAT";
            public const string NumDiasPagados = "NumDiasPagadosSAT";
            public const string Departamento = "DepartamentoSAT";
            public const string CLABE = "CLABESAT";
            public const string Banco = "BancoSAT";
            public const string FechaInicioRelLaboral = "FechaInicioRelLaboralSAT";
            public const string Antiguedad = "AntiguedadSAT";
            public const string Puesto = "PuestoSAT";
            public const string TipoContrato = "TipoContratoSAT";
            public const string TipoJornada = "TipoJornadaSAT";
            public const string PeriodicidadPago = "PeriodicidadPagoSAT";
            public const string SalarioBaseCotApor = "SalarioBaseCotAporSAT";
            public const string RiesgoPuesto = "RiesgoPuestoSAT";
            public const string SalarioDiarioIntegrado = "SalarioDiarioIntegradoSAT";
            public const string TipoMovimiento = "TipoMovimientoSAT";

            /// <summary>
            /// The underscore is kept and the suffix goes after the whole member name, giving
            /// "TipoPercepcion_DeduccionSAT".
            /// </summary>
            public const string TipoPercepcion_Deduccion = "TipoPercepcion_DeduccionSAT";
            public const string Clave = "ClaveSAT";
            public const string Concepto = "ConceptoSAT";
            public const string ImporteGravado = "ImporteGravadoSAT";
            public const string ImporteExento = "ImporteExentoSAT";
            public const string DiasIncapacidad = "DiasIncapacidadSAT";
            public const string TipoIncapacidad = "TipoIncapacidadSAT";
            public const string DescuentoIncapacidad = "DescuentoIncapacidadSAT";
            public const string DiasHorasExtra = "DiasHorasExtraSAT";
            public const string TipoHorasExtra = "TipoHorasExtraSAT";
            public const string HorasExtra = "HorasExtraSAT";
            public const string ImportePagadoHorasExtra = "ImportePagadoHorasExtraSAT";
                        
            /// <summary>
            /// The suffix rule applies to Procesado, IdBitacora and ErrorMessage as well, so code
            /// that reaches them through this class works with "ProcesadoSAT", "IdBitacoraSAT" and
            /// "ErrorMessageSAT".
            /// </summary>
            public const string Procesado = "ProcesadoSAT";
            public const string IdBitacora = "IdBitacoraSAT";
            public const string ErrorMessage = "ErrorMessageSAT";
            public const string MetodoPago = "MetodoPagoSAT";
            public const string CondicionesDePago = "CondicionesDePagoSAT";
            public const string FormaPago = "FormaPagoSAT";
            public const string ClaveNomina = "ClaveNominaSAT";
            public const string ConceptoPago = "ConceptoPagoSAT";
            public const string ComprobanteId = "ComprobanteIdSAT";
            public const string ComprobanteBookId = "ComprobanteBookIdSAT";
            public const string IsCanceled = "IsCanceledSAT";
            public const string IsInGuardata = "IsInGuardataSAT";

            /// <summary>
            /// CuentaBancaria follows the same member-name-plus-"SAT" rule as the groups above,
            /// giving "CuentaBancariaSAT".
            /// </summary>
            public const string CuentaBancaria = "CuentaBancariaSAT";

            public const string TipoNomina = "TipoNominaSAT";
            public const string EmisorCurp = "EmisorCurpSAT";
            public const string RfcPatronOrigen = "RfcPatronOrigenSAT";
            public const string OrigenRecurso = "OrigenRecursoSAT";
            public const string MontoRecursoPropio = "MontoRecursoPropioSAT";
            public const string Sindicalizado = "SindicalizadoSAT";
            public const string ClaveEntFed = "ClaveEntFedSAT";

            /// <summary>
            /// The "Sub" prefix is kept unchanged in these literals, and only "SAT" is appended.
            /// </summary>
            public const string SubRFCLabora = "SubRFCLaboraSAT";
            public const string SubPorcentajeTiempo = "SubPorcentajeTiempoSAT";

            public const string AccionValorMercado = "AccionValorMercadoSAT";
            public const string AccionPrecioAlOtorgarse = "AccionPrecioAlOtorgarseSAT";

            /// <summary>
            /// Unlike the entries above, the Jubilacion literals do not repeat the member name; the
            /// prefix is shortened to "Jub" before the suffix, so JubilacionTotalPagado gives
            /// "JubTotalPagadoSAT". The literal for JubilacionTotalPacialidad is
            /// "JubTotalParcialidadSAT", which is not built letter for letter from the member name,
            /// so read these names from the member rather than deriving them.
            /// </summary>
            public const string JubilacionTotalPagado = "JubTotalPagadoSAT";
            public const string JubilacionTotalPacialidad = "JubTotalParcialidadSAT";
            public const string JubilacionMontoDiario = "JubMontoDiarioSAT";
            public const string JubilacionIngresoAcumulable = "JubIngresoAcumulableSAT";
            public const string JubilacionIngresoNoAcumulable = "JubIngresoNoAcumulableSAT";

            /// <summary>
            /// The Separacion literals are shortened in the same way, with the prefix becoming
            /// "Sep". For example, SeparacionNumAniosServicio gives "SepNumAniosServicioSAT".
            /// </summary>
            public const string SeparacionTotalPagado = "SepTotalPagadoSAT";
            public const string SeparacionNumAniosServicio = "SepNumAniosServicioSAT";
            public const string SeparacionUltimoSueldoMensOrd = "SepUltimoSueldoMensOrdSAT";
            public const string SeparacionIngresoAcumulable = "SepIngresoAcumulableSAT";
            public const string SeparacionIngresoNoAcumulable = "SepIngresoNoAcumulableSAT";

            /// <summary>
            /// From here the literals return to the full member name plus "SAT". For example,
            /// OtroPagoImporte gives "OtroPagoImporteSAT".
            /// </summary>
            public const string TipoOtroPago = "TipoOtroPagoSAT";
            public const string OtroPagoClave = "OtroPagoClaveSAT";
            public const string OtroPagoConcepto = "OtroPagoConceptoSAT";
            public const string OtroPagoImporte = "OtroPagoImporteSAT";
            public const string OtroPagoSubsidioCausado = "OtroPagoSubsidioCausadoSAT";

            public const string CompensacionSaldoAFavor = "CompensacionSaldoAFavorSAT";
            public const string CompensacionAnio = "CompensacionAnioSAT";
            public const string CompensacionRemanenteSalFav = "CompensacionRemanenteSalFavSAT";

            public const string ImporteMonetario = "ImporteMonetarioSAT";
            public const string DeduccionImporte = "DeduccionImporteSAT";         
        }

        #endregion

        //Propiedades a redefinir:

        #region CFDI

        public override string IdOperation
        {
            // Returns a literal equal to DataBaseFieldNames.IdOperation instead of referring to
            // that constant, so the two agree only as long as both strings are edited together.
            get { return "IdOperationSAT"; }            
        }

        /// <summary>
        /// Series_Folios is overridden in its own region but follows the same suffix rule, giving
        /// "Series_FoliosSAT" with the underscore kept.
        /// </summary>
        public override string Series_Folios
        {
            get { return "Series_FoliosSAT"; }
        }
        #endregion

        #region Propiedades

        /// <summary>
        /// Overrides in this region run alphabetically from Antiguedad to Version, then follow the
        /// order of the constant groups, so find the property for a constant by name rather than by
        /// position. Each getter returns a literal, so every call yields the same string.
        /// </summary>
        public override string Antiguedad { get { return "AntiguedadSAT"; } }

        public override string Banco { get { return "BancoSAT"; } }

        public override string Calle { get { return "CalleSAT"; } }

        public override string CLABE { get { return "CLABESAT"; } }

        public override string Clave { get { return "ClaveSAT"; } }

        public override string ClaveNomina { get { return "ClaveNominaSAT"; } }

        public override string CodigoPostal { get { return "CodigoPostalSAT"; } }

        public override string Colonia { get { return "ColoniaSAT"; } }

        public override string ComprobanteBookId { get { return "ComprobanteBookIdSAT"; } }

        public override string ComprobanteId { get { return "ComprobanteIdSAT"; } }

        public override string Concepto { get { return "ConceptoSAT"; } }

        public override string ConceptoPago { get { return "ConceptoPagoSAT"; } }

        public override string CondicionesDePago { get { return "CondicionesDePagoSAT"; } }

        public override string CURP { get { return "CURPSAT"; } }

        public override string Departamento { get { return "DepartamentoSAT"; } }

        public override string DescuentoIncapacidad { get { return "DescuentoIncapacidadSAT"; } }

        public override string DiasHorasExtra { get { return "DiasHorasExtraSAT"; } }

        public override string DiasIncapacidad { get { return "DiasIncapacidadSAT"; } }

        public override string Email { get { return "EmailSAT"; } }

        public override string ErrorMessage { get { return "ErrorMessageSAT"; } }

        public override string Estado { get { return "EstadoSAT"; } }

        public override string FechaFinalPago { get { return "FechaFinalPagoSAT"; } }

        public override string FechaInicialPago { get { return "FechaInicialPagoSAT"; } }

        public override string FechaInicioRelLaboral { get { return "FechaInicioRelLaboralSAT"; } }

        public override string FechaPago { get { return "FechaPagoSAT"; } }

        public override string Folio { get { return "FolioSAT"; } }

        public override string FormaPago { get { return "FormaPagoSAT"; } }

        public override string HorasExtra { get { return "HorasExtraSAT"; } }

        /// <summary>
        /// Overrides Id to "NUM_DOC" without the suffix, matching DataBaseFieldNames.Id, so an
        /// instance gives the same key name as the static constant.
        /// </summary>
        public override string Id { get { return "NUM_DOC"; } }

        public override string IdBitacora { get { return "IdBitacoraSAT"; } }

        public override string ImporteExento { get { return "ImporteExentoSAT"; } }

        public override string ImporteGravado { get { return "ImporteGravadoSAT"; } }

        public override string ImportePagadoHorasExtra { get { return "ImportePagadoHorasExtraSAT"; } }

        public override string IsCanceled { get { return "IsCanceledSAT"; } }

        public override string IsInGuardata { get { return "IsInGuardataSAT"; } }

        public override string IVAImporte { get { return "IVAImporteSAT"; } }

        public override string Localidad { get { return "LocalidadSAT"; } }

        public override string MetodoPago { get { return "MetodoPagoSAT"; } }

        public override string Moneda { get { return "MonedaSAT"; } }

        public override string Municipio { get { return "MunicipioSAT"; } }

        public override string NoControl { get { return "NoControlSAT"; } }

        public override string NoExterior { get { return "NoExteriorSAT"; } }

        public override string NoInterior { get { return "NoInteriorSAT"; } }

        public override string NumDiasPagados { get { return "NumDiasPagadosSAT"; } }

        public override string NumSeguridadSocial { get { return "NumSeguridadSocialSAT"; } }

        public override string NumEmpleado { get { return "NumEmpleadoSAT"; } }

        public override string Pais { get { return "PaisSAT"; } }

        public override string PeriodicidadPago { get { return "PeriodicidadPagoSAT"; } }

        /// <summary>
        /// Returns "ProcesadoSAT", the same value as DataBaseFieldNames.Procesado, so an instance
        /// and the static constant name the same processed flag.
        /// </summary>
        public override string Procesado { get { return "ProcesadoSAT"; } }

        public override string Puesto { get { return "PuestoSAT"; } }

        public override string RazonSocial { get { return "RazonSocialSAT"; } }

        public override string Referencia { get { return "ReferenciaSAT"; } }

        public override string RegistroPatronal { get { return "RegistroPatronalSAT"; } }

        public override string RFC { get { return "RFCSAT"; } }

        public override string RiesgoPuesto { get { return "RiesgoPuestoSAT"; } }

        public override string SalarioBaseCotApor { get { return "SalarioBaseCotAporSAT"; } }

        public override string SalarioDiarioIntegrado { get { return "SalarioDiarioIntegradoSAT"; } }

        public override string Serie { get { return "SerieSAT"; } }

        public override string Subtotal { get { return "SubtotalSAT"; } }

        public override string Sucursal { get { return "SucursalSAT"; } }

        public override string TipoContrato { get { return "TipoContratoSAT"; } }

        public override string TipodeCambio { get { return "TipodeCambioSAT"; } }

        public override string TipoHorasExtra { get { return "TipoHorasExtraSAT"; } }

        public override string TipoIncapacidad { get { return "TipoIncapacidadSAT"; } }

        public override string TipoJornada { get { return "TipoJornadaSAT"; } }
        public override string TipoMovimiento { get { return "TipoMovimientoSAT"; } }

        public override string TipoPercepcion_Deduccion { get { return "TipoPercepcion_DeduccionSAT"; } }

        public override string TipoRegimen { get { return "TipoRegimenSAT"; } }

        public override string Total { get { return "TotalSAT"; } }

        public override string Version { get { return "VersionSAT"; } }

        /// <summary>
        /// The alphabetical run ends at Version; from CuentaBancaria on, the overrides follow the
        /// constant groups. New overrides can go at the end without affecting any value.
        /// </summary>
        public override string CuentaBancaria { get { return "CuentaBancariaSAT"; } }

        public override string TipoNomina { get { return "TipoNominaSAT"; } }

        public override string EmisorCurp { get { return "EmisorCurpSAT"; } }

        public override string RfcPatronOrigen { get { return "RfcPatronOrigenSAT"; } }

        public override string OrigenRecurso { get { return "OrigenRecursoSAT"; } }

        public override string MontoRecursoPropio { get { return "MontoRecursoPropioSAT"; } }

        public override string Sindicalizado { get { return "SindicalizadoSAT"; } }

        public override string ClaveEntFed { get { return "ClaveEntFedSAT"; } }

        public override string SubRFCLabora { get { return "SubRFCLaboraSAT"; } }

        public override string SubPorcentajeTiempo { get { return "SubPorcentajeTiempoSAT"; } }

        public override string AccionValorMercado { get { return "AccionValorMercadoSAT"; } }

        public override string AccionPrecioAlOtorgarse { get { return "AccionPrecioAlOtorgarseSAT"; } }

        /// <summary>
        /// Returns the abbreviated "Jub" literals matching the constants. For example,
        /// JubilacionTotalPagado gives "JubTotalPagadoSAT", not "JubilacionTotalPagadoSAT".
        /// </summary>
        public override string JubilacionTotalPagado { get { return "JubTotalPagadoSAT"; } }

        public override string JubilacionTotalPacialidad { get { return "JubTotalParcialidadSAT"; } }

        public override string JubilacionMontoDiario { get { return "JubMontoDiarioSAT"; } }

        public override string JubilacionIngresoAcumulable { get { return "JubIngresoAcumulableSAT"; } }

        public override string JubilacionIngresoNoAcumulable { get { return "JubIngresoNoAcumulableSAT"; } }

        /// <summary>
        /// Returns "Sep"-prefixed literals matching the constants, so SeparacionIngresoAcumulable,
        /// for example, gives "SepIngresoAcumulableSAT".
        /// </summary>
        public override string SeparacionTotalPagado { get { return "SepTotalPagadoSAT"; } }

        public override string SeparacionNumAniosServicio { get { return "SepNumAniosServicioSAT"; } }

        public override string SeparacionUltimoSueldoMensOrd { get { return "SepUltimoSueldoMensOrdSAT"; } }

        public override string SeparacionIngresoAcumulable { get { return "SepIngresoAcumulableSAT"; } }

        public override string SeparacionIngresoNoAcumulable { get { return "SepIngresoNoAcumulableSAT"; } }

        public override string TipoOtroPago { get { return "TipoOtroPagoSAT"; } }

        public override string OtroPagoClave { get { return "OtroPagoClaveSAT"; } }

        public override string OtroPagoConcepto { get { return "OtroPagoConceptoSAT"; } }

        public override string OtroPagoImporte { get { return "OtroPagoImporteSAT"; } }

        public override string OtroPagoSubsidioCausado { get { return "OtroPagoSubsidioCausadoSAT"; } }

        public override string CompensacionSaldoAFavor { get { return "CompensacionSaldoAFavorSAT"; } }

        public override string CompensacionAnio { get { return "CompensacionAnioSAT"; } }

        public override string CompensacionRemanenteSalFav { get { return "CompensacionRemanenteSalFavSAT"; } }

        public override string ImporteMonetario { get { return "ImporteMonetarioSAT"; } }

        /// <summary>
        /// This is the last override. A member added to DataBaseFieldNames after DeduccionImporte
        /// needs its own override here to be visible through an instance.
        /// </summary>
        public override string DeduccionImporte { get { return "DeduccionImporteSAT"; } }

        #endregion
    }
}
