/*
 * Supplies the SAT-specific book names and field-name sets to the base data-access class
 * CLS_gComercioExteriorDAO, which reads these overridden properties. The class adds no queries of
 * its own: three book names cover the foreign-trade header, the goods lines and their specific
 * descriptions, and ten field-name objects map emitter, owner, receiver, recipient and their
 * addresses. Each field-name object is created once per instance, so a given instance always hands
 * back the same object.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ComercioExterior
	{
	using LORVAVEX.MINETRA.Satelites.Facturak.DataLayer.Guardata;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
    using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

	public class CLS_gComercioExteriorSAT_DAL : CLS_gComercioExteriorDAO
		{
        /// <summary>
        /// The three book names are fixed literals, so every instance points at the same three SAT
        /// books whatever the base class does with them.
        /// </summary>
        public override string BookName{get{return "ComercioExteriorSAT";}}
        public override string BookName2 { get { return "ComercioExteriorMercanciaSAT"; } }
        public override string BookName3 { get { return "MercanciaDescripcionEspecificaSAT"; } }
        /// <summary>
        /// Each getter declares the base FieldNames type but returns a SAT-specific object, which
        /// the compiler only allows because each SAT class is assignable to that type; callers see
        /// the SAT column names through the base contract.
        /// </summary>
        public override CLS_ComercioExteriorInfo.FieldNames FieldName { get { return fieldname; } }
        public override CLS_Mercancia.FieldNames FieldName2 { get { return fieldname2; } }
        public override CLS_DescripcionEspecifica.FieldNames FieldName3 { get { return fieldname3; } }
        public override CLS_Emisor.FieldNames FieldName4 { get { return fieldname4; } }
        public override CLS_Propietario.FieldNames FieldName5 { get { return fieldname5; } }
        public override CLS_Receptor.FieldNames FieldName6 { get { return fieldname6; } }
        public override CLS_Destinatario.FieldNames FieldName7 { get { return fieldname7; } }
        public override CLS_DomicilioEmisor.FieldNames FieldName8 { get { return fieldname8; } }
        public override CLS_DomicilioReceptor.FieldNames FieldName9 { get { return fieldname9; } }
        public override CLS_DomicilioDestinatario.FieldNames FieldName10 { get { return fieldname10; } }
		
		
		
		string HeaderTableName = string.Empty;
        /// <summary>
        /// Initialised inline rather than in the constructor, so the objects exist before any
        /// base-class code can call the FieldName getters.
        /// </summary>
        private CLS_ComercioExteriorSATFieldNames fieldname = new CLS_ComercioExteriorSATFieldNames();
		private CLS_MercanciaSATFieldNames fieldname2 = new CLS_MercanciaSATFieldNames();
        private CLS_DescripcionEspecificaSATFieldNames fieldname3 = new CLS_DescripcionEspecificaSATFieldNames();
        private CLS_EmisorSATFieldNames fieldname4 = new CLS_EmisorSATFieldNames();
        private CLS_PropietarioSATFieldNames fieldname5 = new CLS_PropietarioSATFieldNames();
        private CLS_ReceptorSATFieldNames fieldname6 = new CLS_ReceptorSATFieldNames();
        private CLS_DestinatarioSATFieldNames fieldname7 = new CLS_DestinatarioSATFieldNames();
        private CLS_DomicilioEmisorSATFieldNames fieldname8 = new CLS_DomicilioEmisorSATFieldNames();
        private CLS_DomicilioReceptorSATFieldNames fieldname9 = new CLS_DomicilioReceptorSATFieldNames();
        private CLS_DomicilioDestinatarioSATFieldNames fieldname10 = new CLS_DomicilioDestinatarioSATFieldNames();
		

		#region Constructor

		public CLS_gComercioExteriorSAT_DAL()
		{

		}

		#endregion
		}
	}
