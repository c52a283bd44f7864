/*
 * Registers the AuditaNET module with the host framework and brings the database and UI
 * configuration to the state the module expects when its structure check runs.
 * GetDefaultBookStruct supplies the book structures the base class works from.
 * ExecuteAssemblyBookStructure first runs the base check and then walks a fixed sequence: default
 * data, print formats and reports, subsets, integradores, stored procedures and functions, table
 * alterations and indexes, the menu tree, the ribbon, the background image, permissions and a
 * registry setting. Menu and ribbon entries go through get-or-create helpers that look for an
 * existing row by caption before inserting, so rerunning the check reuses what it finds. The
 * ribbon step resolves its items against menu option captions, so it depends on the menu step
 * having run first.
 */
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CFD.Core.Business.DataType;
using LORVAVEX.MINETRA.CFD.Core.Properties;
using LORVAVEX.MINETRA.CFD.Core.Report.DataType;
using LORVAVEX.MINETRA.CoreFoundation.Estuder;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.InputOutput;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.ReportBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.TableGeneral;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.Field;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.ReportBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.InputOutput;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Lenguage;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Nomina;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.QRCode;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.Complementos.Nomina;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.ComplementosPagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.Diot;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Reports.Paper;
using LORVAVEX.EVRERA.BusinessLayer;
using LORVAVEX.EVRERA.DataAccess;
using LORVAVEX.EVRERA.GLOBAL;
using LORVAVEX.EVRERA.InputOutput;
using LORVAVEX.EVRERA.Lenguaje;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    using Resources = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources;
    /// <summary>
    /// Host-facing descriptor for the module: its overrides supply the display name, description
    /// and icon from embedded resources, a fixed web address, the book structure list and the
    /// install-time structure check.
    /// </summary>
    public class ChkAuditaNET : CLS_AssemblyStructure
    {
        /// <summary>
        /// Program code written into every menu, ribbon and book structure this class creates, and
        /// the caption of the root menu item and the ribbon page. GetAssemblyName returns
        /// Resources.ProgramName instead, so the two values can differ.
        /// </summary>
        public const String m_AssemblyName = "AuditaNET";

        private const String m_AssemblyDescription = "";


        /// <summary>
        /// Nombre del ejecutable de Guardata
        /// </summary>
        private const String m_DefaultGuardataExe = "AuditaNET.exe";

        /// <summary>
        /// Code used to fetch the integrador configuration in verifyAuditaNETMenu. The
        /// 'Trabajadores' menu option names it as its target and passes the fetched record's Id in
        /// its parameters.
        /// </summary>
        private const String m_DefaultIntegradorCode = "eIntegradorTrabajadores";

        /// <summary>
        /// No state is set up here; every business-layer helper is created locally inside the
        /// method that uses it.
        /// </summary>
        public ChkAuditaNET()
        {

        }

        /// <summary>
        /// FixIEBrowserEmulator also uses this value to build its registry value name, so changing
        /// the resource changes which executable name receives the setting.
        /// </summary>
        public override String GetAssemblyName()
        {
            return Resources.ProgramName;
        }

        public override String GetAssemblyDescription()
        {
            return Resources.ProgramDescription;
        }

        public override Image GetAssemblyIcon()
        {
            return Resources.auditanetICON;
        }

        /// <summary>
        /// Unlike the other descriptors, this one returns a fixed literal rather than a resource
        /// value.
        /// </summary>
        public override string GetAssemblyUrl()
        {
            return "www.fiscal-app.example";
        }

        /// <summary>
        /// Builds the list in a fixed order, creating one new business-layer object per entry and
        /// asking it for its structure with m_AssemblyName. A few objects add more than one
        /// structure: six for payment complements and three for foreign trade. Both the SAT classes
        /// and the Facturak.Business classes for the same areas are listed.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            //Datos Generales SAT
            List<CLS_BookStructure> DefaultBookStruct = new List<CLS_BookStructure>();
            // The general SAT data structures come first, each followed by its Facturak
            // counterpart where one exists.
            CLS_gComproanteSAT_BAL gComproanteSATBAL = new CLS_gComproanteSAT_BAL();
            DefaultBookStruct.Add(gComproanteSATBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_ComprobanteBAL ComprobanteBAL = new Facturak.Business.CLS_ComprobanteBAL();
            DefaultBookStruct.Add(ComprobanteBAL.GetBookStructure(m_AssemblyName));

            CLS_Bitacora_BAL Bitacora_BAL = new CLS_Bitacora_BAL();
            DefaultBookStruct.Add(Bitacora_BAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_BitacoraBAL BitacoraBAL = new Facturak.Business.CLS_BitacoraBAL();
            DefaultBookStruct.Add(BitacoraBAL.GetBookStructure(m_AssemblyName));

            CLS_gMaestraSAT_BAL gMaestraSATBAL = new CLS_gMaestraSAT_BAL();
            DefaultBookStruct.Add(gMaestraSATBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_gMaestraBAL gMaestraBAL = new Facturak.Business.CLS_gMaestraBAL();
            DefaultBookStruct.Add(gMaestraBAL.GetBookStructure(m_AssemblyName));

            CLS_CompaniaBAL compañiaBAL = new CLS_CompaniaBAL();
            DefaultBookStruct.Add(compañiaBAL.GetCompanyInfoBookStructure(m_AssemblyName));

            CLS_ReciboSAT_BAL ReciboBAL = new CLS_ReciboSAT_BAL();
            DefaultBookStruct.Add(ReciboBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_ReciboBAL Recibo = new Facturak.Business.CLS_ReciboBAL();
            DefaultBookStruct.Add(Recibo.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_gTipoComprobante TipoComprobante = new Facturak.Business.CLS_gTipoComprobante();
            DefaultBookStruct.Add(TipoComprobante.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_gOrigen gOrigen = new Facturak.Business.CLS_gOrigen();
            DefaultBookStruct.Add(gOrigen.GetBookStructure(m_AssemblyName));

            CLS_GeneralConfig_BAL GeneralConfBAL = new CLS_GeneralConfig_BAL();
            DefaultBookStruct.Add(GeneralConfBAL.GetBookStructure(m_AssemblyName));

            //Catalogos
            CLS_AgrupacionesSAT_BAL AgrupacionSATBAL = new CLS_AgrupacionesSAT_BAL();
            // Catalog structures follow the same pattern: the SAT class first, then the Facturak
            // class.
            DefaultBookStruct.Add(AgrupacionSATBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_AgrupacionesBAL AgrupacionBAL = new Facturak.Business.CLS_AgrupacionesBAL();
            DefaultBookStruct.Add(AgrupacionBAL.GetBookStructure(m_AssemblyName));

            CLS_GruposComprobantesSAT_BAL GrupoComprobanteSATBAL = new CLS_GruposComprobantesSAT_BAL();
            DefaultBookStruct.Add(GrupoComprobanteSATBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_GruposComprobantesBAL GrupoComprobanteBAL = new Facturak.Business.CLS_GruposComprobantesBAL();
            DefaultBookStruct.Add(GrupoComprobanteBAL.GetBookStructure(m_AssemblyName));

            CLS_GruposNombresSAT_BAL gGruposNombresSATBAL = new CLS_GruposNombresSAT_BAL();
            DefaultBookStruct.Add(gGruposNombresSATBAL.GetBookStructure(m_AssemblyName));

            Facturak.Business.CLS_GruposNombresBAL gGruposNombresBAL = new Facturak.Business.CLS_GruposNombresBAL();
            DefaultBookStruct.Add(gGruposNombresBAL.GetBookStructure(m_AssemblyName));

            //Integrador de Clientes
            Client clientesBAL = new Client();
            DefaultBookStruct.Add(clientesBAL.GetClientsBookStructure(m_AssemblyName));

            //Integrador de Productos
            CLS_ProductBAL Producto_BAL = new CLS_ProductBAL();
            DefaultBookStruct.Add(Producto_BAL.GetBookStructure(m_AssemblyName));

            CLS_SupplierBAL SupplierBAL = new CLS_SupplierBAL();
            DefaultBookStruct.Add(SupplierBAL.GetBookStructure(m_AssemblyName));

            CLS_ProductSupplier ProductoProveedorBAL = new CLS_ProductSupplier();
            DefaultBookStruct.Add(ProductoProveedorBAL.GetBookStructure(m_AssemblyName));

            //Integrador Nomina
            CLS_EmployeeBAL EmployeeBAL = new CLS_EmployeeBAL();
            DefaultBookStruct.Add(EmployeeBAL.GetEmployeeBookStructure(m_AssemblyName));

            CLS_ProductTrabajadorBAL ProductTrabajador_BAL= new CLS_ProductTrabajadorBAL();
            DefaultBookStruct.Add(ProductTrabajador_BAL.GetBookStructure(m_AssemblyName));

            //Descargas
            CLS_RegistroComprobantesDescargados_BAL RegistroDescargaBAL = new CLS_RegistroComprobantesDescargados_BAL();
            DefaultBookStruct.Add(RegistroDescargaBAL.GetBookStructure(m_AssemblyName));

            //Impuestos Traslado/Retenciones
            CLS_ImpuestosTrasladosBAL ImpuestosTrasladosBAL = new CLS_ImpuestosTrasladosBAL();
            DefaultBookStruct.Add(ImpuestosTrasladosBAL.GetBookStructure(m_AssemblyName));

            CLS_ImpuestosRetencionesBAL ImpuestosRetencionesBAL = new CLS_ImpuestosRetencionesBAL();
            DefaultBookStruct.Add(ImpuestosRetencionesBAL.GetBookStructure(m_AssemblyName));

            //Sucursales/Series
            CLS_SucursalBAL SucursalBAL = new CLS_SucursalBAL();
            DefaultBookStruct.Add(SucursalBAL.GetSucursalesBookStructure(m_AssemblyName));

            CLS_SerieBAL SerieBAL=new CLS_SerieBAL();
            DefaultBookStruct.Add(SerieBAL.GetSeriesBookStructure(m_AssemblyName));

            //Restricciones User Sucursales/Series
            CLS_UserSerieBAL ur = new CLS_UserSerieBAL();
            DefaultBookStruct.Add(ur.GetBookStructure(m_AssemblyName));

            CLS_UserSucursalBAL us = new CLS_UserSucursalBAL();
            DefaultBookStruct.Add(us.GetBookStructure(m_AssemblyName));

            CLS_FielTemporal_BAL FieltemporBAL = new CLS_FielTemporal_BAL();
            DefaultBookStruct.Add(FieltemporBAL.GetBookStructure(m_AssemblyName));

            //Complementos Pagos
            CLS_ComplementosPagosSATBAL ComplementosPagosBAL = new CLS_ComplementosPagosSATBAL();
            // The payment complements object contributes six separate structures through
            // GetBookStructure to GetBookStructure6, appended one after another.
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure(m_AssemblyName));
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure2(m_AssemblyName));
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure3(m_AssemblyName));
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure4(m_AssemblyName));
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure5(m_AssemblyName));
            DefaultBookStruct.Add(ComplementosPagosBAL.GetBookStructure6(m_AssemblyName));

            //Resultados SAT Procesosions
            CLS_ResultSATProcess_BAL ResultadosProceso = new CLS_ResultSATProcess_BAL();
            DefaultBookStruct.Add(ResultadosProceso.GetBookStructure(m_AssemblyName));

            Facturak.BusinessLayer.CLS_QRCodeBAL QrBookStructure = new Facturak.BusinessLayer.CLS_QRCodeBAL();
            DefaultBookStruct.Add(QrBookStructure.GetBookStructure(m_AssemblyName));

            //Complementos
            //Comercio Exterior
            CLS_ComercioExteriorSAT_BAL ComercioExteriorSATBAL = new CLS_ComercioExteriorSAT_BAL();
            DefaultBookStruct.Add(ComercioExteriorSATBAL.GetBookStructure(m_AssemblyName));
            DefaultBookStruct.Add(ComercioExteriorSATBAL.GetBookStructure2(m_AssemblyName));
            DefaultBookStruct.Add(ComercioExteriorSATBAL.GetBookStructure3(m_AssemblyName));

            //Art. 69
            CLS_Articulo69BAL Articulo69BAL = new CLS_Articulo69BAL();
            DefaultBookStruct.Add(Articulo69BAL.GetBookStructure(m_AssemblyName));

            CLS_Articulo69B_BAL Articulo69BsatBAL = new CLS_Articulo69B_BAL();
            DefaultBookStruct.Add(Articulo69BsatBAL.GetBookStructure(m_AssemblyName));

            CLS_EstatusInvestigacionBAL EstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
            DefaultBookStruct.Add(EstatusInvestigacionBAL.GetBookStructure(m_AssemblyName));

            CLS_HistorialVerificacionArticulo69BAL HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();
            DefaultBookStruct.Add(HistorialVerificacionArticulo69BAL.GetBookStructure(m_AssemblyName));

            // The four Paper structures are added last, from objects that are not kept after the
            // call.
            DefaultBookStruct.Add(new CLS_Paper_BAL().GetBookStructure(m_AssemblyName));
            DefaultBookStruct.Add(new CLS_BitacoraPaper_BAL().GetBookStructure(m_AssemblyName));
            DefaultBookStruct.Add(new CLS_OutBoxPaper_BAL().GetBookStructure(m_AssemblyName));
            DefaultBookStruct.Add(new CLS_ConfPaper_BAL().GetBookStructure(m_AssemblyName));

            return DefaultBookStruct;
        }

        /// <summary>
        /// Runs the base structure check first and returns its result unchanged after all
        /// module-specific steps. An exception from any step propagates to the caller, and the
        /// steps after it do not run.
        /// </summary>
        public override Int32 ExecuteAssemblyBookStructure()
        {
            //Parent int
            Int32 x = base.ExecuteAssemblyBookStructure();

            // Opens the DevExpress wait form with a new, never-shown Form as its owner and sets
            // the first status text; later steps change the text.
            SplashScreenManager.ShowForm(new Form(), typeof(WaitForm1), true, true, false);
            SplashScreenManager.Default.SetWaitFormDescription("Verificando estructuras...");

            Facturak.BusinessLayer.CLS_QRCodeBAL.AlterTableFieldQRCode();

            // Default catalog and configuration rows are seeded before the reports, subsets and
            // integradores that build on them are created.
            fillDefaultDataSource();

            // verifyDefaultReport requests the generic payment objects for 'Proveedores' and
            // 'Clientes'. verifyDefaultSubsets, which runs next, uses the same two labels for its
            // payment subsets.
            verifyDefaultReport();

            //verify default subsets 
            this.verifyDefaultSubsets();

            this.verifyDefaultIntegrador();

            // Stored procedures and functions are checked only after the report, subset and
            // integrador setup above has finished.
            verifyDefaultStoredProcedures();
            verifyDefaultFunctions();

            // Creates the SAT process tables. Each gMaestra, Bitacora and comprobante class then
            // alters its own table, and both the SAT and the Facturak versions are altered.
            CLS_SATProcess_BAL CLS_SATProcess_BAL_AUX = new CLS_SATProcess_BAL();
            CLS_SATProcess_BAL_AUX.CreateTablesSATProcess();

            CLS_gMaestraSAT_BAL gMaestraSATBAL = new CLS_gMaestraSAT_BAL();
            gMaestraSATBAL.AltergMaestra();

            Facturak.Business.CLS_gMaestraBAL gMaestraBAL = new Facturak.Business.CLS_gMaestraBAL();
            gMaestraBAL.AltergMaestra();

            CLS_Bitacora_BAL Bitacora_BAL = new CLS_Bitacora_BAL();
            Bitacora_BAL.AltergBitacora();

            Facturak.Business.CLS_BitacoraBAL Bitacora = new Facturak.Business.CLS_BitacoraBAL();
            Bitacora.AltergBitacora();

            CLS_gComproanteSAT_BAL gComproanteSATBAL = new CLS_gComproanteSAT_BAL();
            gComproanteSATBAL.AltergComprobanteENC();

            // Index creation runs after all the table alterations above.
            CreaIndicesATablas();

            CLS_EstatusInvestigacionBAL EstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
            EstatusInvestigacionBAL.InstallDefaultValues();

            // CreaIndicesATablas closes the wait form in its finally block. The form is therefore
            // reopened here when it is no longer visible, before the text is updated for the menu
            // and ribbon steps.
            if (!SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.Default.ShowWaitForm();
            SplashScreenManager.Default.SetWaitFormDescription("Verificando el menú...");
            //AuditaNET
            this.verifyAuditaNETMenu();
            //Control RibbonControl Administrator
            this.verifyAuditaNETRibbon();

            //verify CompanyBackground
            this.InstallBackgroundImage();

            Facturak.BusinessLayer.CLS_PermissionBAL CLS_PermissionBAL_aux = new Facturak.BusinessLayer.CLS_PermissionBAL();
            CLS_PermissionBAL_aux.VerifyAuditaNetPermissions();

            // Writes a per-user registry value. The Boolean it returns is ignored here.
            FixIEBrowserEmulator();

            //As of IE 11 (whose value corresponds to 11001), the values are no longer based on the IE version number.
            //http://msdn.microsoft.com/en-us/library/ee330730(v=vs.85).aspx 

            if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.CloseForm();

            // x is the result of the base class check; nothing in this method changes it.
            return x;
        }

        /// <summary>
        /// Ensures the default subsets exist through get-or-create calls, so repeated runs reuse
        /// the existing ones. Where buttons are attached, the subset is obtained first and its Id
        /// is passed on, so those creation calls must return a non-null subset or the Id access
        /// throws.
        /// </summary>
        private void verifyDefaultSubsets()
        {
            //Bitacora
            CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();
            // Both bitacora classes get their own subset.
            BitacoraBAL.GetOrCreateBitacoraSubset();

            Facturak.Business.CLS_BitacoraBAL newBitacoraBAL = new Facturak.Business.CLS_BitacoraBAL();
            newBitacoraBAL.GetOrCreateBitacoraSubset();

            //Productos Documentos Descargados Proveedores
            Facturak.Business.CLS_AdditionalComponentsBAL.eProductSupplier Producto_ProveedorBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eProductSupplier();
            // The product, supplier-product, worker-product and worker subsets come from nested
            // component classes inside Facturak.Business.CLS_AdditionalComponentsBAL.
            Producto_ProveedorBAL.GetOrCreateDefaultSubset();

            //Productos Documentos Descargados Clientes
            Facturak.Business.CLS_AdditionalComponentsBAL.eProduct ProductoClienteBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eProduct();
            ProductoClienteBAL.GetOrCreateDefaultSubset();

            //Productos Documentos Descargados Clientes de NOmina
            Facturak.Business.CLS_AdditionalComponentsBAL.eProductTrabajador eProductTrabajadorBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eProductTrabajador();
            eProductTrabajadorBAL.GetOrCreateDefaultSubset();

            //Productos Documentos Descargados Clientes de NOmina
            Facturak.Business.CLS_AdditionalComponentsBAL.eTrabajador eTrabajadorBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eTrabajador();
            eTrabajadorBAL.GetOrCreateDefaultSubset();


            CLS_EmployeeBAL EmployeeBAL = new CLS_EmployeeBAL();
            EmployeeBAL.GetOrCreateDefaultSubset();

            Facturak.BusinessLayer.Complementos.CLS_RecepcionPagosBAL RecepcionPagosBAL = new Facturak.BusinessLayer.Complementos.CLS_RecepcionPagosBAL();
            // Two subsets for received payments, told apart by the label 'Proveedores' or
            // 'Clientes'. verifyDefaultReport has already requested generic payment objects under
            // the same two labels.
            CLS_SubsetInfo SubsetProveedores = RecepcionPagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes((Int32)PaymentTpye.eRecibido, "Proveedores");
            CLS_SubsetInfo SubsetClientes = RecepcionPagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes((Int32)PaymentTpye.eRecibido, "Clientes");

            // The visual buttons go to each subset through the Id returned above, so the subsets
            // must be created before this step.
            RecepcionPagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(SubsetProveedores.Id, (Int32)PaymentTpye.eRecibido);
            RecepcionPagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(SubsetClientes.Id, (Int32)PaymentTpye.eRecibido);

            CLS_EmployeeSAT_BAL EmployeeSat_BAL = new CLS_EmployeeSAT_BAL();
            // GetOrCreateDefaultSubsetNominaXTrabajador is evaluated first as the argument, so the
            // button is attached to whichever subset it returns.
            EmployeeSat_BAL.addButontoSubset(EmployeeSat_BAL.GetOrCreateDefaultSubsetNominaXTrabajador().Id);

            CLS_ResultSATProcess_BAL CLS_ResultSATProcess_BAL_AUX = new CLS_ResultSATProcess_BAL();
            // The SAT process results subset is the last one ensured.
            CLS_ResultSATProcess_BAL_AUX.GetOrCreateDefaultSubset();
        }

        /// <summary>
        /// Sets up the default views, subsets and integrador buttons for suppliers, clients and
        /// employees. For suppliers and clients, the view is ensured before the subset.
        /// GetOrCreateDefaultIntegrador is called anew for each button, four times per entity, and
        /// the returned Id is used each time. The employee buttons are skipped entirely when no
        /// integrador comes back.
        /// </summary>
        private void verifyDefaultIntegrador()
        {
            //Productos integrador proveedores
            CLS_Proveedores_BAL proveedorBAL = new CLS_Proveedores_BAL();
            proveedorBAL.getOrCreateDefaultView();
            // createDefaultSubset is called only for its returned Id, which receives the button.
            proveedorBAL.addButontoSubset(proveedorBAL.createDefaultSubset().Id);

            //Productos integrador clientes
            CLS_Clientes_BAL cliente_BAL = new CLS_Clientes_BAL();
            cliente_BAL.getOrCreateDefaultView();
            cliente_BAL.addButontoSubset(cliente_BAL.createDefaultSubset().Id);

            //Botones detalle de proveedores
            Facturak.Business.CLS_AdditionalComponentsBAL.eSupplier supplierBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eSupplier();
            // Each of these four calls fetches the default supplier integrador again rather than
            // reusing one result; the clients block below repeats the same pattern.
            proveedorBAL.addButon2Integrador(supplierBAL.GetOrCreateDefaultIntegrador().Id);
            proveedorBAL.addButon2IntegradorDetalle(supplierBAL.GetOrCreateDefaultIntegrador().Id);
            proveedorBAL.addProductsSupplierButon2Integrador(supplierBAL.GetOrCreateDefaultIntegrador().Id);
            proveedorBAL.addProductsSupplierButon2IntegradorDetalle(supplierBAL.GetOrCreateDefaultIntegrador().Id);

            //Botones detalle de clientes
            Facturak.Business.CLS_AdditionalComponentsBAL.eClient clientBAL = new Facturak.Business.CLS_AdditionalComponentsBAL.eClient();
            cliente_BAL.addButon2Integrador(clientBAL.GetOrCreateDefaultIntegrador().Id);
            cliente_BAL.addButon2IntegradorDetalle(clientBAL.GetOrCreateDefaultIntegrador().Id);
            cliente_BAL.addProductsClientButon2Integrador(clientBAL.GetOrCreateDefaultIntegrador().Id);
            cliente_BAL.addProductsClientButon2IntegradorDetalle(clientBAL.GetOrCreateDefaultIntegrador().Id);

            //Botones detalle de Nomina
            CLS_EmployeeSAT_BAL employeeBAL = new CLS_EmployeeSAT_BAL();
            CLS_IntegradorConfigInfo eintegradorEmployeeInfo = employeeBAL.GetOrCreateDefaultIntegrador();

            // Null means no employee integrador was obtained. In that case neither the payroll
            // subset button nor the integrador button is added.
            if (eintegradorEmployeeInfo != null)
            {
                // The subset is looked up by its fixed code "eTRABAJADORES", the one the integrador links.
                CLS_SubsetInfo sbsInfo = new CLS_SubSet().GetSubSetConfiguration("eTRABAJADORES");
                employeeBAL.AddButtonNominaToSubset(sbsInfo.Id);
                employeeBAL.AddButtonEmployeeToIntegrador(eintegradorEmployeeInfo.Id);
            }

            //Productos Documentos Descargados por Cliente
            cliente_BAL.getOrCreateProductClientSubset();

            //Productos Documentos Descargados por Proveedores
            proveedorBAL.getOrCreateProductSupplierSubset();
        }
        /// <summary>
        /// Seeds default rows for origins, voucher types, SAT groupings, general configuration and
        /// Paper configuration. ExecuteAssemblyBookStructure calls it before verifyDefaultReport.
        /// </summary>
        private void fillDefaultDataSource()
        {
            Facturak.Business.CLS_gOrigen OrigenBAL = new Facturak.Business.CLS_gOrigen();
            OrigenBAL.FillDefaulDataBase();

            Facturak.Business.CLS_gTipoComprobante TipoComprobanteBAL = new Facturak.Business.CLS_gTipoComprobante();
            TipoComprobanteBAL.FillDefaulDataBase();

            //Catalogos SAT
            CLS_AgrupacionesSAT_BAL AgrupacionSATsBAL = new CLS_AgrupacionesSAT_BAL();
            AgrupacionSATsBAL.FillDefaulDataBase();

            Facturak.Business.CLS_AgrupacionesBAL AgrupacionesBAL = new Facturak.Business.CLS_AgrupacionesBAL();
            AgrupacionesBAL.FillDefaulDataBase();

            CLS_GeneralConfig_BAL GeneralConfBAL = new CLS_GeneralConfig_BAL();
            GeneralConfBAL.FillDefaultDAtabase();

            CLS_ConfPaper_BAL ConfPape_BAL = new CLS_ConfPaper_BAL();
            ConfPape_BAL.FillDefaultDAtabase();
        }

        /// <summary>
        /// Builds the module's menu tree under a root item captioned m_AssemblyName. The tree holds
        /// Configuración (with Inicializa Sistema and Configuración Básica), Operación with Diaria,
        /// Reportes (with Pagos and Nómina sub-items) and Procesos. Each node's returned Id becomes
        /// the ParentId of its children, so nodes must be created top-down. Most options are EXE
        /// options whose parameters are '&amp;USR &amp;PASS' followed by an option code.
        /// </summary>
        private void verifyAuditaNETMenu()
        {
            try
            {
                // The root item is created with parent 0.
                Int32 OptionId = 0;

                // Query filter: parent 0 and this program's code. The matching rows become the
                // Menus list that every CreateMenuItem and CreateMenuOption call searches before
                // inserting.
                CLS_MenuInfo objMenuInfo = new CLS_MenuInfo();
                objMenuInfo.ParentId = 0;
                objMenuInfo.ProgramCode = m_AssemblyName;

                CLS_MENU MenuBAL = new CLS_MENU();
                // Menus is loaded once, and items created later in this method are not added to
                // it. Within one run, a lookup therefore only finds rows that existed before the
                // run started. Lookups compare the caption alone, not the parent.
                List<CLS_MenuInfo> Menus = MenuBAL.FindBy(objMenuInfo);

                CLS_Book Book_BAL = new CLS_Book();
                CLS_SubSet SubsetBAL = new CLS_SubSet();

                CLS_IntegradorConfigBAL IntegradorConfigBAL = new CLS_IntegradorConfigBAL();
                // This must return a non-null record, because its Id is read when the
                // 'Trabajadores' option is built. A null here ends the method through the catch
                // below.
                CLS_IntegradorConfigInfo IntegradorConfigInfo
                    = IntegradorConfigBAL.GetEntityObject(m_DefaultIntegradorCode);

                //Acciones del Menú principal
                //N1
                Int32 ParentInt = this.CreateMenuItem(MenuBAL, Menus, OptionId,
                    m_AssemblyName,
                    String.Empty,
                    m_AssemblyName);

                Int32 Configuration = this.CreateMenuItem(MenuBAL, Menus, ParentInt,
                    "Configuración",
                    String.Empty,
                    m_AssemblyName);

                Int32 MenyInicilizarSistema = this.CreateMenuItem(MenuBAL, Menus, Configuration,
                    "Inicializa Sistema",
                    String.Empty,
                    m_AssemblyName);

                #region ICG, ICC & ICH

                // Options return Ids as well, but only the Ids returned by CreateMenuItem are
                // passed on as parents.
                Int32 Option69 = this.CreateMenuOption(MenuBAL, Menus, MenyInicilizarSistema,
                    "Configuración General",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAD,
                    CLS_Image.ConvertImageToByteArray(Resources.Configuration_Wizard, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // The caption 'Datos de la Empresa' is used again under Configuración Básica.
                // Because lookup is by caption, once a row with this caption is in Menus, both
                // calls return that same Id.
                Option69 = this.CreateMenuOption(MenuBAL, Menus, MenyInicilizarSistema,
                    "Datos de la Empresa",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAC,
                    CLS_Image.ConvertImageToByteArray(Resources.Company_icon2, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Option69 = this.CreateMenuOption(MenuBAL, Menus, MenyInicilizarSistema,
                    "Catalogo de Clasificaciones SAT",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANCH,
                    CLS_Image.ConvertImageToByteArray(Resources.content_tree_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);


                #endregion

                //N2
                Int32 GestorDocConf = this.CreateMenuItem(MenuBAL, Menus, Configuration,
                    "Configuración Básica",
                    String.Empty,
                    m_AssemblyName);

                #region ICD, ICE, ICF, ICI & ICJ, CIF, IAIP
                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Datos de la Empresa",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAC,
                    CLS_Image.ConvertImageToByteArray(Resources.Company_icon2, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                //Catalogos
                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Clientes",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAM,
                    CLS_Image.ConvertImageToByteArray(Resources.Group, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Proveedores",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAK,
                    CLS_Image.ConvertImageToByteArray(Resources.Group, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Productos",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAN,
                    CLS_Image.ConvertImageToByteArray(Resources.Order, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Prod-Proveedores",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAÑ,
                    CLS_Image.ConvertImageToByteArray(Resources.Order, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                //mod nomina
                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Trabajadores",
                    String.Empty,
                    "INTEGRADOR",
                    m_DefaultIntegradorCode,
                    String.Format("&USR &PASS {0}", IntegradorConfigInfo.Id.ToString()),
                    CLS_Image.ConvertImageToByteArray(Resources.Group, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // The per-worker option launches the default executable with its own security
                // code, while the 'Trabajadores' option above is of type INTEGRADOR.
                Option69 = this.CreateMenuOption(MenuBAL, Menus, GestorDocConf,
                    "Per-Ded-Trabajador",
                    String.Empty,
                    "EXE",
                    String.Format("{0}", m_DefaultGuardataExe),
                    "&USR &PASS " + OptionIdSecurity.ANAO,
                    CLS_Image.ConvertImageToByteArray(Resources.Order, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                #endregion ICD, ICE, ICF, ICI & ICJ, CIF, IAIP

                //N1
                Int32 Operacion = this.CreateMenuItem(MenuBAL, Menus, ParentInt,
                    "Operación",
                    String.Empty,
                    m_AssemblyName);

                //N2
                Int32 Diaria = this.CreateMenuItem(MenuBAL, Menus, Operacion,
                    "Diaria",
                    String.Empty,
                    m_AssemblyName);

                //E.09 Importación de archivo *.XML SAT
                Int32 op4 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Importación de xml SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANAA,
                 CLS_Image.ConvertImageToByteArray(Resources.browser, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                //E.09 Importación de archivo *.XML SAT
                Int32 opXmlDocuments = this.CreateMenuOption(MenuBAL, Menus, Diaria,
    "Importación +500 SAT",
    String.Empty,
    "EXE",
    m_DefaultGuardataExe,
    "&USR &PASS " + OptionIdSecurity.ANBL,
 CLS_Image.ConvertImageToByteArray(Resources.Globe_Download_icon, ImageFormat.Png),
    String.Empty,
    m_AssemblyName);

                // This option and a few others name Guardata.exe literally instead of using
                // m_DefaultGuardataExe, whose value is AuditaNET.exe.
                Int32 Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Importación de Comprobantes Empresa",
                    String.Empty,
                    "EXE",
                    "Guardata.exe",
                    "&USR &PASS " + OptionIdSecurity.GAB,
                  CLS_Image.ConvertImageToByteArray(Resources.Globe_Download_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Comprobantes Importados SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANAB,
                 CLS_Image.ConvertImageToByteArray(Resources.Cloud, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                // Some options pass a literal code with a trailing ' 1' instead of a value from
                // OptionIdSecurity; the string is passed through exactly as written.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Nóminas Importadas SAT",
                    String.Empty,
                    "EXE",
                    "Guardata.exe",
                    "&USR &PASS GAW 1",
                 CLS_Image.ConvertImageToByteArray(Resources.Cloud, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // Like 'Nóminas Importadas SAT', this caption is also looked up by the ribbon
                // step, so renaming it here requires the same change in verifyAuditaNETRibbon.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Comprobantes con pagos SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS ANBR 1",
                 CLS_Image.ConvertImageToByteArray(Resources.Cloud, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // 'Auditar' is one of the captions placed in the ribbon's Básico group.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Auditar",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANAI,
                    CLS_Image.ConvertImageToByteArray(Resources.pic_balance, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Bitácora",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANAF,
                 CLS_Image.ConvertImageToByteArray(Resources.Bitacora, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Bitácora Empresa",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANAJ,
                 CLS_Image.ConvertImageToByteArray(Resources.Bitacora, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                //E.02 Resumen de descargas
                Int32 opResumeDown = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Resumen de descargas",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANCA,
                 CLS_Image.ConvertImageToByteArray(Resources.Bitacora, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                //Complementos
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Complementos de Pagos Emitidos SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANBY,
                 CLS_Image.ConvertImageToByteArray(Resources.stamp_up, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Complementos de Pagos Recibidos SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANBX,
                    CLS_Image.ConvertImageToByteArray(Resources.stamp_up, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // Last option under Diaria; its caption is also listed in the ribbon's Básico
                // group.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Diaria,
                    "Comprobantes Cancelados SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS ANCG 1",
                    CLS_Image.ConvertImageToByteArray(Resources.Cancelled, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                //N1
                Int32 Reportes = this.CreateMenuItem(MenuBAL, Menus, ParentInt,
                    "Reportes",
                    String.Empty,
                    m_AssemblyName);

                // The Reportes options launch the same executable with different option codes.
                // Each caption must stay unique among this program's menu rows, since a repeated
                // caption resolves to the existing row.
                Int32 opResumen = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                "Resumen Anual SAT",
                String.Empty,
                    "EXE",
                    m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAG,
                    CLS_Image.ConvertImageToByteArray(Resources.Chart, ImageFormat.Png),
                String.Empty,
                m_AssemblyName);

                Int32 op1aOpc7 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                    "Reporte Anual Cliente/Proveedor SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAR,
                 CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);
                Int32 op1aOpc8 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Clientes 80-20",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAS,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);
                Int32 op1aOpc9 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Proveedores 80-20",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAT,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc10 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Ventas Anual",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAU,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc11 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Compras Anual",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAV,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc12 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Ingresos vs. Egresos",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAW,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc13 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Ventas por Producto 80-20",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAX,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc14 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Compras por Producto 80-20",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANAY,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                Int32 op1aOpc15 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                  "Reporte Anual de Productos SAT",
                  String.Empty,
                  "EXE",
                  m_DefaultGuardataExe, "&USR &PASS " + OptionIdSecurity.ANBB,
             CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                  String.Empty,
                  m_AssemblyName);

                // Pagos and Nómina are sub-items of Reportes, and their Ids serve as parents for
                // the options that follow.
                Int32 opPagos = this.CreateMenuItem(MenuBAL, Menus, Reportes,
                    "Pagos",
                    String.Empty,
                    m_AssemblyName);

                Op5 = this.CreateMenuOption(MenuBAL, Menus, opPagos,
                    "Resumen Anual de Pagos SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe, "&USR &PASS ANBS 1",
                  CLS_Image.ConvertImageToByteArray(Resources.Chart, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                // Despite the variable name, this item's caption is 'Nómina', and both payroll
                // report options are created under it.
                Int32 opRecibosDuplicadosSAT = this.CreateMenuItem(MenuBAL, Menus, Reportes,
                        "Nómina",
                        String.Empty,
                        m_AssemblyName);

                Op5 = this.CreateMenuOption(MenuBAL, Menus, opRecibosDuplicadosSAT,
                    "Recibos de Nóminas Duplicados SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANBV,
                   CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                Op5 = this.CreateMenuOption(MenuBAL, Menus, opRecibosDuplicadosSAT,
                    "Recibos de Nóminas Excel SAT",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS " + OptionIdSecurity.ANBW,
                  CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);



                // This option hangs directly from Reportes, after the Pagos and Nómina sub-items.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Reportes,
                    "Reporte Comprobantes SAT",
                    String.Empty,
                    "EXE",
                    "Guardata.exe",
                    "&USR &PASS GBE 1",
                 CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png),
                    String.Empty,
                    m_AssemblyName);

                //N1
                Int32 Procesos = this.CreateMenuItem(MenuBAL, Menus, ParentInt,
                    "Procesos",
                    String.Empty,
                    m_AssemblyName);

                // Unlike the other options, this one is created with a null icon.
                Op5 = this.CreateMenuOption(MenuBAL, Menus, Procesos,
                    "Verificación de tablas",
                    String.Empty,
                    "EXE",
                    m_DefaultGuardataExe,
                    "&USR &PASS ANAE",
                    null,
                    String.Empty,
                    m_AssemblyName);
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the original message, so callers see
                // neither the original exception type nor its stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the ribbon: one page named m_AssemblyName with the groups Básico, Pagos, Nómina
        /// and Configuración, each holding items that point at menu options by caption. Element
        /// types are 0 for pages, 1 for groups and 2 for items, as the helpers set them. The menu
        /// options named here must already exist, so verifyAuditaNETMenu has to run first.
        /// </summary>
        private void verifyAuditaNETRibbon()
        {
            LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_RibbonConfiguration RibbonConfigurationBAL = new LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_RibbonConfiguration();
            // Snapshot of the ribbon configuration used for every existence check in this method.
            // RibbonFixProgramCode also edits these rows in memory.
            DataTable dtRibbonConfig = RibbonConfigurationBAL.GetSimpleTable();

            try
            {
                //Page
                Int32 iPageID = RibbonAddPage(m_AssemblyName, RibbonConfigurationBAL, dtRibbonConfig);
                // Runs right after the page is resolved. RibbonFindElementId filters on
                // ProgramCode, so without this step, children of the page stored with an empty
                // ProgramCode would not be found and the groups would be inserted again.
                RibbonFixProgramCode(iPageID, dtRibbonConfig);

                #region Menu Configuración
                // Each group Id comes either from an existing row with the same description and
                // type or from a new insert.
                Int32 iGrCenso = RibbonAddGroup("Básico", iPageID, RibbonConfigurationBAL, dtRibbonConfig);

                List<String> CensoOptions = new List<String>();
                CensoOptions.Add("Importación de xml SAT");
                CensoOptions.Add("Importación +500 SAT");
                CensoOptions.Add("Importación de Comprobantes Empresa");
                CensoOptions.Add("Comprobantes Importados SAT");
                CensoOptions.Add("Comprobantes Cancelados SAT");
                CensoOptions.Add("Auditar");
                CensoOptions.Add("Catalogo de Clasificaciones SAT");
                CensoOptions.Add("Resumen Anual SAT");
                CensoOptions.Add("Reporte Anual Cliente/Proveedor SAT");
                CensoOptions.Add("Reporte Comprobantes SAT");
                // Every caption in the list is looked up among the menu options, and a caption
                // without a match makes RibbonAddItems throw.
                RibbonAddItems(CensoOptions, iGrCenso, RibbonConfigurationBAL, dtRibbonConfig);

                #endregion


                #region Menu Pagos
                // Payment captions must match the options created under Diaria and Reportes/Pagos
                // exactly, because the lookup is by caption text.
                Int32 iGrCensoPagos = RibbonAddGroup("Pagos", iPageID, RibbonConfigurationBAL, dtRibbonConfig);

                List<String> CensoPagosOptions = new List<String>();
                CensoPagosOptions.Add("Comprobantes con pagos SAT");
                CensoPagosOptions.Add("Resumen Anual de Pagos SAT");
                CensoPagosOptions.Add("Complementos de Pagos Emitidos SAT");
                CensoPagosOptions.Add("Complementos de Pagos Recibidos SAT");
                RibbonAddItems(CensoPagosOptions, iGrCensoPagos, RibbonConfigurationBAL, dtRibbonConfig);
                #endregion

                #region Menu Nomina
                Int32 iGrCensoNomina = RibbonAddGroup("Nómina", iPageID, RibbonConfigurationBAL, dtRibbonConfig);

                List<String> CensoNominaOptions = new List<String>();
                CensoNominaOptions.Add("Nóminas Importadas SAT");
                RibbonAddItems(CensoNominaOptions, iGrCensoNomina, RibbonConfigurationBAL, dtRibbonConfig);
                #endregion


                #region Menu Configuración
                // The Configuración group reuses a name that is also a menu caption, but ribbon
                // lookups only search the ribbon table, so there is no clash.
                Int32 iGrConfiguracion = RibbonAddGroup("Configuración", iPageID, RibbonConfigurationBAL, dtRibbonConfig);

                
                List<String> ConfiguracionOptions = new List<String>();
                ConfiguracionOptions.Add("Clientes");
                ConfiguracionOptions.Add("Proveedores");
                // 'Trabajadores' is the INTEGRADOR-type menu option; it is looked up by caption
                // just like the EXE options.
                ConfiguracionOptions.Add("Trabajadores");
                RibbonAddItems(ConfiguracionOptions, iGrConfiguracion, RibbonConfigurationBAL, dtRibbonConfig);

                #endregion
            
            }
            catch (Exception ex)
            {
                // Same wrapping as in the menu step: only the message survives.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Copies the embedded background image into the current working directory when no file of
        /// that name exists there, then registers the file path with the client configuration. An
        /// existing file is left untouched, so an image replaced on disk is kept. The method always
        /// returns true, and its caller ignores the result.
        /// </summary>
        private Boolean InstallBackgroundImage()
        {
            String FileBackgroundImage = "auditanetBackground.png";
            // The path is built from Environment.CurrentDirectory, so the target folder depends on
            // where the process was started, not necessarily on where the executable lives.
            String strAbsolutePath = System.IO.Path.Combine(System.Environment.CurrentDirectory, FileBackgroundImage);

            // Writes the resource only when the file is missing; an existing file is never
            // overwritten.
            if (!System.IO.File.Exists(strAbsolutePath))
            {
                Byte[] byImageStream = CLS_Image.ConvertImageToByteArray(Resources.auditanetBackground, ImageFormat.Png);
                CLS_FileAccess.WriteFile(strAbsolutePath, byImageStream);
            }

            // Checked again so that registration happens only when the file now exists, whether it
            // was found earlier or just written.
            if (System.IO.File.Exists(strAbsolutePath))
            {
                CLS_ClientConfiguration ClientConfigurationBAL = new CLS_ClientConfiguration();
                ClientConfigurationBAL.InstallBackgroundImage(strAbsolutePath);
            }

            return true;
        }

        /// <summary>
        /// Ensures print formats and report definitions exist through get-or-create calls. It
        /// covers both the SAT and the Facturak variants of the comprobante and recibo classes,
        /// then the shared reports and products cube, then the generic payroll and payment objects.
        /// </summary>
        private void verifyDefaultReport()
        {
            //Comprobante Fiscales Electrónicos
            CLS_gComproanteSAT_BAL gComproanteSATBAL = new CLS_gComproanteSAT_BAL();
            // Print formats for both comprobante classes and both recibo classes are ensured
            // before any report definition.
            gComproanteSATBAL.GetOrCreateDefaultFormatPrint();

            LORVAVEX.MINETRA.Satelites.Facturak.Business.CLS_ComprobanteBAL ComprobanteBAL = new Facturak.Business.CLS_ComprobanteBAL();
            ComprobanteBAL.GetOrCreateDefaultFormatPrint();

            //Recibo
            CLS_ReciboSAT_BAL ReciboSATBAL = new CLS_ReciboSAT_BAL();
            ReciboSATBAL.GetOrCreateDefaultFormatPrint();

            Facturak.Business.CLS_ReciboBAL ReciboBAL = new Facturak.Business.CLS_ReciboBAL();
            ReciboBAL.GetOrCreateDefaultFormatPrint();

            // One reports object handles every report definition in this method, including the
            // products cube.
            CLS_Reports_BAL ReportsBAL = new CLS_Reports_BAL();
            //Reporte de compras por proveedor 80-20
            ReportsBAL.getOrCreateReportComprasProveedor8020();
            //Reporte de ventas por Cliente 80-20
            ReportsBAL.getOrCreateReportVentasCliente8020();
            //Reporte de ventas totales
            ReportsBAL.getOrCreateReportVentasTotales();
            //Reporte de compras totales
            ReportsBAL.getOrCreateReportComprasTotales();
            //Reporte de ingresos vs cobrados
            ReportsBAL.getOrCreateReportIngresosVsEgresos();
            //Reporte de ventas por Producto 80/20
            ReportsBAL.getOrCreateReportVentasProducto8020();
            //Reporte de compras por Producto 80/20
            ReportsBAL.getOrCreateReportComprasProducto8020();
            //Reporte de productos
            ReportsBAL.getOrCreateReportProducts();
            //Cubo de los productos
            ReportsBAL.CreateProductsCube();
            //Reporte Auditoria Mensual
            ReportsBAL.GetOrCreateResumenMensual();
            //Reporte Auditoria Anual
            ReportsBAL.GetOrCreateResumenAnual();
            //Reporte Auditoria Anual Pagos
            ReportsBAL.GetOrCreateResumenAnualPagos();
            //Reporte de Auditoria 
            ReportsBAL.GetOrCreateReporteAuditoria();
            //Reporte de Compartivo Anual Clientes
            ReportsBAL.getOrCreateReportComparativoClient();
            //Reporte de Compartivo Anual Proveedores
            ReportsBAL.getOrCreateReportComparativoSupplier();
            //Reporte Anual de Productos
            ReportsBAL.getOrCreateReportProductsAnual();
            ReportsBAL.GetOrCreateUpdatePaymentId();
            ReportsBAL.GetOrCreateReporteAuditoria2();
            //Resumen mensual de cancelados
            ReportsBAL.GetOrCreateResumenMensualCancelados();

            // REcibos de nomina
            LORVAVEX.MINETRA.Satelites.Facturak.Business.CLS_gMaestraBAL gMaestraBAL = new Facturak.Business.CLS_gMaestraBAL();
            // Every gMaestra generic object here is requested with PaymentTpye.eRecibido cast to
            // Int32.
            gMaestraBAL.GetOrCreateGetGenericPayments((Int32)PaymentTpye.eRecibido);
            // The field-name objects are created once and handed to the calls below. These calls
            // receive the SAT field names for gMaestra, comprobante, recibo, pago and related
            // document as needed.
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gMaestraSATFieldNames gMaestraSATFieldNames = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gMaestraSATFieldNames();
            CLS_gComprobanteSATFieldNames gComprobanteSATFieldNames = new CLS_gComprobanteSATFieldNames();
            CLS_RecbioSATFieldNames CLS_RecbioSATFieldNames_AUX = new CLS_RecbioSATFieldNames();

            CLS_PagoSATFieldsName CLS_PagoSATFieldsName_AUX = new CLS_PagoSATFieldsName();
            CLS_DoctoRelacionadoSATFieldsName CLS_DoctoRelacionadoSATFieldsName_AUX = new CLS_DoctoRelacionadoSATFieldsName();

            gMaestraBAL.GetOrCreateGetGenericRecibosDuplicados((Int32)PaymentTpye.eRecibido, gMaestraSATFieldNames, gComprobanteSATFieldNames, CLS_RecbioSATFieldNames_AUX);
            gMaestraBAL.GetOrCreateGetGenericGetNominaExcel((Int32)(PaymentTpye.eRecibido), gMaestraSATFieldNames, gComprobanteSATFieldNames, CLS_RecbioSATFieldNames_AUX);
            // Called once per label, 'Proveedores' and 'Clientes', the same labels
            // verifyDefaultSubsets later uses for its payment subsets.
            gMaestraBAL.GetOrCreateGenericPagosProveedoresClientes((Int32)(PaymentTpye.eRecibido), "Proveedores", gMaestraSATFieldNames, CLS_PagoSATFieldsName_AUX, CLS_DoctoRelacionadoSATFieldsName_AUX);
            gMaestraBAL.GetOrCreateGenericPagosProveedoresClientes((Int32)(PaymentTpye.eRecibido), "Clientes", gMaestraSATFieldNames, CLS_PagoSATFieldsName_AUX, CLS_DoctoRelacionadoSATFieldsName_AUX);

            gMaestraBAL.GerCreateGenericComprobantes((Int32)(PaymentTpye.eRecibido));

            // These two report steps run after the gMaestra generic objects above.
            ReportsBAL.GetOrCreateReporteAuditoria3();
            ReportsBAL.getCreateReportPaper();


        }
        /// <summary>
        /// Checks the stored procedures of both recibo classes, builds the client/supplier cube,
        /// and verifies the report and Paper procedures. ExecuteAssemblyBookStructure calls it
        /// after the report, subset and integrador steps.
        /// </summary>
        private void verifyDefaultStoredProcedures()
        {
            CLS_ReciboSAT_BAL ReciboSATBAL = new CLS_ReciboSAT_BAL();
            ReciboSATBAL.VerifyDefaultStored();

            Facturak.Business.CLS_ReciboBAL ReciboBAL = new Facturak.Business.CLS_ReciboBAL();
            ReciboBAL.VerifyDefaultStored();

            CLS_gMaestraSAT_BAL gMaestraSATBAL = new CLS_gMaestraSAT_BAL();
            gMaestraSATBAL.CreateClientSupplierCube();

            CLS_Reports_BAL ReportsBAL = new CLS_Reports_BAL();
            ReportsBAL.VerifyDefaultProcedures();
            ReportsBAL.VerifyDefaultProceduresPaper();
            ReportsBAL.VerifyDefaultProcedurePaper02();
            ReportsBAL.VerifyTruncateTableSP();
        }
        /// <summary>
        /// Here, only the Facturak recibo class verifies its functions.
        /// </summary>
        private void verifyDefaultFunctions()
        {
            Facturak.Business.CLS_ReciboBAL ReciboBAL = new Facturak.Business.CLS_ReciboBAL();
            ReciboBAL.VerifyDefaultFunctions();
        }

        /// <summary>
        /// Sets the per-user FEATURE_BROWSER_EMULATION value for this program. Internet Explorer's
        /// embedded browser control reads this value to choose its rendering mode for a process
        /// with that executable name. The method returns true whenever it finishes.
        /// </summary>
        private Boolean FixIEBrowserEmulator()
        {
            // The key is opened writable (second argument true) because a value is written below.
            Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey
                 ("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION",
                  true); // set the emulator mode for the calling program 

            // if first time, we must create the keys 

            if (Key == null) Key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey
                 ("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");

            // The value name is GetAssemblyName() plus '.exe', taken from Resources.ProgramName;
            // for a ProgramName of 'Example', the name is 'Example.exe'. The value is written on
            // every run and replaces any earlier one.
            Key.SetValue((String.Format("{0}.exe", this.GetAssemblyName())), 0x00002328,
                        Microsoft.Win32.RegistryValueKind.DWord);

            // Closes the key whether it was opened or newly created.
            Key.Close();
            return true;
        }

        /// <summary>
        /// Creates indexes on the SAT comprobante, recibo and gMaestra tables while showing its own
        /// status text. The finally block closes the wait form, including the one
        /// ExecuteAssemblyBookStructure opened, so the caller reopens it afterwards.
        /// </summary>
        private void CreaIndicesATablas()
        {
            try
            {
                SplashScreenManager.ShowForm(new Form(), typeof(WaitForm1), true, true, false);
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.Default.ShowWaitForm();
                    SplashScreenManager.Default.SetWaitFormDescription("Creando los índices para las tablas...");
                }

                // The three classes create their indexes in turn; an exception from any of them
                // skips the rest and goes to the catch.
                CLS_gComproanteSAT_BAL gComproanteSATBAL = new CLS_gComproanteSAT_BAL();
                gComproanteSATBAL.CreateIdgMaestraIndex();

                CLS_ReciboSAT_BAL CLS_ReciboSAT_BAL_AUX = new CLS_ReciboSAT_BAL();
                CLS_ReciboSAT_BAL_AUX.CreateIdComprobanteIndex();
                CLS_ReciboSAT_BAL_AUX.CreateClaveNominaIndex();

                CLS_gMaestraSAT_BAL CLS_gMaestraSAT_BAL_AUX = new CLS_gMaestraSAT_BAL();
                CLS_gMaestraSAT_BAL_AUX.CreateAnioMesOrigenIndex();

            }
            catch (Exception ex)
            {
                // Rethrows the caught exception, and the finally block runs as it leaves the
                // method.
                throw ex;
            }
            finally
            {
                // Closes the wait form whenever one is visible, on both success and failure.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible) SplashScreenManager.Default.CloseWaitForm();
            }
        }

        /// <summary>
        /// Get-or-create for a menu item: returns the Id of the first entry in Menus whose
        /// OptionName equals MenuConfig.OptionName, and otherwise inserts through MenuBAL. A null
        /// Menus list skips the lookup, so the item is always inserted.
        /// </summary>
        public Int32 CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig)
        {
            if (Menus != null)
            {
                CLS_MenuInfo CLS_MenuInfo_AUX = Menus.Find(x => x.OptionName == MenuConfig.OptionName);


                if (CLS_MenuInfo_AUX != null) return CLS_MenuInfo_AUX.Id;
            }

            // The Id of the newly inserted item comes from MenuBAL.
            return MenuBAL.CreateMenuItem(MenuConfig, OptionConfig);
        }
        /// <summary>
        /// Same pattern, keyed on Caption. The parent is not compared, so a caption already present
        /// under a different parent returns that entry's Id and nothing is created under ParentId.
        /// The string comparison is case-sensitive.
        /// </summary>
        public Int32 CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption, String Description, String ProgramCode)
        {
            if (Menus != null)
            {

                CLS_MenuInfo CLS_MenuInfo_AUX = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfo_AUX != null) return CLS_MenuInfo_AUX.Id;
            }

            return MenuBAL.CreateMenuItem(ParentId, Caption, Description, ProgramCode);
        }
        /// <summary>
        /// Option variant that takes a numeric OptionId; apart from the insert call, it uses the
        /// same caption lookup.
        /// </summary>
        public Int32 CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption, String Description,
            String OptionType, Int32 OptionId, Byte[] Icon, String UrlDocumentation, String ProgramCode)
        {
            if (Menus != null)
            {
                CLS_MenuInfo CLS_MenuInfo_AUX = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfo_AUX != null) return CLS_MenuInfo_AUX.Id;
            }

            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType,
                OptionId, Icon, UrlDocumentation, ProgramCode);
        }
        /// <summary>
        /// Option variant used throughout verifyAuditaNETMenu. OptionType is 'EXE' or 'INTEGRADOR',
        /// AssemblyPath names the executable or integrador code, and Parameters carries the launch
        /// string.
        /// </summary>
        public Int32 CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption,
            String Description, String OptionType, String AssemblyPath, String Parameters,
            Byte[] Icon, String UrlDocumentacion, String ProgramCode)
        {
            if (Menus != null)
            {
                CLS_MenuInfo CLS_MenuInfo_AUX = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfo_AUX != null) return CLS_MenuInfo_AUX.Id;
            }

            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType,
                AssemblyPath, Parameters, Icon, UrlDocumentacion, ProgramCode);
        }
        /// <summary>
        /// Resolves the top-level ribbon page with type 0, parent 0 and this program's code.
        /// </summary>
        public Int32 RibbonAddPage(String PageName, CLS_RibbonConfiguration RibbonConfigurationBAL, DataTable dtRibbonConfig)
        {
            CLS_RibbonConfigurationInfo RibbonEntity = new CLS_RibbonConfigurationInfo()
            {
                Descripcion = PageName,
                ParentId = 0,
                Order = 0,
                ItemType = 0,
                ProgramCode = m_AssemblyName,
            };

            Int32 Id = RibbonFindElementId(dtRibbonConfig, RibbonEntity);

            // Reuses an existing row with the same description, type and program code; otherwise
            // the Id returned by InsertParent is returned.
            return Id > 0 ? Id : RibbonConfigurationBAL.InsertParent(RibbonEntity);
        }
        /// <summary>
        /// Works like RibbonAddPage, but with type 1 and the page as parent. The lookup does not
        /// compare ParentId, so a group name is reused across all pages of this program.
        /// </summary>
        public Int32 RibbonAddGroup(String GroupName, Int32 PageId, CLS_RibbonConfiguration RibbonConfigurationBAL,
            DataTable dtRibbonConfig)
        {
            CLS_RibbonConfigurationInfo RibbonEntity = new CLS_RibbonConfigurationInfo()
            {
                Descripcion = GroupName,
                ParentId = PageId,
                Order = 0,
                ItemType = 1,
                ProgramCode = m_AssemblyName,
            };

            Int32 Id = RibbonFindElementId(dtRibbonConfig, RibbonEntity);

            return Id > 0 ? Id : RibbonConfigurationBAL.InsertParent(RibbonEntity);
        }
        /// <summary>
        /// Adds one type-2 item per caption under GroupId. The menu option table is fetched once
        /// per call, and each caption is matched against its Opcion column.
        /// </summary>
        public void RibbonAddItems(List<String> MenuOptions, Int32 GroupId, CLS_RibbonConfiguration RibbonConfigurationBAL,
            DataTable dtRibbonConfig)
        {
            DataTable dtMenuOption = RibbonConfigurationBAL.GetOptionMenu();
            foreach (String iTime in MenuOptions)
            {
                // Select returns an empty array when no option has this caption, and GetValue(0)
                // then throws, which ends the whole ribbon step.
                DataRow dtMenuID = (DataRow)dtMenuOption.Select(String.Format("Opcion = '{0}'", iTime)).GetValue(0);
                // The first column of the matched row must hold an Int32 Id, and the second holds
                // the option name that becomes the item's description.
                Int32 MenuOptionId = (Int32)dtMenuID[0];
                String MenuOptionName = dtMenuID[1].ToString();

                //Verificar si existe, no lo crea
                CLS_RibbonConfigurationInfo InfoA = new CLS_RibbonConfigurationInfo()
                {
                    MenuOptionId = MenuOptionId,
                    Descripcion = MenuOptionName,
                    ItemType = 2,
                    Order = 0,
                    ParentId = GroupId,
                    ProgramCode = m_AssemblyName
                };

                Int32 Id = RibbonFindElementId(dtRibbonConfig, InfoA);
                // An item is inserted only when none with the same description and type exists for
                // this program. ParentId is not part of the check, so an item already placed in
                // another group is not added again.
                if (Id <= 0) RibbonConfigurationBAL.InsertChild(InfoA);
            }
        }
        /// <summary>
        /// Returns the Id of the first row matching program code, description and item type. It
        /// returns 0 when the table is null or empty or has no match, and callers read 0 as 'not
        /// found'.
        /// </summary>
        public Int32 RibbonFindElementId(DataTable dtRibbonConfig, CLS_RibbonConfigurationInfo RibbonConfigurationInfo)
        {
            if (dtRibbonConfig != null && dtRibbonConfig.Rows.Count > 0)
            {
                // Values go into the filter between single quotes, and the entity's Descripcion is
                // compared with the table's Description column.
                DataRow[] dtRibbon = dtRibbonConfig.Select(String.Format("ProgramCode = '{0}' and Description = '{1}' and ItemType = '{2}'", RibbonConfigurationInfo.ProgramCode, RibbonConfigurationInfo.Descripcion, RibbonConfigurationInfo.ItemType));
                if (dtRibbon != null && dtRibbon.Length > 0)
                {
                    return (Int32)dtRibbon[0]["Id"];
                }
            }

            return 0;
        }
        /// <summary>
        /// Assigns this program's code to ribbon rows under ParentId whose ProgramCode is null or
        /// empty, both in the in-memory table and in dbRibbonConfiguration. It returns 0 when
        /// nothing matches, and otherwise the value of SqlHelper.ExecuteNonQuery.
        /// </summary>
        public Int32 RibbonFixProgramCode(Int32 ParentId, DataTable dtRibbonConfig)
        {
            try
            {
                // In the DataTable filter, isnull(ProgramCode,'') = '' catches both null and empty
                // values.
                DataRow[] dtRibbon = dtRibbonConfig.Select(
                    String.Format("isnull(ProgramCode,'') = '' and ParentId = {0}", ParentId));

                if (dtRibbon != null && dtRibbon.Length > 0)
                {
                    foreach (DataRow iTime in dtRibbon)
                    {
                        // Updating the row in memory lets RibbonFindElementId, which filters on
                        // ProgramCode, match it for the rest of verifyAuditaNETRibbon, since those
                        // lookups read this table and not the database.
                        iTime["ProgramCode"] = m_AssemblyName;
                    }

                    // The SQL update uses the same condition as the in-memory filter, so the
                    // database and the table stay in step.
                    String strSQL = String.Format("update dbRibbonConfiguration set ProgramCode = '{0}'" +
                        " where isnull(ProgramCode,'') = '' and ParentId = '{1}'",
                        m_AssemblyName, ParentId);

                    return SqlHelper.ExecuteNonQuery(strSQL, CONFIG.EstuderConnectionString);
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Wraps the failure with the method name as a prefix; only the original message is
                // kept.
                throw new Exception(String.Format("RibbonFixProgramCode: {0}", ex.Message));
            }
        }
    }
}
