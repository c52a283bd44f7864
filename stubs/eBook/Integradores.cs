// Stand-in for the platform's integradores (a book's screen with its subsets and buttons), buttons,
// template filters and option types, kept as catalogue rows (Catalogue.cs): a button is found by
// its owner, program, section and prompt; an integrador by its key; a filter by its template and
// description.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.Stubs;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_OptionTypeInfo
    {
        public enum eMinetraElement { None, Ninguno, Lote, Print, FormatoImpresion, ListaSubConjuntos, Report }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_ButtonInfo
    {
        public enum eType { Minetra, Program, Report, Exe, MinetraSection, ProgramExe }
        public int Id { get; set; }
        public int IdConfiguracion { get; set; }
        public string ProgramName { get; set; }
        public string ProgramSectionName { get; set; }
        public string Prompt { get; set; }
        public string Description { get; set; }
        public string MinetraParameters { get; set; }
        public string OptionTypeId { get; set; }
        public string ExeFullPath { get; set; }
        public string ExeParameters { get; set; }
        public string IconPath { get; set; }
        public int Order { get; set; }
        public LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement MinetraOptionType { get; set; }
        public eType ProcessType { get; set; }
        public byte[] Icon { get; set; }
    }

    public class CLS_IntegradorConfigInfo
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public int ScheduleId { get; set; }
        public bool UsarAgenda { get; set; }
    }

    public class CLS_SubConjuntosIntegradorInfo
    {
        public int Id { get; set; }
        public int IntegradorId { get; set; }
        public int SubconjuntoId { get; set; }
        public string SubconjuntoName { get; set; }
    }

    public class CLS_ScheduleConfigInfo
    {
        public int Id { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_Button
    {
        /// <summary>The buttons with the example's owner, program, section and prompt.</summary>
        public List<CLS_ButtonInfo> FindBy(CLS_ButtonInfo example)
        {
            return Catalogue.FindAll<CLS_ButtonInfo>("IdConfiguracion", example.IdConfiguracion)
                .Where(b => b.ProgramName == example.ProgramName && b.ProgramSectionName == example.ProgramSectionName && b.Prompt == example.Prompt).ToList();
        }

        public int Save(CLS_ButtonInfo button) { return Catalogue.Save(button, "Id"); }

        /// <summary>Stores the image file as the button's icon.</summary>
        public void UploadIconImageFile(int buttonId, string path, string iniciales)
        {
            CLS_ButtonInfo button = Catalogue.Find<CLS_ButtonInfo>("Id", buttonId);
            button.Icon = File.ReadAllBytes(path);
            Catalogue.Save(button, "Id");
        }
    }

    public class CLS_IntegradorConfigBAL
    {
        /// <summary>The integrador with the key, or null.</summary>
        public CLS_IntegradorConfigInfo GetEntityObject(string clave) { return Catalogue.Find<CLS_IntegradorConfigInfo>("Clave", clave); }
        public int Save(CLS_IntegradorConfigInfo info) { return Catalogue.Save(info, "Clave"); }
    }

    public class CLS_SubConjuntosIntegradorBAL
    {
        public int Save(CLS_SubConjuntosIntegradorInfo info) { return Catalogue.Save(info, null); }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>A saved filter of a template: its selection text and the fields it asks for.</summary>
    public class CLS_TemplateFilters
    {
        public int FilterId { get; set; }
        public int TemplateId { get; set; }
        public string FilterDescription { get; set; }
        public string FilterSelection { get; set; }
        public bool ModifiedQuery { get; set; }
        public List<CLS_TemplateFilters_Detail> FilterCollection { get; set; }

        /// <summary>The filters of the example's template with its description.</summary>
        public static List<CLS_TemplateFilters> FindBy(CLS_TemplateFilters example)
        {
            List<CLS_TemplateFilters> found = Catalogue.FindAll<CLS_TemplateFilters>("TemplateId", example.TemplateId).Where(f => f.FilterDescription == example.FilterDescription).ToList();
            foreach (CLS_TemplateFilters filter in found)
                filter.FilterCollection = Catalogue.FindAll<CLS_TemplateFilters_Detail>("FilterId", filter.FilterId);
            return found;
        }

        /// <summary>Saves the filter and replaces its fields; returns its id.</summary>
        public int Save()
        {
            FilterId = Catalogue.Save(this, "FilterId");
            Catalogue.Delete(typeof(CLS_TemplateFilters_Detail), "FilterId", FilterId);
            foreach (CLS_TemplateFilters_Detail detail in FilterCollection ?? new List<CLS_TemplateFilters_Detail>())
                Catalogue.Save(detail, null, "FilterId", FilterId);
            return FilterId;
        }
    }

    public class CLS_TemplateFilters_Detail
    {
        public string FieldName { get; set; }
        public string FieldDescription { get; set; }
        public string FieldBookType { get; set; }
        public string SectionType { get; set; }
        public string Operator { get; set; }
        public string VariableName { get; set; }
        public bool Ask { get; set; }
        public bool Obligatorio { get; set; }
    }
}
