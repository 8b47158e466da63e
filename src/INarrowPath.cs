/// <summary>
/// A single narrow strip; it has no walls, so it matches none of the IPathWithWalls overloads.
/// </summary>
public interface INarrowPath : IPath
{
}
