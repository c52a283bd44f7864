/*
 * Declares a subclass of CLS_gCFDIRelacionadoInfo that adds no members beyond an empty public
 * constructor.
 */
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
	public class CLS_gCFDIRelacionado_SATInfo:CLS_gCFDIRelacionadoInfo
    {
		#region Constructores

		public CLS_gCFDIRelacionado_SATInfo()
		{
			
		}

		#endregion
    }
}
