/*
 * Describes one received document record in plain fields: reception data, the company, customer
 * and vendor, the CFDI invoice data, the payment data, and a profit center with an invoice number.
 * The nested FielNames class gives the column name for each value as a public constant.
 * ColoresEstatus is a separate three-value status enum. Each property is a direct get/set over its
 * private field with no checks, so unset values keep their type defaults. Strings stay null,
 * numbers 0, and dates DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.Logger.Class;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_Paper_Info
    {

      /// <summary>
      /// Public const strings are copied into callers when they compile, so changing a value here
      /// takes effect elsewhere only after those callers are rebuilt.
      /// </summary>
      public class FielNames
      {
        /// <summary>
        /// The record key maps to the book's NUM_DOC column rather than a column named Id.
        /// </summary>
        public const string Id = "NUM_DOC"; 
        public const string DocumentCode = "DocumentCode"; 
        public const string ReceptionDate = "ReceptionDate"; 
        public const string BatchNumber = "BatchNumber"; 
        public const string CompanyCode = "CompanyCode"; 
        public const string CompanyName = "CompanyName"; 
        public const string CompanyRFC = "CompanyRFC"; 
        public const string CustomerNumber = "CustomerNumber"; 
        public const string CustomerName = "CustomerName"; 
        public const string CustomerRFC = "CustomerRFC"; 
        public const string VendorNumber = "VendorNumber"; 
        public const string VendorName = "VendorName"; 
        public const string VendorRFC = "VendorRFC"; 

        public const string CfdiDocumentType = "CfdiDocumentType"; 
        public const string CfdiUUID = "CfdiUUID"; 
        public const string CfdiMontoTotal = "CfdiMontoTotal"; 
        public const string CfdiMoneda = "CfdiMoneda"; 
        /// <summary>
        /// The value spells "cambio" in lowercase, unlike the constant's name, so refer to the
        /// constant rather than retyping the column name.
        /// </summary>
        public const string CfdiTipodeCambio = "CfdiTipodecambio"; 
        public const string CfdiTaxCode = "fdiTaxCode"; 
        public const string CfdiPaymentTerms = "CfdiPaymentTerms"; 
        public const string CfdiNumRegistroSAP = "CfdiNumRegistroSAP"; 
        public const string CfdiFechaRegistroSAP = "CfdiFechaRegistroSAP"; 

        public const string PaymentBanckName = "PaymentBanckName"; 
        public const string PaymentUUID = "PaymentUUID"; 
        public const string PaymentMontoTotal = "PaymentMontoTotal"; 
        public const string PaymentMoneda = "PaymentMoneda"; 
        public const string PaymentTipodeCambio = "PaymentTipodeCambio"; 
        public const string PaymentNumRegistroSAP = "PaymentNumRegistroSAP"; 
        public const string PaymentFechaRegistroSAP = "PaymentFechaRegistroSAP";

        public const string ProfitCenter = "ProfitCenter"; 
        public const string InvoiceDocNum = "InvoiceDocNum"; 
        
      }

    
      public enum ColoresEstatus { Todos = 0, Verde = 1, Rojo = 2 }

        #region "Declaraciones"

        private int _id;
        private string _DocumentCode;
        /// <summary>
        /// Defaults to DateTime.MinValue when never set; a stored record always needs this assigned
        /// explicitly.
        /// </summary>
        private DateTime _ReceptionDate;
        private int _BatchNumber;
        private string _CompanyCode;
        private string _CompanyName;
        private string _CompanyRFC;
        private string _CustomerNumber;
        private string _CustomerName;
        private string _CustomerRFC;
        private string _VendorNumber;
        private string _VendorName;
        private string _VendorRFC;

        private string _CfdiDocumentType;
        private string _CfdiUUID;
        /// <summary>
        /// Amounts and exchange rates are decimal, so they keep exact decimal digits, and they
        /// default to 0 when not filled.
        /// </summary>
        private decimal _CfdiMontoTotal;
        private string _CfdiMoneda;
        private decimal _CfdiTipodeCambio;
        /// <summary>
        /// Held as an int even though most other CFDI codes here are strings, so a non-numeric code
        /// cannot be stored in it.
        /// </summary>
        private int _CfdiTaxCode;
        private string _CfdiPaymentTerms;
        private string _CfdiNumRegistroSAP;
        /// <summary>
        /// Like the other date fields, stays DateTime.MinValue until the SAP posting date is
        /// assigned.
        /// </summary>
        private DateTime _CfdiFechaRegistroSAP;

        private string _PaymentBanckName;
        private string _PaymentUUID;
        private decimal _PaymentMontoTotal;
        private string _PaymentMoneda;
        private decimal _PaymentTipodeCambio;
        private string _PaymentNumRegistroSAP;
        /// <summary>
        /// The payment block mirrors the CFDI block: UUID, total, currency, exchange rate and SAP
        /// number and date, but it has no document type, tax code or payment terms.
        /// </summary>
        private DateTime _PaymentFechaRegistroSAP;

        private string _ProfitCenter;
        private string _InvoiceDocNum;
        
        #endregion



        #region "Propiedades"
        /// <summary>
        /// Carries the NUM_DOC value, so 0 means the record has not been assigned a key.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string DocumentCode
        {
            get { return _DocumentCode; }
            set { _DocumentCode = value; }
        }

        public DateTime ReceptionDate
        {
            get { return _ReceptionDate; }
            set { _ReceptionDate = value; }
        }

        public int BatchNumber
        {
            get { return _BatchNumber; }
            set { _BatchNumber = value; }
        }

        public string CompanyCode
        {
            get { return _CompanyCode; }
            set { _CompanyCode = value; }
        }

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        public string CompanyRFC
        {
            get { return _CompanyRFC; }
            set { _CompanyRFC = value; }
        }

        public string CustomerNumber
        {
            get { return _CustomerNumber; }
            set { _CustomerNumber = value; }
        }

        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        public string CustomerRFC
        {
            get { return _CustomerRFC; }
            set { _CustomerRFC = value; }
        }

        public string VendorNumber
        {
            get { return _VendorNumber; }
            set { _VendorNumber = value; }
        }

        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }

        public string VendorRFC
        {
            get { return _VendorRFC; }
            set { _VendorRFC = value; }
        }

        public string CfdiDocumentType
        {
            get { return _CfdiDocumentType; }
            set { _CfdiDocumentType = value; }
        }

        public string CfdiUUID
        {
            get { return _CfdiUUID; }
            set { _CfdiUUID = value; }
        }
        
        /// <summary>
        /// Total of the CFDI in its own currency, CfdiMoneda; it is not converted using
        /// CfdiTipodeCambio.
        /// </summary>
        public decimal CfdiMontoTotal
        {
            get { return _CfdiMontoTotal; }
            set { _CfdiMontoTotal = value; }
        }

        public string CfdiMoneda
        {
            get { return _CfdiMoneda; }
            set { _CfdiMoneda = value; }
        }
       
        /// <summary>
        /// Exchange rate stored alongside the amount; nothing here applies it, so conversions
        /// happen in the caller.
        /// </summary>
        public decimal CfdiTipodeCambio
        {
            get { return _CfdiTipodeCambio; }
            set { _CfdiTipodeCambio = value; }
        }

        public int CfdiTaxCode
        {
            get { return _CfdiTaxCode; }
            set { _CfdiTaxCode = value; }
        }

        public string CfdiPaymentTerms
        {
            get { return _CfdiPaymentTerms; }
            set { _CfdiPaymentTerms = value; }
        }
        public string CfdiNumRegistroSAP
        {
            get { return _CfdiNumRegistroSAP; }
            set { _CfdiNumRegistroSAP = value; }
        }

        /// <summary>
        /// DateTime, not nullable, so an empty SAP date cannot be told apart from
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CfdiFechaRegistroSAP
        {
            get { return _CfdiFechaRegistroSAP; }
            set { _CfdiFechaRegistroSAP = value; }
        }

        public string PaymentBanckName
        {
            get { return _PaymentBanckName; }
            set { _PaymentBanckName = value; }
        }

        public string PaymentUUID
        {
            get { return _PaymentUUID; }
            set { _PaymentUUID = value; }
        }

        /// <summary>
        /// Payment total in PaymentMoneda, kept separately from the CFDI total with no check that
        /// the two match.
        /// </summary>
        public decimal PaymentMontoTotal
        {
            get { return _PaymentMontoTotal; }
            set { _PaymentMontoTotal = value; }
        }

        public string PaymentMoneda
        {
            get { return _PaymentMoneda; }
            set { _PaymentMoneda = value; }
        }

        public decimal PaymentTipodeCambio
        {
            get { return _PaymentTipodeCambio; }
            set { _PaymentTipodeCambio = value; }
        }
        public string PaymentNumRegistroSAP
        {
            get { return _PaymentNumRegistroSAP; }
            set { _PaymentNumRegistroSAP = value; }
        }

        /// <summary>
        /// Same default rule as the CFDI date: DateTime.MinValue until assigned.
        /// </summary>
        public DateTime PaymentFechaRegistroSAP
        {
            get { return _PaymentFechaRegistroSAP; }
            set { _PaymentFechaRegistroSAP = value; }
        }


        /// <summary>
        /// ProfitCenter and InvoiceDocNum are free strings with no format check in this class.
        /// </summary>
        public string ProfitCenter
        {
            get { return _ProfitCenter; }
            set { _ProfitCenter = value; }
        }

        public string InvoiceDocNum
        {
            get { return _InvoiceDocNum; }
            set { _InvoiceDocNum = value; }
        }
        

        #endregion



    }
}
