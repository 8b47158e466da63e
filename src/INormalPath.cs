/// <summary>
/// A path that combines pooling, path and wall members and holds a Bird.
/// </summary>
public interface INormalPath : IReturnable, IPath, IPathWithWalls
{
	Bird Bird { get; set; }
}
