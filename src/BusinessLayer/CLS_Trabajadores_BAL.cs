/*
 * Sets up, on demand, the default records used to browse workers and their payroll. These are
 * report definitions built from SQL supplied by CLS_Trabajadores_DAL, read-only subsets showing
 * them, an integrador linked to the worker subset, and buttons attached to a subset or an
 * integrador. Each GetOrCreate method first looks its record up by a fixed code or name and builds
 * and saves one only when the lookup comes back empty, so repeated calls reuse what exists.
 * Creation chains downward: GetOrCreateDefaultIntegrador calls
 * GetOrCreateDefaultSubsetTrabajadores, which calls getorCreateReportTrabajador.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

using GLOBAL = LORVAVEX.EVRERA.GLOBAL;

using SAT = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using SATEntity = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using BookBAL = LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using BookEntity = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using InternalBook = LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using DataCfd = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
 
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_Trabajadores_BAL
    {
        /// <summary>
        /// Name of the book a newly created default integrador is attached to; if no book has this
        /// name, GetOrCreateDefaultIntegrador saves nothing.
        /// </summary>
        public const string BookName = "eTrabajador";
        /// <summary>
        /// Both the lookup key and the stored Clave of the default integrador; changing it makes
        /// the next call create another integrador instead of finding the existing one.
        /// </summary>
        public const string m_DefaultIntegradorCode = "eIntegradorTrabajadores";

        /// <summary>
        /// Adds the payroll report button to the given subset unless a button with the same
        /// configuration id, program, section and prompt exists. Returns true in every case,
        /// including a non-positive subsetId, an existing button, or no icon file and so no save.
        /// </summary>
        public bool addButontoSubset(int subsetId)
        {
            string icon = "";
            int index = 0;
            // The print format id is fetched or created before the subsetId check, so this call
            // runs even when subsetId is zero or negative.
            SAT.CLS_ReciboSAT_BAL reciboSat = new SAT.CLS_ReciboSAT_BAL();
            int optionTypeId = reciboSat.GetOrCreateDefaultFormatPrint();
            if (subsetId > 0)
            {
                BookBAL.InternalBooks.CLS_Button btnBAL = new BookBAL.InternalBooks.CLS_Button();
                // Only these four fields are set at first because the object serves as the FindBy
                // filter; the rest are filled in only when nothing matches.
                BookEntity.InternalBooks.CLS_ButtonInfo btnInfo = new BookEntity.InternalBooks.CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Nómina",
                   
                };

                List<BookEntity.InternalBooks.CLS_ButtonInfo> bntLst = btnBAL.FindBy(btnInfo);
                if (bntLst == null || bntLst.Count <= 0)
                {
                    btnInfo.IdConfiguracion = subsetId;
                    btnInfo.ProgramName = "Minetra";
                    btnInfo.ProgramSectionName = "Subconjunto";
                    btnInfo.Prompt = "Visualizar Nómina";
                    btnInfo.MinetraOptionType = SATEntity.CLS_OptionTypeInfo.eMinetraElement.Report;
                    btnInfo.Description = "Mediante esta opción usted podrá visualizar la nómina del trabajador.";
                    btnInfo.ExeFullPath = "";
                    btnInfo.ExeParameters = "";
                    btnInfo.OptionTypeId = optionTypeId.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = BookEntity.InternalBooks.CLS_ButtonInfo.eType.MinetraSection;
                    btnInfo.MinetraParameters = "FILTER_RESP01=&ID";

                    icon = GetResourceIcon_Path("BtnVerRPT");
                    // Saving depends on the icon file existing; the index returned by Save is the
                    // id the icon is then uploaded against, with the current user's initials.
                    if (!String.IsNullOrEmpty(icon) && File.Exists(icon))
                    {
                        btnInfo.IconPath = icon;
                        index = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(index, icon,  GLOBAL.gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same find-then-create steps as addButontoSubset, but the button is of type ProgramExe
        /// and launches an external executable with placeholder parameters. Returns true in every
        /// case.
        /// </summary>
        public bool addTrabajadorButon2Integrador(int IntegradorId)
        {
            string icon = "";
            int index = 0;
            if (IntegradorId > 0)
            {
                BookBAL.InternalBooks.CLS_Button btnBAL = new BookBAL.InternalBooks.CLS_Button();
                BookEntity.InternalBooks.CLS_ButtonInfo btnInfo = new BookEntity.InternalBooks.CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "Comprobantes Por Trabajador"
                };

                List<BookEntity.InternalBooks.CLS_ButtonInfo> bntLst = btnBAL.FindBy(btnInfo);
                if (bntLst == null || bntLst.Count <= 0)
                {
                    btnInfo.IdConfiguracion = IntegradorId;
                    btnInfo.ProgramName = "Integrador";
                    btnInfo.ProgramSectionName = "IntegradorPrincipal";
                    btnInfo.Prompt = "Comprobantes Por Trabajador";
                    btnInfo.ProcessType = BookEntity.InternalBooks.CLS_ButtonInfo.eType.ProgramExe;
                    btnInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de nómina del trabajador.";
                    btnInfo.ExeFullPath = "AuditaNET.exe";
                    btnInfo.ExeParameters = "&USR &PASS ANBG &RFC";
                    btnInfo.Order = 1;

                    icon = GetResourceIcon_Path("BtnVerRPT");
                    if (!String.IsNullOrEmpty(icon) && File.Exists(icon))
                    {
                        btnInfo.IconPath = icon;
                        index = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(index, icon, GLOBAL.gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the embedded Reports_icon bitmap to a new file in a CXCTmp folder beside the
        /// executable and returns its path. The btn argument only names the file: for BtnVerRPT the
        /// name is BtnVerRPT_ plus the time as yyyyMMddHHmmss plus .PNG, so two calls in the same
        /// second share one path. Any exception reaches the caller.
        /// </summary>
        private string GetResourceIcon_Path(string btn)
        {
            string fullPath = "";
            string path = "";
            string fileName = "";
            try
            {
                path = Path.Combine(System.Windows.Forms.Application.StartupPath, "CXCTmp");
                fileName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                fullPath = Path.Combine(path, fileName);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                using (System.Drawing.Bitmap icon = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon) icon.Save(fullPath);
                return fullPath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the integrador stored under m_DefaultIntegradorCode, creating it on first use; a
        /// stored entity counts as found only when its Id is positive. If creation is needed but
        /// the eTrabajador book is missing, the lookup result is returned unchanged, which may be
        /// null or have a non-positive Id.
        /// </summary>
        public BookEntity.InternalBooks.CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador()
        {
            InternalBook.CLS_IntegradorConfigBAL integradorConfigBal = new InternalBook.CLS_IntegradorConfigBAL();
            BookEntity.InternalBooks.CLS_IntegradorConfigInfo entity = integradorConfigBal.GetEntityObject(m_DefaultIntegradorCode);
            if (entity != null && entity.Id > 0)
            {
                return entity;
            }
            else
            {
                BookBAL.CLS_Book BookBal = new BookBAL.CLS_Book();
                int bookId = BookBal.GetId(BookName);
                if (bookId > 0)
                {
                    BookEntity.InternalBooks.CLS_ScheduleConfigInfo schedule = new BookEntity.InternalBooks.CLS_ScheduleConfigInfo();
                    // A lookup result that is non-null but has a non-positive Id is reused and its
                    // fields overwritten.
                    if (entity == null) entity = new BookEntity.InternalBooks.CLS_IntegradorConfigInfo();
                    entity.BookId = bookId;
                    entity.Clave = m_DefaultIntegradorCode;
                    entity.Descripcion = "Integrador default del sistema para ver los trabajadores.";
                    entity.Nombre = "Integrador Trabajadores";
                    // The schedule object is never saved, so ScheduleId takes whatever Id a new
                    // CLS_ScheduleConfigInfo holds.
                    entity.ScheduleId = schedule.Id;
                    entity.UsarAgenda = true;
                    // The Id from Save is stored first because the subset link below refers to it.
                    entity.Id = integradorConfigBal.Save(entity);

                    // The worker subset is linked only when the integrador is created here, not
                    // when an existing one was found.
                    BookEntity.InternalBooks.CLS_SubsetInfo subset = GetOrCreateDefaultSubsetTrabajadores();
                    InternalBook.CLS_SubConjuntosIntegradorBAL subconjuntoIntegradorBAL = new InternalBook.CLS_SubConjuntosIntegradorBAL();
                    BookEntity.InternalBooks.CLS_SubConjuntosIntegradorInfo subConjuntoInfo = new BookEntity.InternalBooks.CLS_SubConjuntosIntegradorInfo();
                    subConjuntoInfo.IntegradorId = entity.Id;
                    subConjuntoInfo.SubconjuntoId = subset.Id;
                    subConjuntoInfo.SubconjuntoName = subset.Title;
                    subconjuntoIntegradorBAL.Save(subConjuntoInfo);
                }

                return entity;
            }
        }

        /// <summary>
        /// Creates the eTRABAJADORES subset only when the lookup returns null; a returned entity is
        /// used whatever its Id. A new subset is read-only, shows only the Excel button, and reads
        /// from the GetAllEmployees report, found or created first.
        /// </summary>
        public BookEntity.InternalBooks.CLS_SubsetInfo GetOrCreateDefaultSubsetTrabajadores()
        {
            InternalBook.CLS_SubSet subsetBal = new InternalBook.CLS_SubSet();
            BookEntity.InternalBooks.CLS_SubsetInfo entity = subsetBal.GetSubSetConfiguration("eTRABAJADORES");
            if (entity == null)
            {
                entity = new BookEntity.InternalBooks.CLS_SubsetInfo();
                entity.AllowDelete = false;
                entity.AllowEdit = false;
                entity.AllowNew = false;
                entity.Code = "eTRABAJADORES";
                entity.Title = "Trabajadores";
                entity.SourceType = BookEntity.InternalBooks.CLS_SubsetInfo.eSubSetSourceType.Report;
                entity.SourceId = getorCreateReportTrabajador();
                entity.DisplayEmailButton = false;
                entity.DisplayExcelButton = true;
                entity.DisplayPreviewButton = false;
                entity.Id = subsetBal.Save(entity);
            }

            return entity;
        }

        /// <summary>
        /// Same pattern for the GetNominasXTrabajador subset, whose source report is created with
        /// no default RFC.
        /// </summary>
        public BookEntity.InternalBooks.CLS_SubsetInfo GetOrCreateDefaultSubsetNominaXTrabajador()
        {
            InternalBook.CLS_SubSet subsetBal = new InternalBook.CLS_SubSet();
            BookEntity.InternalBooks.CLS_SubsetInfo entity = subsetBal.GetSubSetConfiguration("GetNominasXTrabajador");
            if (entity == null)
            {
                entity = new BookEntity.InternalBooks.CLS_SubsetInfo();
                entity.AllowDelete = false;
                entity.AllowEdit = false;
                entity.AllowNew = false;
                entity.Code = "GetNominasXTrabajador";
                entity.Title = "Nómina";
                entity.SourceType = BookEntity.InternalBooks.CLS_SubsetInfo.eSubSetSourceType.Report;
                entity.SourceId = getorCreateReportNominaXTrabajador();
                entity.DisplayEmailButton = false;
                entity.DisplayExcelButton = true;
                entity.DisplayPreviewButton = false;
                entity.Id = subsetBal.Save(entity);
            }

            return entity;
        }

        /// <summary>
        /// Finds the GetAllEmployees report or starts a new one, then always overwrites its name,
        /// description, type and SQL. It is saved only when ActualizarPorChk is true, and a
        /// positive reportInfo.Id then wins over Save's result. Example: an existing report with Id
        /// 7 and ActualizarPorChk false returns 7 and the refreshed SQL is not stored; a report
        /// with a non-positive Id and ActualizarPorChk false returns 0.
        /// </summary>
        public int getorCreateReportTrabajador()
        {
            int returnValue = 0;
            BookBAL.CLS_ReportBAL reportBal = new BookBAL.CLS_ReportBAL();
            string reportName = "GetAllEmployees";
            BookEntity.CLS_ReportInfo reportInfo = reportBal.GetReport(reportName);
            if (reportInfo == null || reportInfo.Id <= 0) reportInfo = new BookEntity.CLS_ReportInfo();
            DataCfd.CLS_Trabajadores_DAL daoTrabajadores = new DataCfd.CLS_Trabajadores_DAL();
            reportInfo.Name = reportName;
            reportInfo.Description = "Reporte que obtiene a todos los trabajadores.";
            reportInfo.ReportType = BookEntity.CLS_ReportInfo.eReportType.SQLStatement;
            reportInfo.SQLStatement = daoTrabajadores.GetConsultaReporteTrabajadores();

            if(reportInfo.ActualizarPorChk) returnValue = reportBal.Save(reportInfo);
            if (reportInfo.Id > 0) returnValue = reportInfo.Id;

            return returnValue;
        }

        public int getorCreateReportNominaXTrabajador(string rfc="")
        {
            int returnValue = 0;
            BookBAL.CLS_ReportBAL reportBal = new BookBAL.CLS_ReportBAL();
            string reportName = "GetNominaXTrabajador";
            BookEntity.CLS_ReportInfo reportInfo = reportBal.GetReport(reportName);
            if (reportInfo == null || reportInfo.Id <= 0) reportInfo = new BookEntity.CLS_ReportInfo();
            DataCfd.CLS_Trabajadores_DAL daoTrabajadores = new DataCfd.CLS_Trabajadores_DAL();
            reportInfo.Name = reportName;
            reportInfo.Description = "Reporte que obtiene la nómina del trabajador.";
            reportInfo.ReportType = BookEntity.CLS_ReportInfo.eReportType.SQLStatement;
            reportInfo.SQLStatement = daoTrabajadores.GetConsultaReporteNominaXTrabajador();

            List<BookEntity.CLS_ReportQuestionInfo> questionList = new List<BookEntity.CLS_ReportQuestionInfo>();
            BookEntity.CLS_ReportQuestionInfo question = new BookEntity.CLS_ReportQuestionInfo();
            if(!String.IsNullOrEmpty(rfc))question.DefaultValue = rfc;
            question.FilterName = "@RFC";
            question.FilterPrompt = "RFC";
            question.FieldType = "TEXTO";
            question.CompareOperator = "=";
            question.Obligatorio = true; 
            questionList.Add(question);

            // The filter list is stored only through this Save, so with ActualizarPorChk false it
            // is discarded.
            if (reportInfo.ActualizarPorChk) returnValue = reportBal.Save(reportInfo, questionList);
            if (reportInfo.Id > 0) returnValue = reportInfo.Id;

            return returnValue;
        }

    }
}
