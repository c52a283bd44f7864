/*
 * Strongly typed Crystal Reports wrapper for the embedded Ventas_Cliente_80_20_01.rpt layout, with
 * a cacheable factory for it. The report class fixes its resource names and exposes each layout
 * section and parameter by position in the loaded definition. The cached class is the component
 * Crystal's report caching works with: it builds a fresh report on demand, passes its own Site to
 * it, and fixes the cache settings.
 */
using System;
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources
{
    public class Ventas_Cliente_80_20_01 : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public Ventas_Cliente_80_20_01()
        {
        }

        /// <summary>
        /// Returns a fixed name and ignores assignments, so the report always loads this layout.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "Ventas_Cliente_80_20_01.rpt";
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Fixed at true; assignments are ignored.
        /// </summary>
        public override bool NewGenerator
        {
            get
            {
                return true;
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Must match the namespace and file name under which the .rpt is embedded in the assembly.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources.Ventas_Cliente_80_20_01.rpt";
            }
            set
            {
                // do nothing
            }
        }
        /// <summary>
        /// Section accessors read ReportDefinition.Sections by position, 0 through 6, so they stay
        /// correct only while the .rpt keeps its sections in this order; Browsable(false) and
        /// Hidden keep them out of the property grid and designer-generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
        {
            get
            {
                return base.ReportDefinition.Sections[0];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
        {
            get
            {
                return base.ReportDefinition.Sections[1];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
        {
            get
            {
                return base.ReportDefinition.Sections[2];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section DetailSection1
        {
            get
            {
                return base.ReportDefinition.Sections[3];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
        {
            get
            {
                return base.ReportDefinition.Sections[4];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
            get
            {
                return base.ReportDefinition.Sections[5];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
            get
            {
                return base.ReportDefinition.Sections[6];
            }
        }
        /// <summary>
        /// Parameters are also read by position: FechaInicial is field 0 and FechaFinal field 1, so
        /// reordering parameters in the .rpt swaps them.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_FechaInicial
        {
            get
            {
                return base.DataDefinition.ParameterFields[0];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_FechaFinal
        {
            get
            {
                return base.DataDefinition.ParameterFields[1];
            }
        }
    }

    /// <summary>
    /// Cache settings are fixed: the report may be cached, database logon details are not shared,
    /// and the timeout is the library's default; each setter discards its value.
    /// </summary>
    [global::System.Drawing.ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedVentas_Cliente_80_20_01 : Component, ICachedReport
    {
        public CachedVentas_Cliente_80_20_01()
        {
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set{ }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set{ }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set{ }
        }

        /// <summary>
        /// Each call builds a new report object, so callers never share an instance, and gives it
        /// this component's Site so it belongs to the same container.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            ReportDocument report = new Ventas_Cliente_80_20_01();
            report.Site = this.Site;
            return report;
        }



        /// <summary>
        /// Returns null in every case, so no request-specific cache key is supplied.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            string key = null;
            return key;
        }
    }
}
