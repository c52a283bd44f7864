// Stand-in for the sister satellite Facturak: its master-record, voucher and import-log entities,
// with the nested FieldNames that map each property to its column (a SAT subclass overrides them).
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Facturak.Entity
{
    /// <summary>The master record of an imported CFDI.</summary>
    public class CLS_gMaestraInfo
    {
        public int ID { get; set; }
        public string uuid { get; set; }
        public string VersionCFDI { get; set; }
        public string TipoComprobante { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public DateTime FechaFacturacion { get; set; }
        public string RFCEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string RazonSocialReceptor { get; set; }
        public double Subtotal { get; set; }
        public double Descuento { get; set; }
        public double Iva { get; set; }
        public double ISHPorcentaje { get; set; }
        public double ISHImporte { get; set; }
        public double Total { get; set; }
        public string Moneda { get; set; }
        public double TipoDeCambio { get; set; }
        public int Año { get; set; }
        public string Mes { get; set; }
        public string Origen { get; set; }
        public int AgrupacionId { get; set; }
        public bool Cancelado { get; set; }
        public bool CanceladoContabilizado { get; set; }
        public string AcuseCancelado { get; set; }
        public bool IsValid { get; set; }
        public string Informacion { get; set; }
        public string XML { get; set; }
        public int IdPDF { get; set; }
        public string ClaveNomina { get; set; }
        public string TipoNomina { get; set; }
        public string PeriodicidadPago { get; set; }
        public DateTime FechaPago { get; set; }
        public decimal MontoPago { get; set; }
        public string FormaDePago { get; set; }
        public string MetodoDePago { get; set; }
        public string LugarExpedicion { get; set; }

        /// <summary>The column of each property; a property without a column here is not stored.</summary>
        public class FieldNames
        {
            public virtual string ID { get { return "NUM_DOC"; } }
            public virtual string uuid { get { return "UUID"; } }
            public virtual string VersionCFDI { get { return "Version"; } }
            public virtual string TipoComprobante { get { return "TipoComprobante"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string Folio { get { return "Folio"; } }
            public virtual string FechaTimbrado { get { return "FechaTimbrado"; } }
            public virtual string FechaFacturacion { get { return "FechaFacturacion"; } }
            public virtual string RFCEmisor { get { return "RFCEmisor"; } }
            public virtual string RazonSocialEmisor { get { return "RazonSocialEmisor"; } }
            public virtual string RFCReceptor { get { return "RFCReceptor"; } }
            public virtual string RazonSocialReceptor { get { return "RazonSocialReceptor"; } }
            public virtual string Subtotal { get { return "Subtotal"; } }
            public virtual string Descuento { get { return "Descuento"; } }
            public virtual string Iva { get { return "Iva"; } }
            public virtual string ISHPorcentaje { get { return "ISHPorcentaje"; } }
            public virtual string ISHImporte { get { return "ISHImporte"; } }
            public virtual string Total { get { return "Total"; } }
            public virtual string Moneda { get { return "Moneda"; } }
            public virtual string TipoDeCambio { get { return "TipoCambio"; } }
            public virtual string Año { get { return "Anio"; } }
            public virtual string Mes { get { return "Mes"; } }
            public virtual string Origen { get { return "Origen"; } }
            public virtual string AgrupacionId { get { return "AgrupacionId"; } }
            public virtual string Cancelado { get { return "Cancelado"; } }
            public virtual string CanceladoContabilizado { get { return "CanceladoContabilizado"; } }
            public virtual string AcuseCancelado { get { return "AcuseCancelado"; } }
            public virtual string IsValid { get { return "IsValid"; } }
            public virtual string Informacion { get { return "Informacion"; } }
            public virtual string XML { get { return "Xml"; } }
            public virtual string IdPDF { get { return "IdPDF"; } }
            public virtual string ClaveNomina { get { return "ClaveNomina"; } }
            public virtual string TipoNomina { get { return "TipoNomina"; } }
            public virtual string PeriodicidadPago { get { return "PeriodicidadPago"; } }
            public virtual string FechaPago { get { return "FechaPago"; } }
            public virtual string MontoPago { get { return "MontoPago"; } }
            public virtual string FormaDePago { get { return "FormaDePago"; } }
            public virtual string MetodoDePago { get { return "MetodoDePago"; } }
            public virtual string LugarExpedicion { get { return "LugarExpedicion"; } }
        }
    }

    /// <summary>The voucher as printed: header data and its concept lines.</summary>
    public class CLS_gComprobanteInfo
    {
        public int Id { get; set; }
        public string UUID { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public string EmisorRFC { get; set; }
        public string EmisorRazonSocial { get; set; }
        public string EmisorCalle { get; set; }
        public string EmisorNoExterior { get; set; }
        public string EmisorColonia { get; set; }
        public string EmisorMunicipio { get; set; }
        public string EmisorEstado { get; set; }
        public string EmisorPais { get; set; }
        public string EmisorCodigoPostal { get; set; }
        public string ReceptorRFC { get; set; }
        public string ReceptorRazonSocial { get; set; }
        public string ReceptorCalle { get; set; }
        public string ReceptorNoExterior { get; set; }
        public string ReceptorColonia { get; set; }
        public string ReceptorMunicipio { get; set; }
        public string ReceptorEstado { get; set; }
        public string ReceptorPais { get; set; }
        public string ReceptorCodigoPostal { get; set; }
        public string ReceptorResidenciafiscal { get; set; }
        public string ReceptorNumregidtrib { get; set; }
        public string ReceptorUsoCFDI { get; set; }
        public string FormaDePago { get; set; }
        public string CondicionesDePago { get; set; }
        public string Confirmacion { get; set; }
        public string CfdiRelacionadoTipoRelacion { get; set; }
        public string CfdiRelacionadoUUID { get; set; }
        public string SelloCFD { get; set; }
        public string SelloSAT { get; set; }
        public string NoCertificadoSAT { get; set; }
        public string CantidadConLetra { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Descuento { get; set; }
        public decimal Iva { get; set; }
        public decimal Total { get; set; }
        public List<CLS_gComprobanteDetalleInfo> Detalle { get; set; } = new List<CLS_gComprobanteDetalleInfo>();

        /// <summary>The columns that join a voucher to its master record.</summary>
        public class FieldNames
        {
            public virtual string Id { get { return "NUM_DOC"; } }
            public virtual string IdgMaestra { get { return "IdgMaestra"; } }
            public virtual string UUID { get { return "UUID"; } }
        }
    }

    /// <summary>One concept line of a voucher with its transferred and withheld tax.</summary>
    public class CLS_gComprobanteDetalleInfo
    {
        public decimal Cantidad { get; set; }
        public string Unidad { get; set; }
        public string NoIdentificacion { get; set; }
        public string Descripcion { get; set; }
        public decimal valorUnitario { get; set; }
        public decimal Importe { get; set; }
        public string Clave { get; set; }
        public string ClaveProdServ { get; set; }
        public string ClaveUnidad { get; set; }
        public decimal DescuentoC { get; set; }
        public decimal Tras_Base { get; set; }
        public string Tras_Impuesto { get; set; }
        public string Tras_TipoFactor { get; set; }
        public decimal Tras_TasaoCuota { get; set; }
        public decimal Tras_Importe { get; set; }
        public decimal Ret_Base { get; set; }
        public string Ret_Impuesto { get; set; }
        public string Ret_TipoFactor { get; set; }
        public decimal Ret_TasaoCuota { get; set; }
        public decimal Ret_Importe { get; set; }
    }

    /// <summary>One entry of the import log.</summary>
    public class CLS_BitacoraInfo
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public string FullFileName { get; set; }
        public string XML { get; set; }
        public string Origen { get; set; }
        public string Usuario { get; set; }
        public string Evento { get; set; }
        public string Message { get; set; }
        public DateTime FechaImportacion { get; set; }
        public DateTime FechaDeEvento { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    /// <summary>The company whose vouchers are imported (the platform's company book).</summary>
    public class CLS_CompaniaInfo
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
    }
}
