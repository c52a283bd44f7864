/*
 * Manages the single general configuration record through a data-layer object that is created in
 * the constructor. It reads the record and, when the book has no rows yet, inserts a default
 * record. It also describes the book's template to the shared book builder. The ConnectionString
 * property writes straight through to that data-layer object. Set it before calling the read or
 * insert methods, so they run against the intended database.
 */
using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para la configuracion general (book SATBrowserConfig)
    /// </summary>
    public class CLS_GeneralConfig_BAL
    {
        #region Declaraciones
        /// <summary>
        /// This object is created once per instance and is never replaced. All reads, inserts and
        /// the connection string go through it.
        /// </summary>
        private CLS_GeneralConfig_DAL m_GeneralConfigDAL;
        public const String TemplateVersion = "4.4.5.1";

        /// <summary>
        /// There is no local copy of the connection string. Getting or setting this property reads
        /// or changes the data-layer object directly.
        /// </summary>
        public String ConnectionString
        {
            get { return m_GeneralConfigDAL.ConnectionString; }
            set { m_GeneralConfigDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_GeneralConfig_BAL()
        {
            m_GeneralConfigDAL = new CLS_GeneralConfig_DAL();
        }
        #endregion

        /// <summary>
        /// Obtiene los datos generales de configuracion.
        /// </summary>
        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            return m_GeneralConfigDAL.GetGeneralConfigInfo();
        }

        /// <summary>
        /// Guarda la configuracion por omision cuando el book no tiene registros.
        /// </summary>
        public void FillDefaultDAtabase()
        {
            // The default record is inserted only when the book is empty. Calling this method
            // again after any row exists does nothing, so it does not create duplicates.
            if (m_GeneralConfigDAL.IsGeneralConfigEmpty())
            {
                // Text settings start as empty strings, the date type defaults to "Fecha de
                // Timbrado" and the interval starts at one day. Properties not set here keep the
                // defaults of the info class.
                m_GeneralConfigDAL.Insert(new CLS_GeneralConfig_Info()
                {
                    TipoFecha = "Fecha de Timbrado",
                    FolderFacturasEmitidas = string.Empty,
                    FolderFacturasRecibidas = string.Empty,
                    FolderRetencionesEmitidas = string.Empty,
                    FolderRetencionesRecibidas = string.Empty,
                    ImportXMLPath = string.Empty,
                    ImportErrorPath = string.Empty,
                    ImportProcessedPath = string.Empty,
                    ContrasenaSAT = string.Empty,
                    FormatOutputName = string.Empty,
                    IDProyEspirit = string.Empty,
                    IntervalDays = 1
                });
            }
        }

        #region XMLStructures

        /// <summary>
        /// Obtiene la estrutura de la forma de configuracion general
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            // Any failure while the columns are built or the structure is requested is caught
            // below and raised again with a prefixed message.
            try
            {
                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                CLS_BookStructure_BAL.AddColumn(columns, "TipoFecha", "Tipo de Fecha", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirfacEmitidas", "Facturas Emitidas", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirfacRecibidas", "Facturas Recibidas", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirRetEmitidas", "Retenciones Emitidas", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirRetRecibidas", "Retenciones Recibidas", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirImport", "Carpeta de Importacion", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirProcessed", "Carpeta de Procesados", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "dirError", "Carpeta de Errores", "TEXTO");
                // The SINO columns are yes/no flags. Each import option is its own flag.
                CLS_BookStructure_BAL.AddColumn(columns, "importClient", "Importar Clientes", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "importProduct", "Importar Productos", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "importSupplier", "Importar Proveedores", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "importSupplierProduct", "Importar Productos de Proveedor", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "importTrabajador", "Importar Trabajadores", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "importTrabajadorProduct", "Importar Conceptos de Trabajador", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "MostrarImpuestos", "Mostrar Impuestos", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "MostrarImpuestosSum", "Mostrar Suma de Impuestos", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "MostrarImpuestosDet", "Mostrar Detalle de Impuestos", "SINO");
                // The SAT password is stored with the CLAVE field type.
                CLS_BookStructure_BAL.AddColumn(columns, "ContrasenaSAT", "Contraseña SAT", "CLAVE");
                CLS_BookStructure_BAL.AddColumn(columns, "FormatOutputName", "Formato de Nombre de Salida", "TEXTO");
                CLS_BookStructure_BAL.AddColumn(columns, "ImportarEspirit", "Importar Espirit", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "IDProyEspirit", "Proyecto Espirit", "TEXTO");
                // IntervalDays is numeric, and the default record sets it to 1.
                CLS_BookStructure_BAL.AddColumn(columns, "IntervalDays", "Dias por Intervalo", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, "TryMonth", "Intentar por Mes", "SINO");
                CLS_BookStructure_BAL.AddColumn(columns, "PartDay1", "Particion del Dia 1", "NUMERO");
                CLS_BookStructure_BAL.AddColumn(columns, "PartDay2", "Particion del Dia 2", "NUMERO");

                return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, CLS_GeneralConfig_DAL.BookName, "Configuracion General",
                    "Book para almacenar la configuracion general.", TemplateVersion, columns);
            }
            catch (Exception ex)
            {
                // The message is written to the console and raised as a plain Exception with the
                // "GetBookStructure: " prefix. Callers get the message text, not the original
                // exception object.
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #endregion
    }
}
