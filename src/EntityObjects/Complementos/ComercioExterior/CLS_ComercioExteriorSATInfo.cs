/*
 * Declares SAT-suffixed subclasses of the Facturak ComercioExterior complement entities. None adds
 * members, so each behaves exactly like its base while giving AuditaNET code a distinct type name.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

    public class CLS_ComercioExteriorSATInfo : CLS_ComercioExteriorInfo
    {
        
    }

    public class CLS_EmisorSATInfo : CLS_Emisor
    {
    }

    public class CLS_PropietarioSATInfo : CLS_Propietario
    {
    }

    public class CLS_ReceptorSATInfo : CLS_Receptor
    {
    }

    public class CLS_DestinatarioSATInfo : CLS_Destinatario
    {
    }

    public class CLS_DomicilioEmisorSATInfo : CLS_DomicilioEmisor
    {
    }

    public class CLS_DomicilioReceptorSATInfo : CLS_DomicilioReceptor
    {
    }

    public class CLS_DomicilioDestinatarioSATInfo : CLS_DomicilioDestinatario
    {
    }

    public class CLS_MercanciaSATInfo : CLS_Mercancia
    {
    }

    /// <summary>
    /// Inherits CLS_DescripcionEspecifica, but this class name is spelled Descipcion, and code
    /// referring to it must use that spelling.
    /// </summary>
    public class CLS_DescipcionEspecificaSATInfo : CLS_DescripcionEspecifica
    {
    }
}
