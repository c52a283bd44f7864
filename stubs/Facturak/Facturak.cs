// Stand-in for the sister satellite Facturak: the types the project uses from its root namespace.
namespace LORVAVEX.MINETRA.Satelites.Facturak
{
    /// <summary>A range of folios of a series; the project uses it only as the element type of CLS_SerieInfo.FOLIOS.</summary>
    public class CLS_FoliosInfo { }
}
