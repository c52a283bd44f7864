using System;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para la configuracion general (book SATBrowserConfig)
    /// </summary>
    public class CLS_GeneralConfig_BAL
    {
        #region Declaraciones
        private CLS_GeneralConfig_DAL m_GeneralConfigDAL;
        public const String TemplateVersion = "4.4.5.1";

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
            if (m_GeneralConfigDAL.IsGeneralConfigEmpty())
            {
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
            try
            {
                String BookDescription = "Book para almacenar la configuracion general.";
                CLS_BookInfo oBookInfo = new CLS_BookInfo();

                oBookInfo.ActualFolio = 1;
                oBookInfo.InitialFolio = 1;
                oBookInfo.LastUser = gUsuario.Login;
                oBookInfo.Name = CLS_GeneralConfig_DAL.BookName;
                oBookInfo.Description = "Configuracion General";
                oBookInfo.HeaderTableName = CLS_GeneralConfig_DAL.BookName;
                oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                AddColumn(columns, "TipoFecha", "Tipo de Fecha", "TEXTO");
                AddColumn(columns, "dirfacEmitidas", "Facturas Emitidas", "TEXTO");
                AddColumn(columns, "dirfacRecibidas", "Facturas Recibidas", "TEXTO");
                AddColumn(columns, "dirRetEmitidas", "Retenciones Emitidas", "TEXTO");
                AddColumn(columns, "dirRetRecibidas", "Retenciones Recibidas", "TEXTO");
                AddColumn(columns, "dirImport", "Carpeta de Importacion", "TEXTO");
                AddColumn(columns, "dirProcessed", "Carpeta de Procesados", "TEXTO");
                AddColumn(columns, "dirError", "Carpeta de Errores", "TEXTO");
                AddColumn(columns, "importClient", "Importar Clientes", "SINO");
                AddColumn(columns, "importProduct", "Importar Productos", "SINO");
                AddColumn(columns, "importSupplier", "Importar Proveedores", "SINO");
                AddColumn(columns, "importSupplierProduct", "Importar Productos de Proveedor", "SINO");
                AddColumn(columns, "importTrabajador", "Importar Trabajadores", "SINO");
                AddColumn(columns, "importTrabajadorProduct", "Importar Conceptos de Trabajador", "SINO");
                AddColumn(columns, "MostrarImpuestos", "Mostrar Impuestos", "SINO");
                AddColumn(columns, "MostrarImpuestosSum", "Mostrar Suma de Impuestos", "SINO");
                AddColumn(columns, "MostrarImpuestosDet", "Mostrar Detalle de Impuestos", "SINO");
                AddColumn(columns, "ContrasenaSAT", "Contraseña SAT", "CLAVE");
                AddColumn(columns, "FormatOutputName", "Formato de Nombre de Salida", "TEXTO");
                AddColumn(columns, "ImportarEspirit", "Importar Espirit", "SINO");
                AddColumn(columns, "IDProyEspirit", "Proyecto Espirit", "TEXTO");
                AddColumn(columns, "IntervalDays", "Dias por Intervalo", "NUMERO");
                AddColumn(columns, "TryMonth", "Intentar por Mes", "SINO");
                AddColumn(columns, "PartDay1", "Particion del Dia 1", "NUMERO");
                AddColumn(columns, "PartDay2", "Particion del Dia 2", "NUMERO");

                CLS_Template oTemplateStructure = new CLS_Template();
                oTemplateStructure.Description = oBookInfo.Name;
                oTemplateStructure.Fields = columns;
                oTemplateStructure.Version = TemplateVersion;

                return new CLS_BookStructure(_AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
            }
            catch (Exception ex)
            {
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Agrega un campo de encabezado debajo del anterior.
        /// </summary>
        private static void AddColumn(CLS_Template_Field_Collection columns, String FieldName, String Description, String FieldType)
        {
            CLS_Template_Fields column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 5 + columns.Count * 20;
            column.Description = Description;
            column.Documentation = Description;
            column.FieldName = FieldName;
            column.FieldType = FieldType;
            column.isMandatory = false;
            column.Length = FieldType == "TEXTO" || FieldType == "CLAVE" ? 500 : 10;
            column.Letter = "";
            column.Read_Only = false;
            column.SectionType = 'E';
            column.TabIndex = columns.Count * 5;
            column.Width = FieldType == "TEXTO" ? 400 : 112;
            columns.Add(column);
        }
        #endregion
    }
}
