/*
 * Sets up the configuration behind supplier invoice and product lookups. It creates or updates
 * custom reports whose SQL comes from resources and which ask one mandatory @RFC question,
 * read-only subsets that show those reports, a filter on the gMaestra template, a view template,
 * and buttons on a subset and on the Integrador screens. Button methods call subset methods, and
 * subset methods call report methods, so adding an Integrador button creates or updates the report
 * first, then the subset, then the button. Each button's icon is written as a PNG under the
 * startup folder and uploaded after the button is saved, and no button is saved when that file is
 * missing. The class holds no fields, and each method builds its own business-layer objects.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    using Resources = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources;
    public class CLS_Proveedores_BAL
    {
        /// <summary>
        /// Loads the subset coded "Subset-FacturasProveedor" or starts a blank one, then overwrites
        /// every setting shown here and saves it. A subset that was found is therefore updated on
        /// each call instead of duplicated. Building SourceId also re-saves the invoice report each
        /// time.
        /// </summary>
        public CLS_SubsetInfo createDefaultSubset()
        {
            CLS_SubSet subsetBAL = new CLS_SubSet();
            CLS_SubsetInfo subsetInfo = subsetBAL.GetSubSetConfiguration("Subset-FacturasProveedor");
            // Only null counts as not found here, and the fresh object goes to Save without a
            // loaded Id.
            if (subsetInfo == null) subsetInfo = new CLS_SubsetInfo();
            subsetInfo.Code = "Subset-FacturasProveedor";
            subsetInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            // Because SourceType is Report, this id points the subset at the eFacturasSupplier
            // report row.
            subsetInfo.SourceId = getorCreateReportFacturasSupplier();
            subsetInfo.Title = "FacturasProveedor";
            subsetInfo.DisplayEmailButton = false;
            subsetInfo.DisplayExcelButton = true;
            subsetInfo.DisplayPreviewButton = false;
            subsetInfo.AllowNew = false;
            subsetInfo.AllowEdit = false;
            subsetInfo.ReadOnly = true;
            subsetInfo.MultiSelect = true;
            // The Id returned by Save replaces the loaded one, so callers can read .Id straight
            // after, as the Integrador button methods do for OptionTypeId.
            subsetInfo.Id = subsetBAL.Save(subsetInfo);
            return subsetInfo;
        }

        /// <summary>
        /// Crea o actualiza un filtro predeterminado.
        /// </summary>
        public int getOrCreateDefaultFilter()
        {
            // Looks up a filter by the gMaestraSAT book template's Id and the description
            // "Facturas por Proveedor". It returns the first match's FilterId, or builds and saves
            // a new filter when there is none. It throws when the template Id is not above 0.
            int filterId = 0;
            CLS_Template templateFactBAL = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            if (templateFactBAL != null && templateFactBAL.Id > 0)
            {
                string filterDescription = "Facturas por Proveedor";

                CLS_TemplateFilters filter = new CLS_TemplateFilters();
                filter.TemplateId = templateFactBAL.Id;
                filter.FilterDescription = filterDescription;

                // At this point only TemplateId and FilterDescription are set, so those two values
                // are the whole search key.
                List<CLS_TemplateFilters> filterList = CLS_TemplateFilters.FindBy(filter);
                if (filterList == null || filterList.Count <= 0)
                {
                    // The single detail prompts for "RFC Proveedor" as mandatory text, maps it to
                    // RFCEmisorSAT in section E, and binds the answer to the variable @RFC.
                    if (filter.FilterCollection == null) filter.FilterCollection = new System.Collections.Generic.List<CLS_TemplateFilters_Detail>();
                    filter.FilterCollection.Add(new CLS_TemplateFilters_Detail()
                    {
                        Ask = true,
                        FieldBookType = "TEXTO",
                        FieldDescription = "RFC Proveedor",
                        FieldName = "RFCEmisorSAT",
                        Obligatorio = true,
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });
                    // Expands to "[CanceladoSAT] = 0 AND [OrigenSAT] = 'Proveedores' AND
                    // [RFCEmisorSAT] = @RFC". The @RFC here must match the detail's VariableName
                    // above, or the asked value has nothing to bind to.
                    filter.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Proveedores' AND [{2}] = @RFC", "CanceladoSAT", "OrigenSAT", "RFCEmisorSAT");
                    filter.ModifiedQuery = true;
                    filterId = filter.Save();
                }
                else
                {
                    // When several filters share the description, only the first one's id is
                    // returned.
                    filterId = filterList[0].FilterId;
                }
            }
            else
            {
                // The message names "gMaestra" literally rather than the BookName value used for
                // the lookup.
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }
            return filterId;
        }

        /// <summary>
        /// Builds a CLS_View described "FacturasProveedor" from the field collection of the
        /// gMaestraSAT book's template, hides or shows and orders fourteen fields, and saves it.
        /// Any exception is rethrown as a plain Exception carrying only the original message,
        /// prefixed with this method's name.
        /// </summary>
        public int getOrCreateDefaultView()
        {
            try
            {
                CLS_Template viewTemplate = new CLS_View();
                CLS_Book bookFACT = new CLS_Book();
                CLS_BookInfo bookInfo = bookFACT.GetBook(new CLS_gMaestraSAT_DAL().BookName);
                // fromTemplate supplies the fields. toTemplate is looked up by the name
                // "FacturasProveedor" only to learn whether a view already exists.
                CLS_Template fromTemplate = new CLS_Template(bookInfo.TemplateId);
                CLS_Template toTemplate = new CLS_Template("FacturasProveedor");

                viewTemplate.Description = "FacturasProveedor";
                viewTemplate.Fields = fromTemplate.Fields;
                viewTemplate.BookId = bookInfo.Id;
                viewTemplate.ParentTemplate = bookInfo.TemplateId;
                
                // Reusing the existing Id makes Save below target that template instead of
                // creating a second one named the same.
                if (toTemplate != null && toTemplate.Id > 0)
                {
                    viewTemplate.Id = toTemplate.Id;
                }
                // All lookups use section 'E'. If GetField yields null for any name, the Hide or
                // TabIndex assignments below throw, and the catch rewraps the error.
                CLS_Template_Fields rfcReceptorField = viewTemplate.Fields.GetField("RFCReceptorSAT", 'E');
                CLS_Template_Fields razSocReceptorField = viewTemplate.Fields.GetField("RazonSocialReceptorSAT", 'E');
                CLS_Template_Fields rfcEmisorField = viewTemplate.Fields.GetField("RFCEmisorSAT", 'E');
                CLS_Template_Fields razSocEmisorField = viewTemplate.Fields.GetField("RazonSocialEmisorSAT", 'E');
                CLS_Template_Fields monedaField = viewTemplate.Fields.GetField("MonedaSAT", 'E');
                CLS_Template_Fields origenField = viewTemplate.Fields.GetField("OrigenSAT", 'E');
                CLS_Template_Fields serieField = viewTemplate.Fields.GetField("SerieSAT", 'E');
                CLS_Template_Fields folioField = viewTemplate.Fields.GetField("FolioSAT", 'E');
                CLS_Template_Fields UUIDField = viewTemplate.Fields.GetField("UUIDSAT", 'E');
                CLS_Template_Fields fechaFactField = viewTemplate.Fields.GetField("FechaFacturacionSAT", 'E');
                CLS_Template_Fields fechaTimbField = viewTemplate.Fields.GetField("FechaTimbradoSAT", 'E');
                CLS_Template_Fields subtotalField = viewTemplate.Fields.GetField("SubtotalSAT", 'E');
                CLS_Template_Fields ivaField = viewTemplate.Fields.GetField("IvaSAT", 'E');
                CLS_Template_Fields totalField = viewTemplate.Fields.GetField("TotalSAT", 'E');

                // Receiver and issuer RFC and name, origin and UUID are hidden, while currency,
                // both dates and the three amounts are shown. Serie and folio keep whatever Hide
                // value the template already had.
                rfcReceptorField.Hide = true;
                razSocReceptorField.Hide = true;
                rfcEmisorField.Hide = true;
                razSocEmisorField.Hide = true;
                monedaField.Hide = false;
                origenField.Hide = true;
                fechaFactField.Hide = false;
                fechaTimbField.Hide = false;
                subtotalField.Hide = false;
                ivaField.Hide = false;
                totalField.Hide = false;
                UUIDField.Hide = true;

                // Ascending TabIndex in steps of 4 sets the order: serie 4, folio 8, UUID 12,
                // invoice date 16, stamp date 20, issuer name 24, subtotal 28, IVA 32, total 36,
                // currency 40.
                serieField.TabIndex = 4;
                folioField.TabIndex = 8;
                UUIDField.TabIndex = 12;
                fechaFactField.TabIndex = 16;
                fechaTimbField.TabIndex = 20;
                razSocEmisorField.TabIndex = 24;
                subtotalField.TabIndex = 28;
                // "c3" is the .NET currency format with three decimals, so the subtotal shows one
                // more decimal than IVA and total, which use "c2".
                subtotalField.DisplayFormat = "c3";
                ivaField.DisplayFormat = "c2";
                totalField.DisplayFormat = "c2";
                ivaField.TabIndex = 32;
                totalField.TabIndex = 36;
                monedaField.TabIndex = 40;

                // Save's return value is the view id handed back to the caller.
                return viewTemplate.Save();
            }
            catch (Exception err)
            {
                throw new Exception(
                    string.Format("CLS_Proveedores_BAL.getOrCreateDefaultView: {0}", err.Message)
                );
            }
        }

        /// <summary>
        /// Agrega un botón al subset de los comprobantes
        /// </summary>
        public bool addButontoSubset(int subsetId)
        {            
            // Makes sure the subset has two buttons, a report button "Visualizar Comprobante
            // Proveedor" and an executable button "Visualizar XML Proveedor". Each is created only
            // when FindBy on subset id, program, section and prompt returns nothing. The method
            // returns true on every path that does not throw, including subsetId <= 0, where it
            // adds nothing.
            string imgPath = "";
            int newBtnId = 0;

            CLS_gComproanteSAT_BAL comprobanteBAL = new CLS_gComproanteSAT_BAL();
            // This runs before the subsetId check, so the default print format is obtained or
            // created even when no button will be added.
            int optionTypeId = comprobanteBAL.GetOrCreateDefaultFormatPrint();

            if (subsetId > 0)
            {                
                CLS_Button btnBAL = new CLS_Button();
                CLS_ButtonInfo btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Comprobante Proveedor"
                };
                List<CLS_ButtonInfo> btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    btnInfo.IdConfiguracion = subsetId;
                    btnInfo.ProgramName = "Minetra";
                    btnInfo.ProgramSectionName = "Subconjunto";
                    btnInfo.Prompt = "Visualizar Comprobante Proveedor";
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.FormatoImpresion;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los comprobantes de sus proveedores.";
                    btnInfo.ExeFullPath = "";
                    btnInfo.ExeParameters = "";
                    // The print format id from above is stored as text in OptionTypeId, and it
                    // pairs with the FormatoImpresion option type.
                    btnInfo.OptionTypeId = optionTypeId.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Report;
                    btnInfo.MinetraParameters = "FILTER_RESP01=&ID";
                    imgPath = GetResourceIcon_Path("BtnVerRPT");
                    // Save and upload happen only when the icon PNG exists. Without it no button
                    // is created, and a later call retries because FindBy still finds nothing.
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        // The upload needs the id returned by Save, so it has to follow Save. The
                        // logged-in user's initials are passed along with it.
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }

                // A fresh object keeps the second lookup free of fields set on the first button.
                // This button never sets OptionTypeId or MinetraParameters.
                btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Proveedor"
                };

                btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    // This button runs AuditaNET.exe with no option type. Its Order is 2, against
                    // 1 for the report button.
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Exe;
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.Ninguno;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los XML de sus Proveedores.";
                    btnInfo.ExeFullPath = "AuditaNET.exe";
                    btnInfo.ExeParameters = "&USR &PASS VERXMLPAGOS &ID"; // ID es el ID del registro que se manda y &ID lo reemplaza el motor
                    btnInfo.Order = 2;
                    imgPath = GetResourceIcon_Path("BtnVerXML");
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Agrega un botón al subset de lt_Integrador.
        /// </summary>
        public bool addButon2Integrador(int IntegradorId)
        {
            // Adds "SAT Facturas X Proveedor" to the IntegradorPrincipal section when no button
            // with that id, program, section and prompt exists yet. Nothing happens when
            // IntegradorId <= 0.
            string imgPath = "";
            int newBtnId = 0;
            
            if (IntegradorId > 0)
            {
                CLS_Button btnBAL = new CLS_Button();
                CLS_ButtonInfo btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Facturas X Proveedor"
                };
                List<CLS_ButtonInfo> btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    btnInfo.IdConfiguracion = IntegradorId;
                    btnInfo.ProgramName = "Integrador";
                    btnInfo.ProgramSectionName = "IntegradorPrincipal";
                    btnInfo.Prompt = "SAT Facturas X Proveedor";
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.ListaSubConjuntos;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los comprobantes de su proveedor.";
                    btnInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // createDefaultSubset runs only on this create path. It re-saves the invoice
                    // report and the subset, then its Id becomes the ListaSubConjuntos target that
                    // receives the RFC through FILTER_PARM01=&RFC.
                    btnInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Report;
                    imgPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Agrega un botón al detalle del lt_integrador
        /// </summary>
        public bool addButon2IntegradorDetalle(int IntegradorId)
        {
            // Same as addButon2Integrador but for the IntegradorDetalle section. Because the
            // section is part of the FindBy key, the main and detail screens each get their own
            // button.
            string imgPath = "";
            int newBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button btnBAL = new CLS_Button();
                CLS_ButtonInfo btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Facturas X Proveedor"
                };
                List<CLS_ButtonInfo> btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    btnInfo.IdConfiguracion = IntegradorId;
                    btnInfo.ProgramName = "Integrador";
                    btnInfo.ProgramSectionName = "IntegradorDetalle";
                    btnInfo.Prompt = "SAT Facturas X Proveedor";
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.ListaSubConjuntos;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los comprobantes de su proveedor.";
                    btnInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    btnInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Report;
                    imgPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Obtiene el path del icono solicitado.
        /// </summary>
        private string GetResourceIcon_Path(string btn)
        {
            // Writes the named resource bitmap to <startup>\CXCTmp\<btn>_<yyyyMMddHHmmss>.PNG and
            // returns that path. For any btn other than the two cases nothing is written, yet the
            // path is still returned, so callers rely on File.Exists before saving a button.
            try
            {
                string tempPath = Path.Combine(Application.StartupPath, "CXCTmp");
                // The timestamp only goes down to seconds, so two calls for the same btn within
                // one second get the same path and the second write replaces the first file.
                string imgName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                string path = Path.Combine(tempPath, imgName);
                // The folder is created first because saving the bitmap needs an existing
                // directory.
                if (!Directory.Exists(tempPath)) { Directory.CreateDirectory(tempPath); }
                switch (btn)
                {
                    case "BtnVerRPT":
                        // The using block disposes the bitmap once it has been saved to disk.
                        using (System.Drawing.Bitmap icon = Resources.Reports_icon) icon.Save(path);
                        break;
                    case "BtnVerXML":
                        using (System.Drawing.Bitmap icon = Resources.XML_Data_2) icon.Save(path);
                        break;
                    default:
                        break;
                }

                return path;
            }
            catch (Exception err)
            { 
                throw err; 
            }
        }

        public int getorCreateReportProductosSupplier()
        {
            // Loads the "GetProductsSupplier" report or starts a new one, then sets its name,
            // description, custom type, SQL from resources and one mandatory "=" text question
            // @RFC. It saves only when ActualizarPorChk is true, and a loaded Id above 0 then
            // overrides whatever Save returned.
            int reportId = 0;

            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            string reportName = "GetProductsSupplier";
            CLS_ReportInfo reportInfo = reportBAL.GetReport(reportName);
            // Here an Id <= 0 also counts as not found, whereas the subset lookups check only for
            // null.
            if (reportInfo == null || reportInfo.Id <= 0) reportInfo = new CLS_ReportInfo();
            reportInfo.Name = reportName;
            reportInfo.Description = "Productos solicitados al proveedor.";
            reportInfo.ReportType = CLS_ReportInfo.eReportType.Custom;
            reportInfo.SQLStatement = Resources.GetProductsSupplier;
            List<CLS_ReportQuestionInfo> reportQuestionInfoList = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo reportQuestion = new CLS_ReportQuestionInfo();
            reportQuestion.FilterName = "@RFC";
            reportQuestion.FilterPrompt = "RFC";
            reportQuestion.FieldType = "TEXTO";
            reportQuestion.CompareOperator = "=";
            reportQuestion.Obligatorio = true;
            reportQuestionInfoList.Add(reportQuestion);
            // With ActualizarPorChk false, an existing report returns its stored id without any
            // update, and a new report returns 0 because nothing was saved.
            if (reportInfo.ActualizarPorChk) reportId = reportBAL.Save(reportInfo, reportQuestionInfoList);
            if (reportInfo.Id > 0) reportId = reportInfo.Id;
            return reportId;
        }

        /// <summary>
        /// Crea el subconjunto para los productos.
        /// </summary>
        public CLS_SubsetInfo getOrCreateProductSupplierSubset()
        {
            // Works like createDefaultSubset but for the "eProductSupplier" subset, which reads
            // the products report. It also sets AllowDelete but never touches ReadOnly or
            // MultiSelect, so those keep their loaded or default values.
            CLS_SubSet subsetBAL = new CLS_SubSet();
            CLS_SubsetInfo subsetInfo = subsetBAL.GetSubSetConfiguration("eProductSupplier");
            if (subsetInfo == null) subsetInfo = new CLS_SubsetInfo();
            subsetInfo.AllowDelete = false;
            subsetInfo.AllowEdit = false;
            subsetInfo.AllowNew = false;
            subsetInfo.Code = "eProductSupplier";
            subsetInfo.Title = "Productos por proveeedor.";
            subsetInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            subsetInfo.SourceId = getorCreateReportProductosSupplier();
            subsetInfo.DisplayEmailButton = false;
            subsetInfo.DisplayExcelButton = true;
            subsetInfo.DisplayPreviewButton = false;
            subsetInfo.Id = subsetBAL.Save(subsetInfo);
            return subsetInfo;
        }

        /// <summary>
        /// Filtro de productos por proveedor.
        /// </summary>
        public int getOrCreateProductSuppliertFilter()
        {
            // Has the same logic and the same description, "Facturas por Proveedor", as
            // getOrCreateDefaultFilter. Whichever of the two runs first creates the filter, and
            // the other returns that filter's id.
            int filterId = 0;
            CLS_Template templateFactBAL = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            if (templateFactBAL != null && templateFactBAL.Id > 0)
            {
                string filterDescription = "Facturas por Proveedor";

                CLS_TemplateFilters filter = new CLS_TemplateFilters();
                filter.TemplateId = templateFactBAL.Id;
                filter.FilterDescription = filterDescription;

                List<CLS_TemplateFilters> filterList = CLS_TemplateFilters.FindBy(filter);
                if (filterList == null || filterList.Count <= 0)
                {
                    if (filter.FilterCollection == null) filter.FilterCollection = new System.Collections.Generic.List<CLS_TemplateFilters_Detail>();
                    filter.FilterCollection.Add(new CLS_TemplateFilters_Detail()
                    {
                        Ask = true,
                        FieldBookType = "TEXTO",
                        FieldDescription = "RFC Proveedor",
                        FieldName = "RFCEmisorSAT",
                        Obligatorio = true,
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });
                    filter.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Proveedores' AND [{2}] = @RFC", "CanceladoSAT", "OrigenSAT", "RFCEmisorSAT");
                    filter.ModifiedQuery = true;
                    filterId = filter.Save();
                }
                else
                {
                    filterId = filterList[0].FilterId;
                }
            }
            else
            {
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }
            return filterId;
        }
        
        /// <summary>
        /// Agrega el botón de productos por proveedor.
        /// </summary>
        public bool addProductsSupplierButon2Integrador(int IntegradorId)
        {
            // Adds "SAT Productos X Proveedor" to IntegradorPrincipal when it does not exist yet.
            // It targets the product subset, which is created or updated along with its report
            // only on this create path.
            string imgPath = "";
            int newBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button btnBAL = new CLS_Button();
                CLS_ButtonInfo btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Productos X Proveedor"
                };
                List<CLS_ButtonInfo> btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    btnInfo.IdConfiguracion = IntegradorId;
                    btnInfo.ProgramName = "Integrador";
                    btnInfo.ProgramSectionName = "IntegradorPrincipal";
                    btnInfo.Prompt = "SAT Productos X Proveedor";
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.ListaSubConjuntos;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los productos de su proveedor.";
                    btnInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    btnInfo.OptionTypeId = getOrCreateProductSupplierSubset().Id.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Report;
                    imgPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Agrega el botón de productos por proveedor.
        /// </summary>
        public bool addProductsSupplierButon2IntegradorDetalle(int IntegradorId)
        {
            // The IntegradorDetalle counterpart of addProductsSupplierButon2Integrador, and the
            // section keeps its lookup separate.
            string imgPath = "";
            int newBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button btnBAL = new CLS_Button();
                CLS_ButtonInfo btnInfo = new CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Productos X Proveedor"
                };
                List<CLS_ButtonInfo> btnList = btnBAL.FindBy(btnInfo);
                if (btnList == null || btnList.Count <= 0)
                {
                    btnInfo.IdConfiguracion = IntegradorId;
                    btnInfo.ProgramName = "Integrador";
                    btnInfo.ProgramSectionName = "IntegradorDetalle";
                    btnInfo.Prompt = "SAT Productos X Proveedor";
                    btnInfo.MinetraOptionType = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.ListaSubConjuntos;
                    btnInfo.Description = @"Mediante esta opción usted podrá visualizar los productos de su proveedor.";
                    btnInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    btnInfo.OptionTypeId = getOrCreateProductSupplierSubset().Id.ToString();
                    btnInfo.Order = 1;
                    btnInfo.ProcessType = CLS_ButtonInfo.eType.Report;
                    imgPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                    {
                        btnInfo.IconPath = imgPath;
                        newBtnId = btnBAL.Save(btnInfo);
                        btnBAL.UploadIconImageFile(newBtnId, imgPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        public int getorCreateReportFacturasSupplier()
        {
            // Loads the "eFacturasSupplier" report or starts a new one, fills in its SQL and
            // mandatory @RFC question, and saves it on every call, unlike the products report.
            int reportId = 0;

            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            string reportName = "eFacturasSupplier";
            CLS_ReportInfo reportInfo = reportBAL.GetReport(reportName);
            CLS_MAESTRA masterBAL = new CLS_MAESTRA();
            // This is resolved before the found check, so it runs for existing reports too.
            // Because the SQL is rebuilt on each call, a changed header table name reaches the
            // stored statement the next time this runs.
            string headerTable = masterBAL.GetHeaderTableName("gComprobanteSATENC");

            if (reportInfo == null || reportInfo.Id <= 0) reportInfo = new CLS_ReportInfo();
            reportInfo.Name = reportName;
            reportInfo.Description = "Obtiene las facturas del proveedor seleccionado.";
            reportInfo.ReportType = CLS_ReportInfo.eReportType.Custom;
            // string.Replace swaps every "@COMPROBANTEENC" in the resource SQL for the resolved
            // table name.
            reportInfo.SQLStatement = Resources.GetFacturasSupplier.Replace("@COMPROBANTEENC", headerTable);
            List<CLS_ReportQuestionInfo> reportQuestionInfoList = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo reportQuestion = new CLS_ReportQuestionInfo();
            reportQuestion.FilterName = "@RFC";
            reportQuestion.FilterPrompt = "RFC";
            reportQuestion.FieldType = "TEXTO";
            reportQuestion.CompareOperator = "=";
            reportQuestion.Obligatorio = true;
            reportQuestionInfoList.Add(reportQuestion);
            reportId = reportBAL.Save(reportInfo, reportQuestionInfoList);
            // A report loaded with an Id above 0 returns that stored Id, and only a new report
            // returns the value from Save.
            if (reportInfo.Id > 0) return reportInfo.Id;
            return reportId;
        }
    }
}
