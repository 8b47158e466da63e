/// <summary>
/// Data of a single narrow strip.
/// </summary>
public interface INarrowPathData : IPathData
{
	/// <summary>
	/// Sideways shift of the strip from the road centre.
	/// </summary>
	float HorizontalOffset { get; }
}
