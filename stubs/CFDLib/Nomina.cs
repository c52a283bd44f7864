// Stand-in for CFDLib's payroll complement entities: NominaEntity for Nómina 1.1 (nomina11.xsd, namespace
// http://www.sat.gob.mx/nomina) and Complementos.Nomina12.NominaEntity for Nómina 1.2 (nomina12.xsd,
// namespace http://www.sat.gob.mx/nomina12). Each reads the nomina:Nomina / nomina12:Nomina element found
// in the voucher's Complemento.Any with
//     new XmlSerializer(typeof(NominaEntity)).Deserialize(new XmlNodeReader(element))
// Only the attributes the project's files use are declared, with the schema's names; XmlSerializer skips
// the others. Dates (xs:date) read as DateTime; an absent optional date or number reads as its default.
using System;
using System.Xml.Serialization;

namespace CFDLib.Entities
{
    [XmlRoot("Nomina", Namespace = "http://www.sat.gob.mx/nomina")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
    public class NominaEntity
    {
        [XmlAttribute] public string RegistroPatronal { get; set; }
        [XmlAttribute] public string NumEmpleado { get; set; }
        [XmlAttribute("CURP")] public string Curp { get; set; }
        [XmlAttribute] public int TipoRegimen { get; set; }
        [XmlAttribute] public string NumSeguridadSocial { get; set; }
        [XmlAttribute] public DateTime FechaPago { get; set; }
        [XmlAttribute] public DateTime FechaInicialPago { get; set; }
        [XmlAttribute] public DateTime FechaFinalPago { get; set; }
        [XmlAttribute] public decimal NumDiasPagados { get; set; }
        [XmlAttribute] public string Departamento { get; set; }
        /// <summary>The 18-digit CLABE, kept as written.</summary>
        [XmlAttribute("CLABE")] public string Clabe { get; set; }
        /// <summary>The three-digit bank code, kept as written ("002").</summary>
        [XmlAttribute] public string Banco { get; set; }
        [XmlAttribute] public DateTime FechaInicioRelLaboral { get; set; }
        /// <summary>Weeks of service.</summary>
        [XmlAttribute] public int Antiguedad { get; set; }
        [XmlAttribute] public string Puesto { get; set; }
        [XmlAttribute] public string TipoContrato { get; set; }
        [XmlAttribute] public string TipoJornada { get; set; }
        [XmlAttribute] public string PeriodicidadPago { get; set; }
        /// <summary>The attribute SalarioBaseCotApor; CFDLib spells the member with a double o.</summary>
        [XmlAttribute("SalarioBaseCotApor")] public decimal SalarioBaseCotApoor { get; set; }
        [XmlAttribute] public int RiesgoPuesto { get; set; }
        [XmlAttribute] public decimal SalarioDiarioIntegrado { get; set; }
    }
}

namespace CFDLib.Entities.Complementos.Nomina12
{
    [XmlRoot("Nomina", Namespace = "http://www.sat.gob.mx/nomina12")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class NominaEntity
    {
        public NominaEmisor Emisor { get; set; }
        public NominaReceptor Receptor { get; set; }

        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string TipoNomina { get; set; }
        [XmlAttribute] public DateTime FechaPago { get; set; }
        [XmlAttribute] public DateTime FechaInicialPago { get; set; }
        [XmlAttribute] public DateTime FechaFinalPago { get; set; }
        [XmlAttribute] public decimal NumDiasPagados { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class NominaEmisor
    {
        public NominaEmisorEntidadSNCF EntidadSNCF { get; set; }

        [XmlAttribute] public string Curp { get; set; }
        [XmlAttribute] public string RegistroPatronal { get; set; }
        [XmlAttribute] public string RfcPatronOrigen { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class NominaEmisorEntidadSNCF
    {
        [XmlAttribute] public string OrigenRecurso { get; set; }
        [XmlAttribute] public decimal MontoRecursoPropio { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class NominaReceptor
    {
        [XmlAttribute] public string Curp { get; set; }
        [XmlAttribute] public string NumSeguridadSocial { get; set; }
        [XmlAttribute] public DateTime FechaInicioRelLaboral { get; set; }
        /// <summary>An ISO 8601 duration such as "P52W" or "P3Y2M15D".</summary>
        [XmlAttribute] public string Antigüedad { get; set; }
        [XmlAttribute] public string TipoContrato { get; set; }
        /// <summary>"Sí" or "No".</summary>
        [XmlAttribute] public string Sindicalizado { get; set; }
        [XmlAttribute] public string TipoJornada { get; set; }
        [XmlAttribute] public string TipoRegimen { get; set; }
        [XmlAttribute] public string NumEmpleado { get; set; }
        [XmlAttribute] public string Departamento { get; set; }
        [XmlAttribute] public string Puesto { get; set; }
        [XmlAttribute] public string RiesgoPuesto { get; set; }
        [XmlAttribute] public string PeriodicidadPago { get; set; }
        [XmlAttribute] public string Banco { get; set; }
        [XmlAttribute] public string CuentaBancaria { get; set; }
        [XmlAttribute] public decimal SalarioBaseCotApor { get; set; }
        [XmlAttribute] public decimal SalarioDiarioIntegrado { get; set; }
        [XmlAttribute] public string ClaveEntFed { get; set; }
    }
}
