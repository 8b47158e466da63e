/// <summary>
/// The last path of a level: a normal-width road laid with end tiles, whose "Win" trigger ends
/// the level.
/// </summary>
public class EndPath : NormalPath, IEndPath
{
}
