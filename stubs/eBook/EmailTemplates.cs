// Stand-in for the platform's e-mail templates, kept by Catalogue.cs and found by their Name.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.Stubs;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_EmailTemplateInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string EmailSender { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.AccessEntity
{
    public class CLS_EmailTemplate
    {
        /// <summary>The template with the name, or null.</summary>
        public CLS_EmailTemplateInfo GetEmailTemplate(string name)
        {
            return Catalogue.Find<CLS_EmailTemplateInfo>("Name", name);
        }

        /// <summary>Adds the template, or rewrites the one with the same name; returns its id.</summary>
        public int Save(CLS_EmailTemplateInfo template)
        {
            return Catalogue.Save(template, "Name");
        }
    }
}
