using System;
using System.Collections.Generic;
using System.Data;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Clase de logica de negocio para el catalogo de estatus de investigacion, los valores que
    /// CambiarEstatusInvestigacion escribe en el campo EstatusInvestigacion de los books del articulo 69.
    /// </summary>
    public class CLS_EstatusInvestigacionBAL
    {
        #region Declaraciones
        /// <summary>
        /// Ningun archivo nombra este book; se llama como el campo que alimenta.
        /// </summary>
        public const String BookName = "EstatusInvestigacion";
        public const String TemplateVersion = "4.4.5.1";

        /// <summary>
        /// Estatus por omision. Ningun archivo los nombra; son los pasos de una investigacion.
        /// </summary>
        private static readonly String[] DefaultValues = { "Sin Investigar", "En Investigacion", "Investigado" };

        public String ConnectionString { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_EstatusInvestigacionBAL()
        {
            ConnectionString = CONFIG.SystemConnectionString;
        }
        #endregion

        /// <summary>
        /// Guarda los estatus por omision que el book aun no tiene, asi que una segunda llamada no
        /// agrega nada.
        /// </summary>
        public void InstallDefaultValues()
        {
            try
            {
                CLS_MAESTRA maestroDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                String HeaderTableName = maestroDAL.GetHeaderTableName(BookName);
                if (String.IsNullOrEmpty(HeaderTableName))
                    return;

                HashSet<String> Existentes = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
                DataTable dt = SqlHelper.ExecuteDatatable(String.Format("select Estatus from {0} where num_doc>0", HeaderTableName), ConnectionString);
                foreach (DataRow row in dt.Rows)
                    Existentes.Add(row["Estatus"].ToString());

                foreach (String Estatus in DefaultValues)
                {
                    if (Existentes.Contains(Estatus))
                        continue;
                    List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>();
                    lstHeader.Add(new CLS_FieldValues("Estatus", Estatus, ModEnums.FieldType.Character));
                    Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                String msg = "InstallDefaultValues: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        #region XMLStructures

        /// <summary>
        /// Obtiene la estructura del book de estatus de investigacion
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        public CLS_BookStructure GetBookStructure(String _AssemblyName)
        {
            try
            {
                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                CLS_BookStructure_BAL.AddColumn(columns, "Estatus", "Estatus", "TEXTO");

                return CLS_BookStructure_BAL.GetBookStructure(_AssemblyName, BookName, "Estatus de Investigacion",
                    "Book para almacenar los estatus de investigacion de los RFC del articulo 69.", TemplateVersion, columns);
            }
            catch (Exception ex)
            {
                String msg = "GetBookStructure: " + ex.Message;
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }
        #endregion
    }
}
