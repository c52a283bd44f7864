/*
 * Adapts an inherited foreign-trade business-layer class to SAT-specific storage by overriding its
 * members. The constructor swaps in a SAT data-access object. The class also supplies fixed book
 * names, ten SAT field-name objects and a module name through the base class's virtual or abstract
 * members. The base type declares these members as overridable, and this class only fills them in.
 */
using Data = LORVAVEX.MINETRA.Satelites.Facturak.Data;
using Entity = LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using BAL = LORVAVEX.MINETRA.Satelites.Facturak.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ComercioExterior
{
    using DataLayer = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ComercioExterior;
    using EntityObjects = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;

    public class CLS_ComercioExteriorSAT_BAL : BAL.Guardata.CLS_gComercioExteriorBAL
    {
        /// <summary>
        /// The base constructor finishes before this body runs, so any DAO the base assigns to
        /// _ComercioExteriorDAO is replaced here. Everything the inherited methods then do through
        /// that field goes to the SAT data layer.
        /// </summary>
        public CLS_ComercioExteriorSAT_BAL()
        {
            this._ComercioExteriorDAO = new DataLayer.CLS_gComercioExteriorSAT_DAL();
        }

        /// <summary>
        /// These three names are constant strings. Changing one changes what every base-class use
        /// of that book name sees.
        /// </summary>
        public override string BookName
        {
            get
            {
                return "ComercioExteriorSAT";
            }
        }

        public override string BookName2
        {
            get
            {
                return "ComercioExteriorMercanciaSAT";
            }
        }

        public override string BookName3
        {
            get
            {
                return "MercanciaDescripcionEspecificaSAT";
            }
        }

        

        /// <summary>
        /// Field initializers run before the base constructor, so this object and the nine below
        /// already exist even if the base constructor calls one of the FieldName overrides. Each
        /// property then returns this one instance on every call.
        /// </summary>
        EntityObjects.CLS_ComercioExteriorSATFieldNames fieldname = new EntityObjects.CLS_ComercioExteriorSATFieldNames();
        public override Entity.CLS_ComercioExteriorInfo.FieldNames FieldName
        {
            get
            {
                return this.fieldname;
            }
        }

        /// <summary>
        /// Same pattern as FieldName: the SAT-specific object created at construction is handed out
        /// through the base entity's FieldNames type.
        /// </summary>
        EntityObjects.CLS_MercanciaSATFieldNames fieldname2 = new EntityObjects.CLS_MercanciaSATFieldNames();
        public override Entity.CLS_Mercancia.FieldNames FieldName2
        {
            get
            {
                return this.fieldname2;
            }
        }

        EntityObjects.CLS_DescripcionEspecificaSATFieldNames fieldname3 = new EntityObjects.CLS_DescripcionEspecificaSATFieldNames();
        public override Entity.CLS_DescripcionEspecifica.FieldNames FieldName3
        {
            get
            {
                return this.fieldname3;
            }
        }

        EntityObjects.CLS_EmisorSATFieldNames fieldname4 = new EntityObjects.CLS_EmisorSATFieldNames();
        public override Entity.CLS_Emisor.FieldNames FieldName4
        {
            get
            {
                return this.fieldname4;
            }
        }

        EntityObjects.CLS_PropietarioSATFieldNames fieldname5 = new EntityObjects.CLS_PropietarioSATFieldNames();
        public override Entity.CLS_Propietario.FieldNames FieldName5
        {
            get
            {
                return this.fieldname5;
            }
        }

        EntityObjects.CLS_ReceptorSATFieldNames fieldname6 = new EntityObjects.CLS_ReceptorSATFieldNames();
        public override Entity.CLS_Receptor.FieldNames FieldName6
        {
            get
            {
                return this.fieldname6;
            }
        }

        EntityObjects.CLS_DestinatarioSATFieldNames fieldname7 = new EntityObjects.CLS_DestinatarioSATFieldNames();
        public override Entity.CLS_Destinatario.FieldNames FieldName7
        {
            get
            {
                return this.fieldname7;
            }
        }

        /// <summary>
        /// The three address field-name sets follow the same single-instance rule as the party
        /// field names above them.
        /// </summary>
        EntityObjects.CLS_DomicilioEmisorSATFieldNames fieldname8 = new EntityObjects.CLS_DomicilioEmisorSATFieldNames();
        public override Entity.CLS_DomicilioEmisor.FieldNames FieldName8
        {
            get
            {
                return this.fieldname8;
            }
        }

        EntityObjects.CLS_DomicilioReceptorSATFieldNames fieldname9 = new EntityObjects.CLS_DomicilioReceptorSATFieldNames();
        public override Entity.CLS_DomicilioReceptor.FieldNames FieldName9
        {
            get
            {
                return this.fieldname9;
            }
        }

        EntityObjects.CLS_DomicilioDestinatarioSATFieldNames fieldname10 = new EntityObjects.CLS_DomicilioDestinatarioSATFieldNames();
        public override Entity.CLS_DomicilioDestinatario.FieldNames FieldName10
        {
            get
            {
                return this.fieldname10;
            }
        }


        /// <summary>
        /// Unlike the book names, the module name comes from the assembly's resource ProgramName.
        /// Editing that resource changes this value without touching the code.
        /// </summary>
        public override string Modulo
        {
            get
            {
                return Properties.Resources.ProgramName;
            }
        }

        
    }
}
