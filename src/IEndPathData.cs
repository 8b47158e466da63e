/// <summary>
/// Data of the last path of a level, laid with end tiles.
/// </summary>
public interface IEndPathData : IPathData
{
}
