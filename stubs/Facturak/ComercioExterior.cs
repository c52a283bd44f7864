// Stand-in for the sister satellite Facturak: the foreign-trade complement (Comercio Exterior 1.1)
// entities with their nested FieldNames (a SAT subclass overrides the column names), and the
// Guardata BAL/DAO bases whose book names and field names a satellite overrides; the BAL builds
// the three books (complement with its parties and addresses, goods, specific descriptions).
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Facturak.DataLayer.Guardata;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Facturak.Entity
{
    /// <summary>The complement of one CFDI: its attributes, parties and goods.</summary>
    public class CLS_ComercioExteriorInfo
    {
        public string Version { get; set; }
        public string TipoOperacion { get; set; }
        public string ClaveDePedimento { get; set; }
        public string NumCertificadoOrigen { get; set; }
        public string NumeroExportadorConfiable { get; set; }
        public string Incoterm { get; set; }
        public string MotivoTraslado { get; set; }
        public int? CertificadoOrigen { get; set; }
        public int? Subdivision { get; set; }
        public decimal TipoCambioUSD { get; set; }
        public decimal TotalUSD { get; set; }
        public string Observaciones { get; set; }
        public CLS_Propietario Propietario { get; set; }
        public CLS_Emisor Emisor { get; set; }
        public CLS_Receptor Receptor { get; set; }
        public CLS_Destinatario Destinatario { get; set; }
        public List<CLS_Mercancia> Mercancias { get; set; } = new List<CLS_Mercancia>();

        /// <summary>The columns of the complement book; OperacionId is the master record it belongs to.</summary>
        public class FieldNames
        {
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string Version { get { return "Version"; } }
            public virtual string TipoOperacion { get { return "TipoOperacion"; } }
            public virtual string ClaveDePedimento { get { return "ClaveDePedimento"; } }
            public virtual string NumCertificadoOrigen { get { return "NumCertificadoOrigen"; } }
            public virtual string NumeroExportadorConfiable { get { return "NumeroExportadorConfiable"; } }
            public virtual string Incoterm { get { return "Incoterm"; } }
            public virtual string MotivoTraslado { get { return "MotivoTraslado"; } }
            public virtual string CertificadoOrigen { get { return "CertificadoOrigen"; } }
            public virtual string Subdivision { get { return "Subdivision"; } }
            public virtual string TipoCambioUSD { get { return "TipoCambioUSD"; } }
            public virtual string TotalUSD { get { return "TotalUSD"; } }
            public virtual string Observaciones { get { return "Observaciones"; } }
        }
    }

    public class CLS_Propietario
    {
        public string NumRegIdTrib { get; set; }
        public string ResidenciaFiscal { get; set; }

        public class FieldNames
        {
            public virtual string NumRegIdTrib { get { return "PropietarioNumRegIdTrib"; } }
            public virtual string ResidenciaFiscal { get { return "PropietarioResidenciaFiscal"; } }
        }
    }

    public class CLS_Emisor
    {
        public string Curp { get; set; }
        public CLS_DomicilioEmisor Domicilio { get; set; } = new CLS_DomicilioEmisor();

        public class FieldNames
        {
            public virtual string Curp { get { return "EmisorCurp"; } }
        }
    }

    public class CLS_Receptor
    {
        public string Curp { get; set; }
        public string NumRegIdTrib { get; set; }
        public CLS_DomicilioReceptor Domicilio { get; set; } = new CLS_DomicilioReceptor();

        public class FieldNames
        {
            public virtual string Curp { get { return "ReceptorCurp"; } }
            public virtual string NumRegIdTrib { get { return "ReceptorNumRegIdTrib"; } }
        }
    }

    public class CLS_Destinatario
    {
        public string Curp { get; set; }
        public string NumRegIdTrib { get; set; }
        public string Rfc { get; set; }
        public string Nombre { get; set; }
        public CLS_DomicilioDestinatario Domicilio { get; set; } = new CLS_DomicilioDestinatario();

        public class FieldNames
        {
            public virtual string Curp { get { return "DestinatarioCurp"; } }
            public virtual string NumRegIdTrib { get { return "DestinatarioNumRegIdTrib"; } }
            public virtual string Rfc { get { return "DestinatarioRfc"; } }
            public virtual string Nombre { get { return "DestinatarioNombre"; } }
        }
    }

    public class CLS_DomicilioEmisor
    {
        public string Calle { get; set; }
        public string NumeroExterior { get; set; }
        public string NumeroInterior { get; set; }
        public string Colonia { get; set; }
        public string Localidad { get; set; }
        public string Referencia { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string CodigoPostal { get; set; }

        public class FieldNames
        {
            public virtual string Calle { get { return "EmisorCalle"; } }
            public virtual string NumeroExterior { get { return "EmisorNumeroExterior"; } }
            public virtual string NumeroInterior { get { return "EmisorNumeroInterior"; } }
            public virtual string Colonia { get { return "EmisorColonia"; } }
            public virtual string Localidad { get { return "EmisorLocalidad"; } }
            public virtual string Referencia { get { return "EmisorReferencia"; } }
            public virtual string Municipio { get { return "EmisorMunicipio"; } }
            public virtual string Estado { get { return "EmisorEstado"; } }
            public virtual string Pais { get { return "EmisorPais"; } }
            public virtual string CodigoPostal { get { return "EmisorCodigoPostal"; } }
        }
    }

    public class CLS_DomicilioReceptor
    {
        public string Calle { get; set; }
        public string NumeroExterior { get; set; }
        public string NumeroInterior { get; set; }
        public string Colonia { get; set; }
        public string Localidad { get; set; }
        public string Referencia { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string CodigoPostal { get; set; }

        public class FieldNames
        {
            public virtual string Calle { get { return "ReceptorCalle"; } }
            public virtual string NumeroExterior { get { return "ReceptorNumeroExterior"; } }
            public virtual string NumeroInterior { get { return "ReceptorNumeroInterior"; } }
            public virtual string Colonia { get { return "ReceptorColonia"; } }
            public virtual string Localidad { get { return "ReceptorLocalidad"; } }
            public virtual string Referencia { get { return "ReceptorReferencia"; } }
            public virtual string Municipio { get { return "ReceptorMunicipio"; } }
            public virtual string Estado { get { return "ReceptorEstado"; } }
            public virtual string Pais { get { return "ReceptorPais"; } }
            public virtual string CodigoPostal { get { return "ReceptorCodigoPostal"; } }
        }
    }

    public class CLS_DomicilioDestinatario
    {
        public string Calle { get; set; }
        public string NumeroExterior { get; set; }
        public string NumeroInterior { get; set; }
        public string Colonia { get; set; }
        public string Localidad { get; set; }
        public string Referencia { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string CodigoPostal { get; set; }

        public class FieldNames
        {
            public virtual string Calle { get { return "DestinatarioCalle"; } }
            public virtual string NumeroExterior { get { return "DestinatarioNumeroExterior"; } }
            public virtual string NumeroInterior { get { return "DestinatarioNumeroInterior"; } }
            public virtual string Colonia { get { return "DestinatarioColonia"; } }
            public virtual string Localidad { get { return "DestinatarioLocalidad"; } }
            public virtual string Referencia { get { return "DestinatarioReferencia"; } }
            public virtual string Municipio { get { return "DestinatarioMunicipio"; } }
            public virtual string Estado { get { return "DestinatarioEstado"; } }
            public virtual string Pais { get { return "DestinatarioPais"; } }
            public virtual string CodigoPostal { get { return "DestinatarioCodigoPostal"; } }
        }
    }

    /// <summary>One good of the complement with its specific descriptions.</summary>
    public class CLS_Mercancia
    {
        public string NoIdentificacion { get; set; }
        public string FraccionArancelaria { get; set; }
        public string UnidadAduana { get; set; }
        public decimal CantidadAduana { get; set; }
        public decimal ValorUnitarioAduana { get; set; }
        public decimal ValorDolares { get; set; }
        public List<CLS_DescripcionEspecifica> DescripcionesEspecificas { get; set; } = new List<CLS_DescripcionEspecifica>();

        /// <summary>The columns of the goods book; OperacionId is the complement the good belongs to.</summary>
        public class FieldNames
        {
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string NoIdentificacion { get { return "NoIdentificacion"; } }
            public virtual string FraccionArancelaria { get { return "FraccionArancelaria"; } }
            public virtual string UnidadAduana { get { return "UnidadAduana"; } }
            public virtual string CantidadAduana { get { return "CantidadAduana"; } }
            public virtual string ValorUnitarioAduana { get { return "ValorUnitarioAduana"; } }
            public virtual string ValorDolares { get { return "ValorDolares"; } }
        }
    }

    public class CLS_DescripcionEspecifica
    {
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string SubModelo { get; set; }
        public string NumeroSerie { get; set; }

        /// <summary>The columns of the specific-description book; OperacionId is the good it describes.</summary>
        public class FieldNames
        {
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string Marca { get { return "Marca"; } }
            public virtual string Modelo { get { return "Modelo"; } }
            public virtual string SubModelo { get { return "SubModelo"; } }
            public virtual string NumeroSerie { get { return "NumeroSerie"; } }
        }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.DataLayer.Guardata
{
    /// <summary>The foreign-trade DAO: the books and field names it works with.</summary>
    public class CLS_gComercioExteriorDAO
    {
        public virtual string BookName { get { return "ComercioExterior"; } }
        public virtual string BookName2 { get { return "ComercioExteriorMercancia"; } }
        public virtual string BookName3 { get { return "MercanciaDescripcionEspecifica"; } }
        public virtual CLS_ComercioExteriorInfo.FieldNames FieldName { get { return new CLS_ComercioExteriorInfo.FieldNames(); } }
        public virtual CLS_Mercancia.FieldNames FieldName2 { get { return new CLS_Mercancia.FieldNames(); } }
        public virtual CLS_DescripcionEspecifica.FieldNames FieldName3 { get { return new CLS_DescripcionEspecifica.FieldNames(); } }
        public virtual CLS_Emisor.FieldNames FieldName4 { get { return new CLS_Emisor.FieldNames(); } }
        public virtual CLS_Propietario.FieldNames FieldName5 { get { return new CLS_Propietario.FieldNames(); } }
        public virtual CLS_Receptor.FieldNames FieldName6 { get { return new CLS_Receptor.FieldNames(); } }
        public virtual CLS_Destinatario.FieldNames FieldName7 { get { return new CLS_Destinatario.FieldNames(); } }
        public virtual CLS_DomicilioEmisor.FieldNames FieldName8 { get { return new CLS_DomicilioEmisor.FieldNames(); } }
        public virtual CLS_DomicilioReceptor.FieldNames FieldName9 { get { return new CLS_DomicilioReceptor.FieldNames(); } }
        public virtual CLS_DomicilioDestinatario.FieldNames FieldName10 { get { return new CLS_DomicilioDestinatario.FieldNames(); } }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.BusinessLayer.Guardata
{
    /// <summary>The foreign-trade BAL: its DAO, books and field names, and the structures of its three books.</summary>
    public class CLS_gComercioExteriorBAL
    {
        protected CLS_gComercioExteriorDAO _ComercioExteriorDAO;

        public virtual string BookName { get { return "ComercioExterior"; } }
        public virtual string BookName2 { get { return "ComercioExteriorMercancia"; } }
        public virtual string BookName3 { get { return "MercanciaDescripcionEspecifica"; } }
        public virtual string Modulo { get { return "Facturak"; } }
        public virtual CLS_ComercioExteriorInfo.FieldNames FieldName { get { return new CLS_ComercioExteriorInfo.FieldNames(); } }
        public virtual CLS_Mercancia.FieldNames FieldName2 { get { return new CLS_Mercancia.FieldNames(); } }
        public virtual CLS_DescripcionEspecifica.FieldNames FieldName3 { get { return new CLS_DescripcionEspecifica.FieldNames(); } }
        public virtual CLS_Emisor.FieldNames FieldName4 { get { return new CLS_Emisor.FieldNames(); } }
        public virtual CLS_Propietario.FieldNames FieldName5 { get { return new CLS_Propietario.FieldNames(); } }
        public virtual CLS_Receptor.FieldNames FieldName6 { get { return new CLS_Receptor.FieldNames(); } }
        public virtual CLS_Destinatario.FieldNames FieldName7 { get { return new CLS_Destinatario.FieldNames(); } }
        public virtual CLS_DomicilioEmisor.FieldNames FieldName8 { get { return new CLS_DomicilioEmisor.FieldNames(); } }
        public virtual CLS_DomicilioReceptor.FieldNames FieldName9 { get { return new CLS_DomicilioReceptor.FieldNames(); } }
        public virtual CLS_DomicilioDestinatario.FieldNames FieldName10 { get { return new CLS_DomicilioDestinatario.FieldNames(); } }

        /// <summary>The complement book: its attributes, the owner, and the issuer, receiver and addressee with their addresses.</summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_ComercioExteriorInfo.FieldNames f = FieldName;
            AddColumns(columns, "NUMERO", f.OperacionId);
            AddColumns(columns, "TEXTO", f.Version, f.TipoOperacion, f.ClaveDePedimento, f.NumCertificadoOrigen, f.NumeroExportadorConfiable, f.Incoterm, f.MotivoTraslado);
            AddColumns(columns, "NUMERO", f.CertificadoOrigen, f.Subdivision, f.TipoCambioUSD, f.TotalUSD);
            AddColumns(columns, "TEXTO", f.Observaciones, FieldName5.NumRegIdTrib, FieldName5.ResidenciaFiscal, FieldName4.Curp);
            CLS_DomicilioEmisor.FieldNames e = FieldName8;
            AddColumns(columns, "TEXTO", e.Calle, e.NumeroExterior, e.NumeroInterior, e.Colonia, e.Localidad, e.Referencia, e.Municipio, e.Estado, e.Pais, e.CodigoPostal);
            AddColumns(columns, "TEXTO", FieldName6.Curp, FieldName6.NumRegIdTrib);
            CLS_DomicilioReceptor.FieldNames r = FieldName9;
            AddColumns(columns, "TEXTO", r.Calle, r.NumeroExterior, r.NumeroInterior, r.Colonia, r.Localidad, r.Referencia, r.Municipio, r.Estado, r.Pais, r.CodigoPostal);
            AddColumns(columns, "TEXTO", FieldName7.Curp, FieldName7.NumRegIdTrib, FieldName7.Rfc, FieldName7.Nombre);
            CLS_DomicilioDestinatario.FieldNames d = FieldName10;
            AddColumns(columns, "TEXTO", d.Calle, d.NumeroExterior, d.NumeroInterior, d.Colonia, d.Localidad, d.Referencia, d.Municipio, d.Estado, d.Pais, d.CodigoPostal);
            return Book(AssemblyName, BookName, "Comercio Exterior", columns);
        }

        /// <summary>The goods book.</summary>
        public CLS_BookStructure GetBookStructure2(string AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_Mercancia.FieldNames f = FieldName2;
            AddColumns(columns, "NUMERO", f.OperacionId);
            AddColumns(columns, "TEXTO", f.NoIdentificacion, f.FraccionArancelaria, f.UnidadAduana);
            AddColumns(columns, "NUMERO", f.CantidadAduana, f.ValorUnitarioAduana, f.ValorDolares);
            return Book(AssemblyName, BookName2, "Mercancias de Comercio Exterior", columns);
        }

        /// <summary>The book of the goods' specific descriptions.</summary>
        public CLS_BookStructure GetBookStructure3(string AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_DescripcionEspecifica.FieldNames f = FieldName3;
            AddColumns(columns, "NUMERO", f.OperacionId);
            AddColumns(columns, "TEXTO", f.Marca, f.Modelo, f.SubModelo, f.NumeroSerie);
            return Book(AssemblyName, BookName3, "Descripciones Especificas de Mercancias", columns);
        }

        static void AddColumns(CLS_Template_Field_Collection columns, string fieldType, params string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
                columns.Add(new CLS_Template_Fields { Coord_X = 5, Coord_Y = 5 + columns.Count * 20, Description = fieldName, Documentation = fieldName,
                    FieldName = fieldName, FieldType = fieldType, Length = fieldType == "TEXTO" ? 500 : 10, Letter = "", SectionType = 'E',
                    TabIndex = columns.Count * 5, Width = fieldType == "TEXTO" ? 400 : 112 });
        }

        CLS_BookStructure Book(string AssemblyName, string bookName, string description, CLS_Template_Field_Collection columns)
        {
            CLS_BookInfo book = new CLS_BookInfo { ActualFolio = 1, InitialFolio = 1, LastUser = gUsuario.Login, Name = bookName,
                Description = description, HeaderTableName = bookName, Status = CLS_BookInfo.eStatus.Activo };
            CLS_Template template = new CLS_Template { Description = bookName, Version = "1.0", Fields = columns };
            return new CLS_BookStructure(AssemblyName, book, description + " (" + Modulo + ")", template);
        }
    }
}
