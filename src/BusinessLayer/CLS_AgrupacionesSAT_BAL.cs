using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para las agrupaciones de los comprobantes del SAT. Cada comprobante
    /// importado queda en la agrupacion por omision ("Sin Clasificar") de su origen y tipo.
    /// </summary>
    public class CLS_AgrupacionesSAT_BAL
    {
        #region Declaraciones
        /// <summary>
        /// Ningun archivo nombra este book; se llama como los demas books SAT (gMaestraSAT, gRecibosSAT).
        /// </summary>
        public const String BookName = "gAgrupacionesSAT";
        public const String TemplateVersion = "4.4.5.1";
        public const String NombreSinClasificar = "Sin Clasificar";

        /// <summary>
        /// Los origenes que el codigo compara y los tipos de comprobante como los deja CLS_IoXML_BAL:
        /// 3.2 ingreso, egreso y traslado; 3.3 ademas pago (getTipoComprobante).
        /// </summary>
        private static readonly String[] Origenes = { "Clientes", "Proveedores", "Recibos de Nómina" };
        private static readonly String[] TiposComprobante = { "ingreso", "egreso", "traslado", "pago" };

        private CLS_AgrupacionesSATFieldNames Fields = new CLS_AgrupacionesSATFieldNames();

        public String ConnectionString { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_AgrupacionesSAT_BAL()
        {
            ConnectionString = CONFIG.SystemConnectionString;
        }
        #endregion

        /// <summary>
        /// Obtiene la agrupacion por omision del origen y tipo de comprobante, o null si no hay.
        /// </summary>
        public CLS_AgrupacionesInfo GetAgrupacionSinClasificar(String origen, String tipo)
        {
            String HeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            DataTable dt = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND {1} = @Origen AND {2} = @Tipo AND {3} = 1 ORDER BY NUM_DOC",
                HeaderTableName, Fields.Origen, Fields.TipoComprobante, Fields.IsDefault),
                ConnectionString, new Hashtable() { { "@Origen", origen }, { "@Tipo", tipo } });
            if (dt.Rows.Count == 0)
                return null;

            DataRow row = dt.Rows[0];
            return new CLS_AgrupacionesInfo()
            {
                Id = Convert.ToInt32(row[Fields.Id]),
                Nombre = row[Fields.Nombre].ToString(),
                Origen = row[Fields.Origen].ToString(),
                TipoComprobante = row[Fields.TipoComprobante].ToString()
            };
        }

        /// <summary>
        /// Guarda la agrupacion por omision de cada origen y tipo de comprobante que aun no la tiene,
        /// asi que una segunda llamada no agrega nada.
        /// </summary>
        public void FillDefaulDataBase()
        {
            try
            {
                foreach (String Origen in Origenes)
                    foreach (String Tipo in TiposComprobante)
                    {
                        if (GetAgrupacionSinClasificar(Origen, Tipo) != null)
                            continue;
                        List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                        lstHeader.Add(new CLS_FieldValues(Fields.Nombre, NombreSinClasificar, ModEnums.FieldType.FftString));
                        lstHeader.Add(new CLS_FieldValues(Fields.ParentId, "0", ModEnums.FieldType.FftNumeric));
                        lstHeader.Add(new CLS_FieldValues(Fields.Origen, Origen, ModEnums.FieldType.FftString));
                        lstHeader.Add(new CLS_FieldValues(Fields.TipoComprobante, Tipo, ModEnums.FieldType.FftString));
                        lstHeader.Add(new CLS_FieldValues(Fields.IsDefault, "1", ModEnums.FieldType.FftNumeric));
                        Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
                    }
            }
            catch (Exception ex)
            {
                String msg = "FillDefaulDataBase: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book de agrupaciones
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_BookStructure_BAL.AddColumn(columns, Fields.Nombre, "Nombre", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, Fields.ParentId, "Agrupacion Padre", "NUMERO");
            CLS_BookStructure_BAL.AddColumn(columns, Fields.Origen, "Origen", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, Fields.TipoComprobante, "Tipo de Comprobante", "TEXTO");
            CLS_BookStructure_BAL.AddColumn(columns, Fields.IsDefault, "Por Omision", "SINO");
            return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, BookName, "Agrupaciones SAT",
                "Book para almacenar las agrupaciones de los comprobantes.", TemplateVersion, columns);
        }

        #endregion
    }
}
