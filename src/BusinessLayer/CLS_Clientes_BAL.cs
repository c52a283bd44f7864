/*
 * Sets up the configuration records that let users browse a client's invoices and products. These
 * are SQL reports built from embedded resource text, subsets that use those reports as their
 * source, buttons on the Integrador screens and on a subset, and a template filter and a view over
 * the gMaestra book. Creation runs as a chain: each Integrador button method calls a subset
 * builder, which calls a report builder, so one button call saves the report, then the subset,
 * then the button. Each builder first looks up an existing record by name, code or prompt, then
 * updates it or skips creation. Button icons are written as PNG files to a CXCTmp folder beside
 * the executable and then uploaded with the current user's initials.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    using LORVAVEX.MINETRA.CoreFoundation.eBook;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
    using LORVAVEX.PROCNASA.GLOBAL;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

    /// <summary>
    /// Holds no fields, and every method creates its own business-layer objects, so one instance
    /// can serve any number of calls in any order.
    /// </summary>
    public class CLS_Clientes_BAL
    {
        /// <summary>
        /// Finds the subset by its code or starts a blank one, overwrites every property set below,
        /// and saves it. Repeated calls therefore update the record found by code instead of adding
        /// another. Each call also re-saves the invoices report through
        /// getorCreateReportFacturasCliente.
        /// </summary>
        public CLS_SubsetInfo createDefaultSubset()
        {
            CLS_SubSet vBLL = new CLS_SubSet();
            CLS_SubsetInfo vInfo = vBLL.GetSubSetConfiguration("Subset-FacturasCliente");
            if(vInfo == null)
                vInfo = new CLS_SubsetInfo();

            vInfo.Code = "Subset-FacturasCliente";
            vInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.ConsultaDinamica;
            // The subset's rows come from the invoices report, whose Id becomes the source here.
            vInfo.SourceId = getorCreateReportFacturasCliente();
            vInfo.Title = "FacturasCliente";
            vInfo.DisplayEmailButton = false;
            vInfo.DisplayExcelButton = true;
            vInfo.DisplayPreviewButton = false;
            vInfo.AllowNew = false;
            vInfo.AllowEdit = false;
            vInfo.ReadOnly = true;
            vInfo.MultiSelect = true;
            // The Id returned by Save is stored back so callers such as the button methods and
            // addSubset2Integrador can read vInfo.Id from the returned object.
            vInfo.Id = vBLL.Save(vInfo);
            return vInfo;
        }
    
        /// <summary>
        /// Returns the Id of the "Facturas por Cliente" filter on the template of the book named by
        /// CLS_gMaestraSAT_DAL, and creates the filter when it is absent. An existing match returns
        /// the FilterId of the first one found, while a new filter returns the value from its Save.
        /// A template with an Id of 0 or less throws instead of returning.
        /// </summary>
        public int getOrCreateDefaultFilter()
        {


            int vReturnValue = 0;

            CLS_Template vTemplate = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            
            if(vTemplate != null && vTemplate.Id > 0)
            {
                string vFilterDescription = "Facturas por Cliente";

                // This object is first the search example for FindBy; when nothing matches, it is
                // filled in and saved as the new filter.
                CLS_TemplateFilters vFilter = new CLS_TemplateFilters
                {
                    TemplateId = vTemplate.Id,
                    FilterDescription = vFilterDescription
                };

                List<CLS_TemplateFilters> vFilters = CLS_TemplateFilters.FindBy(vFilter);

                if(vFilters == null || vFilters.Count <= 0)
                {
                    if(vFilter.FilterCollection == null)
                        vFilter.FilterCollection = new List<CLS_TemplateFilters_Detail>();

                    // The single detail row asks the user for the client RFC. Its VariableName
                    // @RFC must match the parameter in FilterSelection below, and Obligatorio
                    // makes the answer required.
                    vFilter.FilterCollection.Add(new CLS_TemplateFilters_Detail
                    {
                        Ask = true, 
                        FieldBookType = "TEXTO", 
                        FieldDescription = "RFC Cliente", 
                        FieldName = "RFCReceptorSAT", 
                        Obligatorio = true, 
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });

                    // Formats to [CanceladoSAT] = 0 AND [OrigenSAT] = 'Clientes' AND
                    // [RFCReceptorSAT] = @RFC. This keeps only non-cancelled records whose origin
                    // is Clientes and whose receiver RFC equals the answer given for @RFC.
                    vFilter.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Clientes' AND [{2}] = @RFC", "CanceladoSAT", "OrigenSAT", "RFCReceptorSAT");
                   
                    vFilter.ModifiedQuery = true;

                    vReturnValue = vFilter.Save();
                }
                else
                {
                    vReturnValue = vFilters[0].FilterId;
                }
            }
            else
            {
                // The message names gMaestra whatever BookName held.
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }

            return vReturnValue;
        }

        /// <summary>
        /// Builds a view named FacturasCliente from the fields of the book's template and sets
        /// which fields show, their tab order and money formats, then returns the result of Save.
        /// When a template named FacturasCliente already exists, its Id goes on the view so the
        /// save targets that record. Any exception is replaced by a new one whose message is the
        /// original message prefixed with the class and method name.
        /// </summary>
        public int getOrCreateDefaultView()
        {
            try
            {
                CLS_View vView = new CLS_View();

                CLS_Book vBLL = new CLS_Book();
                
                CLS_BookInfo vInfo = vBLL.GetBook(new CLS_gMaestraSAT_DAL().BookName);
                
                // The book's template supplies the fields, and the template looked up by name
                // below is used only for its Id.
                CLS_Template vTemplate = new CLS_Template(vInfo.TemplateId);

                CLS_Template vViewTemplate = new CLS_Template("FacturasCliente");

                vView.Description = "FacturasCliente";
                vView.Fields = vTemplate.Fields;
                vView.BookId = vInfo.Id;
                vView.ParentTemplate = vInfo.TemplateId;
                if (vViewTemplate != null && vViewTemplate.Id > 0)
                {
                    vView.Id = vViewTemplate.Id;
                }

                // Every lookup uses section 'E'. If a name is missing and GetField yields null,
                // the assignments below throw and the catch turns that into the prefixed
                // exception.
                CLS_Template_Fields vRazEmi = vView.Fields.GetField("RazonSocialEmisorSAT", 'E');
                CLS_Template_Fields vRFCEmi = vView.Fields.GetField("RFCEmisorSAT", 'E');

                CLS_Template_Fields vRazRecp = vView.Fields.GetField("RazonSocialReceptorSAT", 'E');
                CLS_Template_Fields vRFCRecp = vView.Fields.GetField("RFCReceptorSAT", 'E');

                CLS_Template_Fields vMoneda = vView.Fields.GetField("MonedaSAT", 'E');
                CLS_Template_Fields vOrigen = vView.Fields.GetField("OrigenSAT", 'E');
                
                CLS_Template_Fields vSerie = vView.Fields.GetField("SerieSAT", 'E');
                CLS_Template_Fields vFolio = vView.Fields.GetField("FolioSAT", 'E');
                CLS_Template_Fields vUUID = vView.Fields.GetField("UUIDSAT", 'E');
                
                CLS_Template_Fields vFechaFact = vView.Fields.GetField("FechaFacturacionSAT", 'E');
                CLS_Template_Fields vFechaTim = vView.Fields.GetField("FechaTimbradoSAT", 'E');
                
                CLS_Template_Fields vSubtot = vView.Fields.GetField("SubtotalSAT", 'E');
                CLS_Template_Fields vIVA = vView.Fields.GetField("IvaSAT", 'E');
                CLS_Template_Fields vTotal = vView.Fields.GetField("TotalSAT", 'E');
                
                // Emitter name and RFC, receiver RFC, origin and UUID are hidden, while currency,
                // both dates and the three amounts are shown. Serie and Folio keep whatever Hide
                // value the template gave them.
                vRazEmi.Hide = true;
                vRFCEmi.Hide = true;
                vRazRecp.Hide = true;
                vRFCRecp.Hide = true;
                vMoneda.Hide = false;
                vOrigen.Hide = true;
                
                vFechaFact.Hide = false;
                vFechaTim.Hide = false;
                vSubtot.Hide = false;
                vIVA.Hide = false;
                vTotal.Hide = false;

                vUUID.Hide = true;
                
                // Tab order runs Serie, Folio, UUID, invoice date, stamping date, receiver name,
                // subtotal, IVA, total, currency, in steps of 4 from 4 to 40. A field can take an
                // in-between value such as 10 to sit between Folio and UUID without renumbering
                // the rest. Hidden fields still receive a position.
                vSerie.TabIndex = 4;
                vFolio.TabIndex = 8;
                vUUID.TabIndex = 12;
                vFechaFact.TabIndex = 16;
                vFechaTim.TabIndex = 20;
                vRazRecp.TabIndex = 24;
                vSubtot.TabIndex = 28;
                vIVA.TabIndex = 32;
                vTotal.TabIndex = 36;
                vMoneda.TabIndex = 40;

                #region Decimales formateados
                // These are standard .NET currency format strings, where c3 shows three decimals
                // and c2 shows two. So 1234.5 displays as 1,234.500 or 1,234.50, with the
                // culture's currency symbol and separators.
                vSubtot.DisplayFormat = "c3";
                vIVA.DisplayFormat = "c2";
                vTotal.DisplayFormat = "c2";
                #endregion

                return vView.Save();
            }
            catch (Exception vEx)
            {
                throw new Exception(string.Format("CLS_Clientes_BAL.getOrCreateDefaultView: {0}", vEx.Message));
            }
        }

        /// <summary>
        /// Adds the "SAT Facturas X Cliente" button to the IntegradorPrincipal section of the given
        /// Integrador, unless a button with the same configuration Id, program, section and prompt
        /// already exists. An IntegradorId of 0 or less does nothing. The return value is true on
        /// every path that does not throw.
        /// </summary>
        public bool addButon2Integrador(int IntegradorId)
        {
            string vImgPath = "";
            int vBtnId = 0;

            if (IntegradorId > 0)//--------------------------------------------------------------------//Agregar boton a integrador
            {
                CLS_Button vIntegradorBll = new CLS_Button();
                CLS_ButtonInfo vIntegradorInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Facturas X Cliente"
                };
                List<CLS_ButtonInfo> vList = vIntegradorBll.FindBy(vIntegradorInfo);
                if (vList == null || vList.Count <= 0)
                {
                    vIntegradorInfo.IdConfiguracion = IntegradorId;
                    vIntegradorInfo.ProgramName = "Integrador";
                    vIntegradorInfo.ProgramSectionName = "IntegradorPrincipal";
                    vIntegradorInfo.Prompt = "SAT Facturas X Cliente"; 
                    // Lote points the button at a subset, whose Id goes into OptionTypeId below.
                    vIntegradorInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Lote;
                    vIntegradorInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su cliente."; 
                    // The invoices report behind the subset asks a single question, @RFC, and this
                    // parameter fills the first filter slot from the &RFC token.
                    vIntegradorInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // createDefaultSubset runs before the icon check and saves both the report and
                    // the subset, so those records are written even when the button itself is not.
                    vIntegradorInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    vIntegradorInfo.Order = 1;
                    vIntegradorInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    vImgPath = GetResourceIcon_Path("BtnVerRPT");
                    // The button is saved only when the icon file was written. Otherwise the
                    // method still returns true with no button created, and the next call tries
                    // again because FindBy still finds nothing.
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vIntegradorInfo.IconPath = vImgPath;
                        vBtnId = vIntegradorBll.Save(vIntegradorInfo);
                        // The icon is uploaded against the Id just returned by Save and tagged
                        // with the current user's initials.
                        vIntegradorBll.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Follows the same steps as addButon2Integrador, but puts the button in the
        /// IntegradorDetalle section. The lookup includes the section, so a button in the main
        /// section does not block this one.
        /// </summary>
        public bool addButon2IntegradorDetalle(int IntegradorId)
        {
            string vImgPath = "";
            int vBtnId = 0;

            if (IntegradorId > 0)//--------------------------------------------------------------------//Agregar boton a integrador detalle
            {
                CLS_Button vIntegradorDetalleBll = new CLS_Button();
                CLS_ButtonInfo vIntegradorDetalleInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Facturas X Cliente"
                };
                List<CLS_ButtonInfo> vList = vIntegradorDetalleBll.FindBy(vIntegradorDetalleInfo);
                if (vList == null || vList.Count <= 0)
                {
                    vIntegradorDetalleInfo.IdConfiguracion = IntegradorId;
                    vIntegradorDetalleInfo.ProgramName = "Integrador";
                    vIntegradorDetalleInfo.ProgramSectionName = "IntegradorDetalle";
                    vIntegradorDetalleInfo.Prompt = "SAT Facturas X Cliente"; 
                    vIntegradorDetalleInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Lote;
                    vIntegradorDetalleInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su cliente."; 
                    vIntegradorDetalleInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    vIntegradorDetalleInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    vIntegradorDetalleInfo.Order = 1;
                    vIntegradorDetalleInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    vImgPath = GetResourceIcon_Path("BtnVerRPT");
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vIntegradorDetalleInfo.IconPath = vImgPath;
                        vBtnId = vIntegradorDetalleBll.Save(vIntegradorDetalleInfo);
                        vIntegradorDetalleBll.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds two buttons to the given subset: a print-type "Visualizar Comprobante Cliente"
        /// button with order 1 and a program-type "Visualizar XML Cliente" button with order 2.
        /// Each is looked up by its own prompt and created independently, so either can exist
        /// without the other. The default print format is obtained before subsetId is checked, so
        /// it is looked up or created even when subsetId is 0 or less. Returns true on every path
        /// that does not throw.
        /// </summary>
        public bool addButontoSubset(int subsetId)
        {
            string vImgPath = "";
            int vBtnId = 0;

            CLS_gComproanteSAT_BAL vComprobanteSatBll = new CLS_gComproanteSAT_BAL();
            int vFormatoImpresion = vComprobanteSatBll.GetOrCreateDefaultFormatPrint();

            if (subsetId > 0)//--------------------------------------------------------------------//Agregar boton a subset id
            {
                CLS_Button vBtnBLL = new CLS_Button();
                CLS_ButtonInfo vInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Comprobante Cliente"
                };
                List<CLS_ButtonInfo> vList = vBtnBLL.FindBy(vInfo);
                if (vList == null || vList.Count <= 0)
                {
                    vInfo.IdConfiguracion = subsetId;
                    vInfo.ProgramName = "Minetra";
                    vInfo.ProgramSectionName = "Subconjunto";
                    vInfo.Prompt = "Visualizar Comprobante Cliente";
                    vInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Print;
                    vInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de sus Clientes.";
                    vInfo.ExeFullPath = "";
                    vInfo.ExeParameters = "";
                    vInfo.OptionTypeId = "0";
                    vInfo.Order = 1;
                    vInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    // The print-type button's option is the default print format obtained at the
                    // top of the method.
                    vInfo.OptionTypeId = vFormatoImpresion.ToString();
                    vInfo.MinetraParameters = "FILTER_RESP01=&ID";

                    vImgPath = GetResourceIcon_Path("BtnVerRPT");
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vInfo.IconPath = vImgPath;
                        vBtnId = vBtnBLL.Save(vInfo);
                        vBtnBLL.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }

                // The XML button is checked by its own prompt, so an existing print button does
                // not stop it from being created.
                CLS_ButtonInfo vInfoVerXML = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Cliente"
                };
                List<CLS_ButtonInfo> ListXML = vBtnBLL.FindBy(vInfoVerXML);
                if (ListXML == null || ListXML.Count <= 0)
                {
                    // A program type with no Minetra element makes the button run the executable
                    // in ExeFullPath with ExeParameters, instead of opening a subset or print
                    // format.
                    vInfoVerXML.ProcessType = CLS_ButtonInfo.eType.Program;
                    vInfoVerXML.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.None;
                    vInfoVerXML.Description = "Mediante esta opción usted podrá visualizar los XML de sus Clientes.";
                    vInfoVerXML.ExeFullPath = "AuditaNET.exe";
                    vInfoVerXML.ExeParameters = "&USR &PASS VERXMLPAGOS &ID";
                    vInfoVerXML.Order = 2;
                    // Uses the XML icon resource, reusing vImgPath and vBtnId from the first
                    // button.
                    vImgPath = GetResourceIcon_Path("BtnVerXML");
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vInfoVerXML.IconPath = vImgPath;
                        vBtnId = vBtnBLL.Save(vInfoVerXML);
                        vBtnBLL.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the embedded bitmap for the named button into CXCTmp beside the executable and
        /// returns the file's full path. The file name has the form btn_yyyyMMddHHmmss.PNG, for
        /// example BtnVerXML_ followed by fourteen timestamp digits. Only BtnVerRPT and BtnVerXML
        /// have a bitmap. For any other name the path is still returned but no file is written, so
        /// the callers' File.Exists check fails and they save no button.
        /// </summary>
        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                string vImgPath = Path.Combine(Application.StartupPath, "CXCTmp");
                string vImgFileName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                string vImgFullPath = Path.Combine(vImgPath, vImgFileName);

                // Creating the folder first lets Save write into it on a first run.
                if (!Directory.Exists(vImgPath))
                {
                    Directory.CreateDirectory(vImgPath);
                }

                switch (btn)
                {
                    // Each resource bitmap is disposed once written so its image handle is
                    // released.
                    case "BtnVerRPT": using (System.Drawing.Bitmap icon = Resources.Reports_icon) icon.Save(vImgFullPath); break;
                    case "BtnVerXML": using (System.Drawing.Bitmap icon = Resources.XML_Data_2) icon.Save(vImgFullPath); break;
                }

                return vImgFullPath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates or updates the invoices subset and links it to the given Integrador by Id and
        /// title. This method neither checks IntegradorId nor looks for an existing link before
        /// Save.
        /// </summary>
        public void addSubset2Integrador(int IntegradorId)
        {
            CLS_SubsetInfo vSubset = createDefaultSubset();
            CLS_SubConjuntosIntegradorBAL vSubConjuntoBLL = new CLS_SubConjuntosIntegradorBAL();
            CLS_SubConjuntosIntegradorInfo vSubConjuntoInfo = new CLS_SubConjuntosIntegradorInfo
            {
                IntegradorId = IntegradorId,
                SubconjuntoId = vSubset.Id,
                SubconjuntoName = vSubset.Title
            };
            vSubConjuntoBLL.Save(vSubConjuntoInfo);
        }

        #region Productos por Cliente

        public int getorCreateReportProductosCliente()
        {
            int vReportId = 0;

            CLS_ReportBAL vReportBLL = new CLS_ReportBAL();
            string vReportName = "GetProductsClient";
            CLS_ReportInfo vInfo = vReportBLL.GetReport(vReportName);
            // A report that is not found, or found with an Id of 0 or less, is replaced by a blank
            // one.
            if (vInfo == null || vInfo.Id <= 0)
                vInfo = new CLS_ReportInfo();

            vInfo.Name = vReportName;
            vInfo.Description = "Productos adquiridos por cliente.";
            vInfo.ReportType = CLS_ReportInfo.eReportType.SQL;
            
            #region SQL Statement
            vInfo.SQLStatement = Resources.GetProductsClient;
            #endregion

            #region Lista de filtros
            List<CLS_ReportQuestionInfo> vFiltrosList = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo vFiltroRFC = new CLS_ReportQuestionInfo();
            vFiltroRFC.FilterName = "@RFC";
            vFiltroRFC.FilterPrompt = "RFC";
            vFiltroRFC.FieldType = "TEXTO";
            vFiltroRFC.CompareOperator = "=";
            vFiltroRFC.Obligatorio = true;
            vFiltrosList.Add(vFiltroRFC);
            #endregion

            if (vInfo.ActualizarPorChk)
                vReportId = vReportBLL.Save(vInfo, vFiltrosList);

            // Example: a new report with ActualizarPorChk false is never saved and returns 0,
            // which getOrCreateProductClientSubset then stores as its SourceId.
            if (vInfo.Id > 0)
                vReportId = vInfo.Id;
            return vReportId;
        }

        /// <summary>
        /// Finds the eProductClient subset by code or starts a blank one, then turns off new, edit
        /// and delete and points it at the products report. It saves the subset and returns the
        /// info with the Id from Save. Unlike createDefaultSubset, this method does not set
        /// ReadOnly or MultiSelect, so they keep their loaded or default values.
        /// </summary>
        public CLS_SubsetInfo getOrCreateProductClientSubset()
        {
            CLS_SubSet vBLL = new CLS_SubSet();
            CLS_SubsetInfo vInfo = vBLL.GetSubSetConfiguration("eProductClient");
            if (vInfo == null)
                vInfo = new CLS_SubsetInfo();

            vInfo.AllowDelete = false;
            vInfo.AllowEdit = false;
            vInfo.AllowNew = false;
            vInfo.Code = "eProductClient";
            vInfo.Title = "Productos por cliente.";
            vInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.ConsultaDinamica;
            vInfo.SourceId = getorCreateReportProductosCliente();
            vInfo.DisplayEmailButton = false;
            vInfo.DisplayExcelButton = true;
            vInfo.DisplayPreviewButton = false;
            vInfo.Id = vBLL.Save(vInfo);
            return vInfo;
        }

        /// <summary>
        /// Follows the same steps as addButon2Integrador with the "SAT Productos X Cliente" prompt,
        /// but points the IntegradorPrincipal button at the products subset instead of the invoices
        /// subset.
        /// </summary>
        public bool addProductsClientButon2Integrador(int IntegradorId)
        {
            string vImgPath = "";
            int vBtnId = 0;

            if (IntegradorId > 0)//--------------------------------------------------------------------//Agregar boton a integrador
            {
                CLS_Button vIntegradorBll = new CLS_Button();
                CLS_ButtonInfo vIntegradorInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Productos X Cliente"
                };
                List<CLS_ButtonInfo> vList = vIntegradorBll.FindBy(vIntegradorInfo);
                if (vList == null || vList.Count <= 0)
                {
                    vIntegradorInfo.IdConfiguracion = IntegradorId;
                    vIntegradorInfo.ProgramName = "Integrador";
                    vIntegradorInfo.ProgramSectionName = "IntegradorPrincipal";
                    vIntegradorInfo.Prompt = "SAT Productos X Cliente";
                    vIntegradorInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Lote;
                    vIntegradorInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su cliente.";
                    vIntegradorInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // getOrCreateProductClientSubset saves the report and subset here, before the
                    // icon check.
                    vIntegradorInfo.OptionTypeId = getOrCreateProductClientSubset().Id.ToString();
                    vIntegradorInfo.Order = 1;
                    vIntegradorInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    vImgPath = GetResourceIcon_Path("BtnVerRPT");
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vIntegradorInfo.IconPath = vImgPath;
                        vBtnId = vIntegradorBll.Save(vIntegradorInfo);
                        vIntegradorBll.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Does the same as addProductsClientButon2Integrador, for the IntegradorDetalle section.
        /// </summary>
        public bool addProductsClientButon2IntegradorDetalle(int IntegradorId)
        {
            string vImgPath = "";
            int vBtnId = 0;

            if (IntegradorId > 0)//--------------------------------------------------------------------//Agregar boton a integrador detalle
            {
                CLS_Button vIntegradorDetalleBll = new CLS_Button();
                CLS_ButtonInfo vIntegradorDetalleInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Productos X Cliente"
                };
                List<CLS_ButtonInfo> vList = vIntegradorDetalleBll.FindBy(vIntegradorDetalleInfo);
                if (vList == null || vList.Count <= 0)
                {
                    vIntegradorDetalleInfo.IdConfiguracion = IntegradorId;
                    vIntegradorDetalleInfo.ProgramName = "Integrador";
                    vIntegradorDetalleInfo.ProgramSectionName = "IntegradorDetalle";
                    vIntegradorDetalleInfo.Prompt = "SAT Productos X Cliente";
                    vIntegradorDetalleInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Lote;
                    vIntegradorDetalleInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su cliente.";
                    vIntegradorDetalleInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    vIntegradorDetalleInfo.OptionTypeId = getOrCreateProductClientSubset().Id.ToString();
                    vIntegradorDetalleInfo.Order = 1;
                    vIntegradorDetalleInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    vImgPath = GetResourceIcon_Path("BtnVerRPT");
                    if ((!string.IsNullOrEmpty(vImgPath)) && File.Exists(vImgPath))
                    {
                        vIntegradorDetalleInfo.IconPath = vImgPath;
                        vBtnId = vIntegradorDetalleBll.Save(vIntegradorDetalleInfo);
                        vIntegradorDetalleBll.UploadIconImageFile(vBtnId, vImgPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Creates or updates the "eFacturasCliente" SQL report, which unlike the products report
        /// is saved on every call. Returns vInfo.Id when it is above 0, otherwise the value from
        /// Save.
        /// </summary>
        public int getorCreateReportFacturasCliente()
        {
            int vReportId = 0;

            CLS_ReportBAL vReportBLL = new CLS_ReportBAL();
            string vReportName = "eFacturasCliente";
            CLS_ReportInfo vInfo = vReportBLL.GetReport(vReportName);

            CLS_MAESTRA vMaestraBLL = new CLS_MAESTRA();

            // Looks up the physical header table of gComprobanteSATENC so the resource SQL can
            // name it.
            string vTableName = vMaestraBLL.GetHeaderTableName("gComprobanteSATENC");
            
            if (vInfo == null || vInfo.Id <= 0)
                vInfo = new CLS_ReportInfo();

            vInfo.Name = vReportName;
            vInfo.Description = "Obtiene las facturas del cliente seleccionado.";
            vInfo.ReportType = CLS_ReportInfo.eReportType.SQL;

            #region SQL Statement
            // String.Replace is ordinal and case-sensitive and replaces every "@COMPROBANTEENC".
            // If vTableName is null, Replace removes the placeholder instead.
            vInfo.SQLStatement = Resources.GetFacturasCliente.Replace("@COMPROBANTEENC", vTableName);
            #endregion

            #region Lista de filtros
            List<CLS_ReportQuestionInfo> vFiltrosList = new List<CLS_ReportQuestionInfo>();

            // The single question, @RFC, is a required text value compared with "=".
            CLS_ReportQuestionInfo vFiltroRFC = new CLS_ReportQuestionInfo();
            vFiltroRFC.FilterName = "@RFC";
            vFiltroRFC.FilterPrompt = "RFC";
            vFiltroRFC.FieldType = "TEXTO";
            vFiltroRFC.CompareOperator = "=";
            vFiltroRFC.Obligatorio = true;
            vFiltrosList.Add(vFiltroRFC);
            #endregion

            vReportId = vReportBLL.Save(vInfo, vFiltrosList);

            if(vInfo.Id > 0) return vInfo.Id;
            else return vReportId;
        }
        #endregion
    }
}
