/*
 * Wraps the embedded Crystal Reports definition Ventas_Producto_80_20_03.rpt as a typed
 * ReportClass. It names its resource for loading and exposes eight sections and two date
 * parameters through properties. Every property reads ReportDefinition.Sections or
 * DataDefinition.ParameterFields by a fixed index, so those indices must follow the order in the
 * .rpt file.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    /// <summary>
    /// Summary description for Ventas_Producto_80_20_03.
    /// </summary>
    public class Ventas_Producto_80_20_03 : ReportClass
    {
        public Ventas_Producto_80_20_03()
        {
        }

        /// <summary>
        /// Setters discard assignments, so the name always resolves to the same embedded .rpt.
        /// </summary>
        public override string ResourceName
        {
            get { return "Ventas_Producto_80_20_03.rpt";}
            set { /* NOP */ }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { /* NOP */ }
        }

        public override string FullResourceName
        {
            // Must equal the manifest resource name, the namespace plus the file name, for the
            // layout to be found.
            get { return "LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Resources.Ventas_Producto_80_20_03.rpt";}
            set { /* NOP */ }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection1
        {
            get {return ReportDefinition.Sections[0];} 
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section PageHeaderSection1
        {
            get {return ReportDefinition.Sections[1];} 
        }
        /// <summary>
        /// GroupHeaderSection2 sits at index 2 and GroupHeaderSection1 at index 3, so the names do
        /// not follow index order. Each property returns whatever section occupies its position.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection2
        {
            get {return ReportDefinition.Sections[2];} 
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section GroupHeaderSection1
        {
            get {return ReportDefinition.Sections[3];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection1
        {
            get {return ReportDefinition.Sections[4];} 
        }
        /// <summary>
        /// Index 5 is the section that follows the detail section in the definition's order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection1
        {
            get {return ReportDefinition.Sections[5];} 
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section ReportFooterSection1
        {
            get {return ReportDefinition.Sections[6];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageFooterSection1
        {
            get {return ReportDefinition.Sections[7];} 
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_FechaInicial
        {
            // FechaInicial is parameter 0 and FechaFinal is parameter 1, so swapping their order
            // in the report swaps what these properties return.
            get {return DataDefinition.ParameterFields[0];} 
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IParameterField Parameter_FechaFinal
        {
            get {return DataDefinition.ParameterFields[1];} 
        }
    }
}
