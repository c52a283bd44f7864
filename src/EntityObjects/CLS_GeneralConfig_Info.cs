/*
 * Holds one record of general settings as plain state: folder and import paths, automatic-import
 * switches, other boolean switches, and integer values, each kept in a private field behind a
 * get/set property. A nested FieldNames class pairs every property with a constant string name, so
 * code that reads or writes the record by name can use those constants instead of literals.
 * Nothing here validates, orders or relates the values. Any rule between them lives in the code
 * that fills or reads an instance.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
	/// <summary>
	/// A new instance starts with every string null, every bool false and every int zero, as C#
	/// gives unassigned fields, so callers that need other starting values must set them.
	/// </summary>
	public class CLS_GeneralConfig_Info
    {
		#region Campos
		
		/// <summary>
		/// Each field is read and written only through its matching property below, and nothing
		/// else in the class touches it.
		/// </summary>
		private int _id;
        private string _tipoFecha;
        private string _folderFacturasEmitidas;
		private string _folderFacturasRecibidas;
        private string _folderRetencionesEmitidas;
        private string _folderRetencionesRecibidas;
        private string _importXMLPath;
        private string _importErrorPath;
        private string _importProcessedPath;
        private bool _autoImmportClient;
        private bool _autoImmportSupplier;
        private bool _autoImmportTrabajador;
        private bool _autoImmportProduct;
        private bool _autoImmportSupplierProduct;
        private bool _autoImmportTrabajadorProduct;
        private bool _MostrarImpuestos;
        private bool _MostrarImpuestosSum;
        private bool _MostrarImpuestosDet;
		private bool _importarespirit;
		private string _idproyespirit;
        private string _contrasenaSAT;
        private string _formatOutputName;
        private int _intervalDays;
        private bool _tryMonth;
        private int _partDay1;
        private int _partDay2;
        #endregion
		
		#region Propiedades

        /// <summary>
        /// Id stays zero until set, so this class alone cannot tell a zero Id from an unset one.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string TipoFecha
        {
            get { return _tipoFecha; }
            set { _tipoFecha = value; }
        }
		public string FolderFacturasEmitidas
        {
            get { return _folderFacturasEmitidas; }
            set { _folderFacturasEmitidas = value; }
        }
		public string FolderFacturasRecibidas
		{
			get { return _folderFacturasRecibidas; }
			set { _folderFacturasRecibidas = value; }
		}
        public string FolderRetencionesEmitidas
        {
            get { return _folderRetencionesEmitidas; }
            set { _folderRetencionesEmitidas = value; }
        }
        public string FolderRetencionesRecibidas
        {
            get { return _folderRetencionesRecibidas; }
            set { _folderRetencionesRecibidas = value; }
        }
		public string ImportXMLPath
		{
			get { return _importXMLPath; }
			set { _importXMLPath = value; }
		}
        public string ImportErrorPath
        {
            get { return _importErrorPath; }
            set { _importErrorPath = value; }
        }
        public string ImportProcessedPath
        {
            get { return _importProcessedPath; }
            set { _importProcessedPath = value; }
        }
        public bool AutoImmportClient
        {
            get { return _autoImmportClient; }
            set { _autoImmportClient = value; }
        }
        public bool AutoImmportSupplier
        {
            get { return _autoImmportSupplier; }
            set { _autoImmportSupplier = value; }
        }
        public bool AutoImmportTrabajador
        {
            get { return _autoImmportTrabajador; }
            set { _autoImmportTrabajador = value; }
        }
        public bool AutoImmportProduct
        {
            get { return _autoImmportProduct; }
            set { _autoImmportProduct = value; }
        }
        /// <summary>
        /// Unlike the three properties above, this one and the next spell Import with one m, though
        /// they still read and write the double-m fields.
        /// </summary>
        public bool AutoImportSupplierProduct
        {
            get { return _autoImmportSupplierProduct; }
            set { _autoImmportSupplierProduct = value; }
        }
        public bool AutoImportTrabajadorProduct
        {
            get { return _autoImmportTrabajadorProduct; }
            set { _autoImmportTrabajadorProduct = value; }
        }
        public bool MostrarImpuestos
        {
            get { return _MostrarImpuestos; }
            set { _MostrarImpuestos = value; }
        }
        public bool MostrarImpuestosSum
        {
            get { return _MostrarImpuestosSum; }
            set { _MostrarImpuestosSum = value; }
        }
        public bool MostrarImpuestosDet
        {
            get { return _MostrarImpuestosDet; }
            set { _MostrarImpuestosDet = value; }
        }

		/// <summary>
		/// ImportarEspirit and IDProyEspirit are stored separately, so setting the flag neither
		/// requires nor checks a value in IDProyEspirit.
		/// </summary>
		public bool ImportarEspirit
		{
			get { return _importarespirit; }
            set { _importarespirit = value; }
        }
		public string IDProyEspirit
        {
			get { return _idproyespirit; }
            set { _idproyespirit = value; }
        }
        public string ContrasenaSAT
        {
            get { return _contrasenaSAT; }
            set { _contrasenaSAT = value; }
        }
        public string FormatOutputName
        {
            get { return _formatOutputName; }
            set { _formatOutputName = value; }
        }
        /// <summary>
        /// IntervalDays accepts any int, including zero or negative values, because the setter
        /// checks no range.
        /// </summary>
        public int IntervalDays
        {
            get { return _intervalDays; }
            set { _intervalDays = value; }
        }
        public bool TryMonth
        {
            get { return _tryMonth; }
            set { _tryMonth = value; }
        }
        /// <summary>
        /// PartDay1 and PartDay2 are independent ints: nothing requires one to be smaller than the
        /// other or to fall within any range.
        /// </summary>
        public int PartDay1
        {
            get { return _partDay1; }
            set { _partDay1 = value; }
        }
        public int PartDay2
        {
            get { return _partDay2; }
            set { _partDay2 = value; }
        }
        #endregion

		#region Campos de Base de Datos

		/// <summary>
		/// FieldNames holds only const strings, referenced as CLS_GeneralConfig_Info.FieldNames.X.
		/// Because they are const, their values are compiled into each caller, so changing one
		/// requires rebuilding every assembly that uses it. Most constants share their property's
		/// name, but the string values often differ, such as dirImport for ImportXMLPath or NUM_DOC
		/// for Id.
		/// </summary>
		public class FieldNames
		{
			public const string Id = "NUM_DOC";
            public const string FolderFacturasRecibidas = "dirfacRecibidas";
			public const string FolderFacturasEmitidas = "dirfacEmitidas";
            public const string FolderRetencionesRecibidas = "dirRetRecibidas";
            public const string FolderRetencionesEmitidas = "dirRetEmitidas";
            public const string TipoFecha = "TipoFecha";
            public const string ImportXMLPath = "dirImport";
            public const string ImportErrorPath = "dirError";
            public const string ImportProcessedPath = "dirProcessed";
            public const string AutoImportClient = "importClient";
            public const string AutoImportSupplier = "importSupplier";
            public const string AutoImportTrabajador = "importTrabajador";
            /// <summary>
            /// AutoImportProducts and the two constants after it use plural names, while the
            /// properties they pair with, AutoImmportProduct, AutoImportSupplierProduct and
            /// AutoImportTrabajadorProduct, are singular.
            /// </summary>
            public const string AutoImportProducts = "importProduct";
            public const string AutoImportSupplierProducts = "importSupplierProduct";
            public const string AutoImportTrabajadorProducts = "importTrabajadorProduct";
            public const string MostrarImpuestosSum = "MostrarImpuestosSum";
            public const string MostrarImpuestosDet = "MostrarImpuestosDet";
            public const string MostrarImpuestos = "MostrarImpuestos";
            public const string ImportarEspirit = "ImportarEspirit";
            public const string IDProyEspirit = "IDProyEspirit";
            public const string ContrasenaSAT = "ContrasenaSAT";
            public const string FormatOutputName = "FormatOutputName";
            public const string IntervalDays = "IntervalDays";
            public const string TryMonth = "TryMonth";
            public const string PartDay1 = "PartDay1";
            public const string PartDay2 = "PartDay2";
        }
		
		#endregion

	}
}
