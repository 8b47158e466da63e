/// <summary>
/// The last path of a level. It is a path with walls, so an end path picks this overload over the
/// IPathWithWalls one rather than being ambiguous.
/// </summary>
public interface IEndPath : IPathWithWalls
{
}
