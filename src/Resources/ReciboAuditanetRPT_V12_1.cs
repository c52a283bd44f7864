/*
 * Wraps the embedded Crystal Reports definition ReciboAuditanetRPT_V12_1.rpt as a typed
 * ReportClass and adds a cacheable component that builds it. The report class finds its layout
 * through ResourceName and FullResourceName. It exposes twelve sections and two parameter fields
 * by fixed index, so those indices must keep matching the order in the .rpt file.
 * CachedReciboAuditanetRPT_V12_1 lets a report-cache host create fresh instances through
 * CreateReport, passes on its own Site, and supplies no custom cache key.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources
{
    using System;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    /// <summary>
    /// Summary description for ReciboAuditanetRPT_V12_1.
    /// </summary>
    public class ReciboAuditanetRPT_V12_1 : ReportClass
    {
        public ReciboAuditanetRPT_V12_1()
        {
        }

        /// <summary>
        /// Setters on these overrides discard the value, so the resource names and the generator
        /// flag cannot be changed at run time.
        /// </summary>
        public override string ResourceName
        {
            get { return "ReciboAuditanetRPT_V12_1.rpt";}
            set { /* NOP */ }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { /* NOP */ }
        }

        /// <summary>
        /// The full manifest name is the namespace plus the file name. It must equal the embedded
        /// resource's name in the assembly, or the layout cannot be found.
        /// </summary>
        public override string FullResourceName
        {
            get { return "LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources.ReciboAuditanetRPT_V12_1.rpt";}
            set { /* NOP */ }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3
        {
            // Properties map to sections by position, not by name; for example, Sections[0] is
            // returned as ReportHeaderSection3. Reordering sections in the designer therefore
            // shifts what each property returns.
            get {return ReportDefinition.Sections[0];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection1
        {
            get {return ReportDefinition.Sections[1];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2
        {
            get {return ReportDefinition.Sections[2];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4
        {
            get {return ReportDefinition.Sections[3];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            get {return ReportDefinition.Sections[4];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2
        {
            get {return ReportDefinition.Sections[5];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection1
        {
            get {return ReportDefinition.Sections[6];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3
        {
            get {return ReportDefinition.Sections[7];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection1
        {
            get {return ReportDefinition.Sections[8];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2
        {
            get {return ReportDefinition.Sections[9];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4
        {
            get {return ReportDefinition.Sections[10];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageFooterSection1
        {
            get {return ReportDefinition.Sections[11];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_gMaestraId
        {
            // Parameter indices follow the report's parameter order: index 0 is gMaestraId and
            // index 1 is TotalEnLetras, so adding or reordering parameters changes which field
            // each property reaches.
            get {return DataDefinition.ParameterFields[0];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_TotalEnLetras
        {
            get {return DataDefinition.ParameterFields[1];} 
        }
    }

    /// <summary>
    /// This is a cached simple wrapper class for report component.
    ///
    /// Copy of ReciboAuditanetRPT_V12_1.
    /// </summary>
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedReciboAuditanetRPT_V12_1 : Component, ICachedReport
    {
        public CachedReciboAuditanetRPT_V12_1()
        {
        }

        /// <summary>
        /// Returning true tells the cache host this report may be cached, and the setter ignores
        /// assignments.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get {return true;}
            set { /* NOP */ }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            // False means database logon information is not shared between cached report
            // instances.
            get {return false;}
            set { /* NOP */ }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            // Uses the library's default cache timeout constant rather than a report-specific
            // value, and assignments are ignored.
            get {return CachedReportConstants.DEFAULT_TIMEOUT;}
            set { /* NOP */ }
        }

        /// <summary>
        /// Builds a new report object on each call and gives it this component's Site, so the
        /// report shares the component's hosting context. retValue and document are the same
        /// reference.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            ReportDocument document = new ReciboAuditanetRPT_V12_1();
            ReportDocument retValue = document;
            document.Site = Site;

            return retValue;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Returning null leaves the cache key to the host's default rather than a
            // request-specific key.
            string retValue = null;
            return retValue;
        }
    }
}
