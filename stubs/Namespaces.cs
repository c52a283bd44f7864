// Stand-in: namespaces of the platform that the project's files import and whose types they do not
// call. Each holds one empty marker type so that the namespace exists.
namespace LORVAVEX.MINETRA_BAL.BusinessObjects { internal class Namespace { } }
namespace LORVAVEX.PROCNASA.GLOBAL.Logs { internal class Namespace { } }
namespace LORVAVEX.PROCNASA.Logger.Class { internal class Namespace { } }
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects { internal class Namespace { } }
namespace LORVAVEX.MINETRA.CoreFoundation.Common.Security.Functions { internal class Namespace { } }
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer { internal class Namespace { } }
namespace LORVAVEX.MINETRA.Satelites.EasyDocument { internal class Namespace { } }
namespace LORVAVEX.MINETRA.Satelites.Peoplesoft.DataLayer { internal class Namespace { } }
namespace LORVAVEX.MINETRA.COMPONENTE.Logic { internal class Namespace { } }
namespace LORVAVEX.MINETRA.Satelites.Facturak.Forms.EBookLink { internal class Namespace { } }
namespace LORVAVEX.MINETRA.Satelites.Facturak.Business.Interfaces { internal class Namespace { } }
namespace LORVAVEX.MINETRA.CoreFoundation.SAT.Launcher { internal class Namespace { } }
namespace CoreFoundation.eBook.EntityObjects { internal class Namespace { } }
namespace CoreFoundation.eBook.DataLayer { internal class Namespace { } }
namespace Facturak.BusinessLayer { internal class Namespace { } }
namespace Facturak.EntityObjects.TarjetaizacionObjects { internal class Namespace { } }
namespace LORVAVEX.MINETRA.CoreFoundation.eBook { internal class Namespace { } }
