/*
 * Holds one folio series as a plain data object: issuer RFC, operation type, approval number and
 * year, and the folio range. It also carries the individual folios, an XML form of them, and
 * several flags. Every property is a direct get/set over its private field with no validation. The
 * nested DataBaseFieldName lists column names for these values.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.Logger.Class;
using LORVAVEX.MINETRA.Satelites.Facturak;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_SerieInfo
    {


      #region "DataBase Field Name"

      /// <summary>
      /// The constants are private, so only code inside this nested class can read them.
      /// </summary>
      public class DataBaseFieldName
      {
        private const string m_ID				= "NUM_DOC";  
				private const string m_RFC = "RFC";
        private const string m_OperationType = "OperationType";
        private const string m_Serie					= "Serie";  
				private const string m_ApprovalNumber = "ApprovalNumber";
				private const string m_ApprovalYear = "ApprovalYear";
				private const string m_FirstFolio			  = "FirstFolio";
				private const string m_LastFolio			  = "LastFolio";
				private const string m_NextFolio			  = "NextFolio";  
        private const string m_FOLIOS = "FOLIOS";
        private const string m_Active = "Active";
				private const string m_SerialKey = "SerialKey";
        private const string m_XmlFolios = "XmlFolios";
        private const string m_BookId = "BookId";
        private const string m_TimbraFactura = "TimbraFactura";
        private const string m_OmitirFactura = "OmitirFactura";
      }

      #endregion


      #region "Declaraciones"

      private int _Id;
      private string _RFC;
			private int    _OperationType;
      private string _Serie;
      private int    _ApprovalNumber;
      private int _ApprovalYear;
			/// <summary>
			/// FirstFolio, LastFolio and NextFolio are long, and no setter enforces FirstFolio
			/// &lt;= NextFolio &lt;= LastFolio; callers must keep the range consistent.
			/// </summary>
			private long	  _FirstFolio;
      private long _LastFolio;
      private long _NextFolio;  
      /// <summary>
      /// Null until assigned; the setter stores the list reference given, so later changes to that
      /// list show through FOLIOS.
      /// </summary>
      private List<CLS_FoliosInfo> _FOLIOS;
      private bool _Active;
			private string _SerialKey;
      private string _XmlFolios;
      private int _BookId;
      /// <summary>
      /// TimbraFactura is held as a string while OmitirFactura is a bool, so the two flags are set
      /// and tested differently.
      /// </summary>
      private string _TimbraFactura;
      private bool _OmitirFactura;

      /// <summary>
      /// A public field rather than a property; it defaults to false and is not backed by any
      /// DataBaseFieldName entry.
      /// </summary>
      public bool IsRetencion;
      #endregion



      #region "Propiedades"

      public int Id
      {
        get { return _Id; }
        set { _Id = value; }
      }

      public string RFC
      {
        get { return _RFC; }
        set { _RFC = value; }
      }

      /// <summary>
      /// The casts are between int and int, so the value passes through unchanged.
      /// </summary>
      public int OperationType
      {
        get { return (int)_OperationType; }
        set { _OperationType = (int)value; }
      }

      public string Serie
      {
        get { return _Serie; }
        set { _Serie = value; }
      }

      public int ApprovalNumber
      {
        get { return _ApprovalNumber; }
        set { _ApprovalNumber = value; }
      }

      public int ApprovalYear
			{
				get { return _ApprovalYear; }
				set { _ApprovalYear = value; }
      }

      public long FirstFolio
      {
        get { return _FirstFolio; }
        set { _FirstFolio = value; }
      }

      public long LastFolio
      {
        get { return _LastFolio; }
        set { _LastFolio = value; }
      }

      public long NextFolio
      {
        get { return _NextFolio; }
        set { _NextFolio = value; }
      }

      public List<CLS_FoliosInfo> FOLIOS
      {
        get { return _FOLIOS; }
        set { _FOLIOS = value; }
      }

      public bool Active
      {
        get { return _Active; }
        set { _Active = value; }
      }

			public string SerialKey
			{
				get { return _SerialKey; }
				set { _SerialKey = value; }
      }

      public string XmlFolios
      {
        get { return _XmlFolios; }
        set { _XmlFolios = value; }
      }

      public int BookId
      {
        get { return _BookId; }
        set { _BookId = value; }
      }

      public string TimbraFactura
      {
        get { return _TimbraFactura; }
        set { _TimbraFactura = value; }
      }

      public bool OmitirFactura
      {
        get { return _OmitirFactura; }
        set { _OmitirFactura = value; }
      }
      #endregion

    }
}
