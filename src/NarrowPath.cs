/// <summary>
/// A single narrow strip of tiles, shifted sideways by its data's HorizontalOffset.
/// </summary>
public class NarrowPath : Path, IReturnable, INarrowPath
{
}
