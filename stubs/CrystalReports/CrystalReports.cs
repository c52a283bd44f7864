// Stand-in for Crystal Reports (a report renderer, not rebuilt here): a typed report loads its
// embedded .rpt layout by resource name and exposes its sections and parameter fields by index.
using System;
using System.ComponentModel;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public interface IParameterField
    {
        int Index { get; }
    }

    public class ParameterField : IParameterField
    {
        public ParameterField(int index) { Index = index; }
        public int Index { get; private set; }
    }

    public class ParameterFields
    {
        /// <summary>
        /// Any index gives a new field that holds only that index, with no name or value, where
        /// Crystal Reports' collection holds the report's own parameter fields.
        /// </summary>
        public IParameterField this[int index] { get { return new ParameterField(index); } }
    }

    public class ExportOptions { }

    public class RequestContext { }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Section
    {
        public Section(int index) { Index = index; }
        public int Index { get; private set; }
    }

    public class Sections
    {
        public Section this[int index] { get { return new Section(index); } }
    }

    public class ReportDefinition
    {
        public Sections Sections { get; } = new Sections();
    }

    public class DataDefinition
    {
        public ParameterFields ParameterFields { get; } = new ParameterFields();
    }

    public class ReportDocument : Component
    {
        byte[] layout;

        /// <summary>The layout's bytes, read once from the assembly's resource named FullResourceName.</summary>
        protected byte[] Layout
        {
            get
            {
                if (layout == null)
                    using (Stream stream = GetType().Assembly.GetManifestResourceStream(FullResourceName))
                    {
                        if (stream == null) throw new InvalidOperationException("Load report failed: " + FullResourceName);
                        layout = new byte[stream.Length];
                        stream.Read(layout, 0, layout.Length);
                    }
                return layout;
            }
        }

        public virtual string FullResourceName { get; set; }
        /// <summary>
        /// The layout bytes are never parsed: once they load, each read gives a new, empty
        /// definition.
        /// </summary>
        public ReportDefinition ReportDefinition { get { return Layout == null ? null : new ReportDefinition(); } }
        public DataDefinition DataDefinition { get { return Layout == null ? null : new DataDefinition(); } }
    }

    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
    }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
    }
}
